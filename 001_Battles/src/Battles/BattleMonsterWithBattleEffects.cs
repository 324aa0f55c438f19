using System;
using UnityEngine;

namespace Battles
{
	/// <summary>
	/// Layers per-stat effector multipliers, invulnerability flags and weakness removal on top of
	/// the base monster's stats. All effectors start at 1, which leaves base stats unchanged.
	/// </summary>
	public class BattleMonsterWithBattleEffects : BattleMonsterWithAnimations
	{
		public const float MAX_EFFECTOR_VALUE = 2f;
		public const float MIN_EFFECTOR_VALUE = 0.25f;
		public const float delayPerItem = 0.5f;
		public EMonsterStat invulnerableToChanges;
		private float _speedEffector = 1f;
		private float _meleeAttackEffector = 1f;
		private float _meleeDefenseEffector = 1f;
		private float _rangeAttackEffector = 1f;
		private float _rangeDefenseEffector = 1f;
		private float _accuracyEffector = 1f;
		private float _agilityEffector = 1f;
		public float criticalHitChanceMultiplier = 1f;
		/// <summary>
		/// The passive effect argument is not used, so this behaves the same as the two-argument
		/// overload.
		/// </summary>
		public float applyStatEffectsFromMove(MoveLibItem aItem, MoveQueueItem aMoveQueue, PassiveEffect aEffect)
		{
			return this.applyStatEffectsFromMove(aItem, aMoveQueue);
		}
		/// <summary>
		/// The list must not be empty. Items are removed from the front as they are joined, so one
		/// item is left in the caller's list. For example, [Speed, Agility, Accuracy] gives
		/// "&lt;name&gt; Speed, Agility and Accuracy".
		/// </summary>
		private string createStatChangeString(BetterList<string> aStatNames)
		{
			string text = this.name + " " + aStatNames[0];
			aStatNames.RemoveAt(0);
			while (aStatNames.size > 1)
			{
				text = text + ", " + aStatNames[0];
				aStatNames.RemoveAt(0);
			}
			if (aStatNames.size > 0)
			{
				text = text + " and " + aStatNames[0];
			}
			return text;
		}
		/// <summary>
		/// Decisive Blows can only rise: the chance multiplier is compounded, and a multiplier of 1
		/// or less is ignored and returns 0.
		/// </summary>
		public float doDecisiveBlowsChange(float aMultiplier)
		{
			float result;
			if (aMultiplier > 1f)
			{
				this.criticalHitChanceMultiplier *= aMultiplier;
				base.doCommentaryMessage(this.name + " Decisive Blows Chance Rose!", ECommentaryMessageType.StandardMessage);
				result = 0.5f;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
		public float doAccuracyChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			// A rise needs a multiplier above 1 with the effector still under 2, and a fall needs
			// one below 1 with it above 0.25. The test is on the current value before multiplying,
			// and a multiplier of exactly 1 changes nothing and returns 0.
			if (aMultiplier > 1f && this._accuracyEffector < 2f)
			{
				this._accuracyEffector *= aMultiplier;
				aImprovedStatsArr.Add("Accuracy");
				// Each change that produces output adds 0.5, the same value as delayPerItem, and
				// the caller sums these.
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._accuracyEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.Accuracy) != EMonsterStat.Accuracy)
					{
						this._accuracyEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Accuracy");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Accuracy Changes", ECommentaryMessageType.StandardMessage);
					}
					// This returns 0.5 even when invulnerability blocked the fall, because the
					// blocked attempt still shows a commentary message.
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		public float doAgilityChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._agilityEffector < 2f)
			{
				this._agilityEffector *= aMultiplier;
				aImprovedStatsArr.Add("Agility");
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._agilityEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.Agility) != EMonsterStat.Agility)
					{
						this._agilityEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Agility");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Agility Changes", ECommentaryMessageType.StandardMessage);
					}
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		public float doMeleeAtckChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._meleeAttackEffector < 2f)
			{
				this._meleeAttackEffector *= aMultiplier;
				aImprovedStatsArr.Add("Melee Attack");
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._meleeAttackEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.MeleeAttack) != EMonsterStat.MeleeAttack)
					{
						this._meleeAttackEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Melee Attack");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Melee Attack Changes", ECommentaryMessageType.StandardMessage);
					}
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		public float doSpeedChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._speedEffector < 2f)
			{
				this._speedEffector *= aMultiplier;
				aImprovedStatsArr.Add("Speed");
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._speedEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.Speed) != EMonsterStat.Speed)
					{
						this._speedEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Speed");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Speed Changes", ECommentaryMessageType.StandardMessage);
					}
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		public float doMeleeDefChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._meleeDefenseEffector < 2f)
			{
				this._meleeDefenseEffector *= aMultiplier;
				aImprovedStatsArr.Add("Melee Defense");
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._meleeDefenseEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.MeleeDefense) != EMonsterStat.MeleeDefense)
					{
						this._meleeDefenseEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Melee Defense");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Melee Defense Changes", ECommentaryMessageType.StandardMessage);
					}
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		public float doRangeAtckChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._rangeAttackEffector < 2f)
			{
				this._rangeAttackEffector *= aMultiplier;
				aImprovedStatsArr.Add("Range Attack");
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._rangeAttackEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.RangeAttack) != EMonsterStat.RangeAttack)
					{
						this._rangeAttackEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Range Attack");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Range Attack Changes", ECommentaryMessageType.StandardMessage);
					}
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		public float doRangeDefChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._rangeDefenseEffector < 2f)
			{
				this._rangeDefenseEffector *= aMultiplier;
				aImprovedStatsArr.Add("Range Defense");
				result = 0.5f;
			}
			else
			{
				if (aMultiplier < 1f && this._rangeDefenseEffector > 0.25f)
				{
					if ((this.invulnerableToChanges & EMonsterStat.RangeDefense) != EMonsterStat.RangeDefense)
					{
						this._rangeDefenseEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Range Defense");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Range Defense Changes", ECommentaryMessageType.StandardMessage);
					}
					result = 0.5f;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Only stats not already invulnerable are added and announced. The method returns true
		/// only if at least one new stat became invulnerable, and the caller then adds 0.5.
		/// </summary>
		private bool doInvulnerableToChanges(EMonsterStat aFlag)
		{
			BetterList<string> betterList = new BetterList<string>();
			if ((aFlag & EMonsterStat.RangeAttack) == EMonsterStat.RangeAttack && (this.invulnerableToChanges & EMonsterStat.RangeAttack) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.RangeAttack;
				betterList.Add("Range Attack");
			}
			if ((aFlag & EMonsterStat.RangeDefense) == EMonsterStat.RangeDefense && (this.invulnerableToChanges & EMonsterStat.RangeDefense) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.RangeDefense;
				betterList.Add("Range Defense");
			}
			if ((aFlag & EMonsterStat.Speed) == EMonsterStat.Speed && (this.invulnerableToChanges & EMonsterStat.Speed) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Speed;
				betterList.Add("Speed");
			}
			if ((aFlag & EMonsterStat.Support) == EMonsterStat.Support && (this.invulnerableToChanges & EMonsterStat.Support) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Support;
				betterList.Add("Support");
			}
			if ((aFlag & EMonsterStat.MeleeAttack) == EMonsterStat.MeleeAttack && (this.invulnerableToChanges & EMonsterStat.MeleeAttack) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.MeleeAttack;
				betterList.Add("Melee Attack");
			}
			if ((aFlag & EMonsterStat.MeleeDefense) == EMonsterStat.MeleeDefense && (this.invulnerableToChanges & EMonsterStat.MeleeDefense) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.MeleeDefense;
				betterList.Add("Melee Defense");
			}
			if ((aFlag & EMonsterStat.Accuracy) == EMonsterStat.Accuracy && (this.invulnerableToChanges & EMonsterStat.Accuracy) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Accuracy;
				betterList.Add("Accuracy");
			}
			if ((aFlag & EMonsterStat.Agility) == EMonsterStat.Agility && (this.invulnerableToChanges & EMonsterStat.Agility) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Agility;
				betterList.Add("Agility");
			}
			bool result;
			if (betterList.size > 0)
			{
				if (betterList.size == 8)
				{
					base.doCommentaryMessage(this.name + " Became Invulnerable to All Stat Damages", ECommentaryMessageType.StandardMessage);
				}
				else
				{
					string aMessageString = this.createStatChangeString(betterList);
					base.doCommentaryMessage(this.name + " Became Invulnerable to " + aMessageString + " Changes", ECommentaryMessageType.StandardMessage);
				}
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		public float applyStatEffectsFromMove(MoveLibItem aItem, MoveQueueItem aMoveQueueA)
		{
			float num = 0f;
			BetterList<string> betterList = new BetterList<string>();
			BetterList<string> betterList2 = new BetterList<string>();
			this.removeWeaknessTo(aItem.removesWeaknessesTo);
			// Weakness removal and its messages come first, and the invulnerability grant comes
			// after the stat changes, so a lowering in the same item still lands before the new
			// invulnerability can block it.
			num += this.doDecisiveBlowsChange(aItem.decisiveBlowsChangeMultiplier);
			num += this.doAccuracyChange(aItem.accuracyMultiplier, betterList, betterList2);
			num += this.doAgilityChange(aItem.agilityMultiplier, betterList, betterList2);
			num += this.doSpeedChange(aItem.speedChangeMultiplier, betterList, betterList2);
			num += this.doMeleeDefChange(aItem.meleeDefenseMultiplier, betterList, betterList2);
			num += this.doRangeAtckChange(aItem.rangeAttackMultiplier, betterList, betterList2);
			num += this.doRangeDefChange(aItem.rangeDefenseMultiplier, betterList, betterList2);
			num += this.doMeleeAtckChange(aItem.meleeAttackMultiplier, betterList, betterList2);
			if (betterList.size > 0 && betterList2.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(betterList) + " Rose", ECommentaryMessageType.StandardMessage);
				base.doStatRaisingAnim();
			}
			else if (betterList2.size > 0 && betterList.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(betterList2) + " Fell", ECommentaryMessageType.StandardMessage);
				base.doStatLoweringAnim();
			}
			else if (betterList.size > 0 && betterList2.size > 0)
			{
				// Each half starts with the monster's name, giving "<name> Accuracy Rose and
				// <name> Speed Fell". No animation plays when stats both rose and fell.
				string aMessageString = this.createStatChangeString(betterList) + " Rose and " + this.createStatChangeString(betterList2) + " Fell";
				base.doCommentaryMessage(aMessageString, ECommentaryMessageType.StandardMessage);
			}
			if (this.doInvulnerableToChanges(aItem.addsInvulnerabilityStatTo))
			{
				num += 0.5f;
			}
			return num;
		}
		/// <summary>
		/// 255 means every elemental flag. In that case the per-element messages are suppressed,
		/// and one summary line is shown even if no weakness was newly removed. A value of 0 or
		/// below does nothing.
		/// </summary>
		public void removeWeaknessTo(int aBinaryValue)
		{
			if (aBinaryValue > 0)
			{
				BetterList<ElementalType> elementsFromFlags = ElementalLibrary.REF.getElementsFromFlags(aBinaryValue);
				for (int i = 0; i < elementsFromFlags.size; i++)
				{
					// Only an element whose weakness was newly removed is announced.
					if (this.addRemovedWeakness(elementsFromFlags[i]) && aBinaryValue != 255)
					{
						base.doCommentaryMessage(this.name + " is no longer Vulnerable to any Moves of " + elementsFromFlags[i].Name + " Type!", ECommentaryMessageType.StandardMessage);
					}
				}
				if (aBinaryValue == 255)
				{
					base.doCommentaryMessage(this.name + " is no longer Vulnerable to any Move Type!", ECommentaryMessageType.StandardMessage);
				}
			}
		}
		public float applyStatEffectsFromMove(Items.BattleBoostItem aItem, MoveQueueItem aMoveQueueA)
		{
			float num = 0f;
			BetterList<string> betterList = new BetterList<string>();
			BetterList<string> betterList2 = new BetterList<string>();
			this.removeWeaknessTo(aItem.removesWeaknessesTo);
			num += this.doDecisiveBlowsChange(aItem.decisiveBlowsChangeMultiplier);
			num += this.doAccuracyChange(aItem.accuracyMultiplier, betterList, betterList2);
			num += this.doAgilityChange(aItem.agilityMultiplier, betterList, betterList2);
			num += this.doSpeedChange(aItem.speedMulti, betterList, betterList2);
			num += this.doMeleeDefChange(aItem.meleeDefMulti, betterList, betterList2);
			num += this.doRangeAtckChange(aItem.rangeAtckMulti, betterList, betterList2);
			num += this.doRangeDefChange(aItem.rangeDefMulti, betterList, betterList2);
			num += this.doMeleeAtckChange(aItem.meleeAtckMulti, betterList, betterList2);
			if (betterList.size > 0 && betterList2.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(betterList) + " Rose", ECommentaryMessageType.StandardMessage);
				base.doStatRaisingAnim();
			}
			else if (betterList2.size > 0 && betterList.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(betterList2) + " Fell", ECommentaryMessageType.StandardMessage);
				base.doStatLoweringAnim();
			}
			else if (betterList.size > 0 && betterList2.size > 0)
			{
				string aMessageString = this.createStatChangeString(betterList) + " Rose and " + this.createStatChangeString(betterList2) + " Fell";
				base.doCommentaryMessage(aMessageString, ECommentaryMessageType.StandardMessage);
			}
			if (this.doInvulnerableToChanges(aItem.invulnerableToStatChange))
			{
				num += 0.5f;
			}
			return num;
		}
		public override float speed
		{
			get
			{
				return this._speedEffector * base.speed;
			}
		}
		public override int agility
		{
			get
			{
				// The product is cast to int, which truncates it. For example, an effector of 0.75
				// on a base of 10 gives 7, not 7.5. Speed is the only stat that stays a float.
				return (int)(this._agilityEffector * base.agility);
			}
		}
		public override int rangeAttack
		{
			get
			{
				return (int)(this._rangeAttackEffector * base.rangeAttack);
			}
		}
		public override int rangeDefense
		{
			get
			{
				return (int)(this._rangeDefenseEffector * base.rangeDefense);
			}
		}
		public override int meleeDefense
		{
			get
			{
				BattleBase.DebugText(string.Concat(new object[]
				{
					"BattleMonsterWithBattleEffects->Getting Melee Defence (",
					this.monster.name,
					") : ",
					this._meleeDefenseEffector,
					" / ",
					base.meleeDefense
				}));
				return (int)(this._meleeDefenseEffector * base.meleeDefense);
			}
		}
		public override int meleeAttack
		{
			get
			{
				return (int)(this._meleeAttackEffector * base.meleeAttack);
			}
		}
		public override int accuracy
		{
			get
			{
				return (int)(this._accuracyEffector * base.accuracy);
			}
		}
	}
}
