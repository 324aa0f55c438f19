using GoogleFu;
using UnityEngine;
using Battles;
using System;


namespace Items
{
	/// <summary>
	/// Battle boost item. Used to give a boost to monsters in battle. This includes
	/// stat boosts and resistance increses/decreases.
	/// </summary>
	public class BattleBoostItem : ItemGeneric
	{
		//Actual functionality of this item.
		// weakness, is binary, and has value above 1 if toggled.
		public int weaknessBinaryVal;
		// stat changes, are binary and have value above 1 if toggled.
		public int statChangeBinaryVal;
		// stat multipliers... default to one.
		public float multiplierVal = 1.0f; // defaults to base stat value.
		public float accuracyMulti = 1.0f;
		public float agilityMulti = 1.0f;
		public float rangeAtckMulti = 1.0f;
		public float rangeDefMulti = 1.0f;
		public float meleeAtckMulti = 1.0f;
		public float meleeDefMulti = 1.0f;
		public float speedMulti = 1.0f;
		public float criticalHitMulti = 1.0f;

		/// <summary>
		/// Copies the shared fields from the spreadsheet row, then sets only the multiplier named
		/// by _boosttype. All other multipliers stay at 1.0, and a boost type that matches no case
		/// leaves every field at its default.
		/// </summary>
		public BattleBoostItem(ItemsBattleBoostsRow aRow)
		{
			_name = aRow._itemname;
			_description = aRow._itemdescription;
			// Sheet tint channels are 0..255 and Unity's Color wants 0..1, so each is divided by
			// 255; for example 128 becomes about 0.502.
			_tintColour = new Color(aRow._spritetintr/255f, aRow._spritetintg/255f,
			                                       aRow._spritetintb/255f, aRow._spritetinta/255f);
			_spritePrefab = aRow._sprite;
			_softCost = aRow._softcurrency;
			_hardCost = aRow._hardcurrency;

			// The switch on strings is an exact, case-sensitive match against the sheet text.
			switch(aRow._boosttype)
			{
				case("BoostAccuracy"):
						accuracyMulti = aRow._boostpercent;
						break;
				case("BoostAgility"):
						agilityMulti = aRow._boostpercent;
						break;
				case("BoostRangeAtck"):
						rangeAtckMulti = aRow._boostpercent;
						break;
				case("BoostRangeDef"):
						rangeDefMulti = aRow._boostpercent;
						break;
				case("BoostMeleeAtck"):
						meleeAtckMulti = aRow._boostpercent;
						break;
				case("BoostMeleeDef"):
						meleeDefMulti = aRow._boostpercent;
						break;
				case("BoostSpeed"):
						speedMulti = aRow._boostpercent;
						break;
				// BoostAll sets the seven stat multipliers but leaves criticalHitMulti at 1.0.
				case("BoostAll"):
					accuracyMulti = aRow._boostpercent;
					agilityMulti = aRow._boostpercent;
					rangeAtckMulti = aRow._boostpercent;
					rangeDefMulti = aRow._boostpercent;
					meleeAtckMulti = aRow._boostpercent;
					meleeDefMulti = aRow._boostpercent;
					speedMulti = aRow._boostpercent;
						break;
				case("RemoveWeaknessTo"):
					// Convert.ToInt32 rounds the float to the nearest integer, with ties going to
					// even: 2.5 gives 2 and 3.5 gives 4.
					weaknessBinaryVal = Convert.ToInt32(aRow._boostpercent);
						break;
				case("InvulnerableToStatChange"):
					statChangeBinaryVal = Convert.ToInt32(aRow._boostpercent);
						break;
				case("CriticalHitMultiplier"):
					criticalHitMulti = aRow._boostpercent;
						break;
			}

			_id = aRow._id;
			_itemType= EItemType.BattleBoost;

		}

		/// <summary>
		/// New implimentation for checking resistance/ battle weakness
		/// </summary>
		public int removesWeaknessesTo
		{
			get
			{
				return weaknessBinaryVal;
			}
		}

		public float accuracyMultiplier
		{
			get
			{
				return accuracyMulti;
			}
		}

		public float agilityMultiplier
		{
			get
			{
				return agilityMulti;
			}
		}

		public float rangeAtck
		{
			get
			{
				return rangeAtckMulti;
			}
		}
		public float rangeDef
		{
			get
			{
				return rangeDefMulti;
			}
		}
		public float meleeAtck
		{
			get
			{
				return meleeAtckMulti;
			}
		}
		public float meleeDef
		{
			get
			{
				return meleeDefMulti;
			}
		}
		public float speed
		{
			get
			{
				return speedMulti;
			}
		}
		/// <summary>
		/// New implimentation for invulnerability
		/// </summary>
		public EMonsterStat invulnerableToStatChange
		{
			get
			{
				// This is a plain int cast, so a row that was never InvulnerableToStatChange
				// yields the enum value 0.
				return (EMonsterStat)statChangeBinaryVal;
			}
		}

		public float decisiveBlowsChangeMultiplier
		{
			get
			{
				return criticalHitMulti;
			}
		}
	}
}
