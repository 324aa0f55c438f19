using GoogleFu;
using UnityEngine;

namespace Items
{
	/// <summary>
	/// Item vitamin is used for boosting monster pet stats.
	/// </summary>
	public class ItemVitamin : ItemGeneric
	{
		/// <summary>
		/// What boostable area this item boosts.
		/// </summary>
		private EBoostableArea _area;
		/// <summary>
		/// How much this item boosts the area that it boosts.
		/// </summary>
		private int _value;


		//constructor based on the google fu api
		public ItemVitamin(ItemsVitaminsRow aVitaminRow)
		{
			
			_name = aVitaminRow._itemname;
			_description = aVitaminRow._itemdescription;
			// Each tint channel from the sheet, in 0..255, is divided by 255 to reach Unity's 0..1
			// range.
			_tintColour = new Color(aVitaminRow._spritetintr/255f, aVitaminRow._spritetintg/255f,
			                        aVitaminRow._spritetintb/255f, aVitaminRow._spritetinta/255f);
			_spritePrefab = aVitaminRow._sprite;
			_itemType = EItemType.Vitamin;
			_softCost = aVitaminRow._softcurrency;
			_hardCost = aVitaminRow._hardcurrency;
			_id = aVitaminRow._id;

			// Exact, case-sensitive match on the sheet text. An unmatched area leaves _area at the
			// enum value 0.
			switch (aVitaminRow._boostarea)
			{
				case("BoostAccuracy"):
					_area = EBoostableArea.BoostAccuracy;
						break;
				case("BoostAgility"):
					_area = EBoostableArea.BoostAgility;
						break;
				case("BoostRangeAtck"):
					_area = EBoostableArea.BoostRangeAtck;
						break;
				case("BoostRangeDef"):
					_area = EBoostableArea.BoostRangeDef;
						break;
				case("BoostMeleeAtck"):
					_area = EBoostableArea.BoostMeleeAtck;
						break;
				case("BoostMeleeDef"):
					_area = EBoostableArea.BoostMeleeDef;
						break;
				case("BoostSpeed"):
					_area = EBoostableArea.BoostSpeed;
						break;
				case("BoostAll"):
					_area = EBoostableArea.BoostAll;
						break;
				// The sheet label "BoostLevel" maps to the BoostXP area.
				case("BoostLevel"):
					_area = EBoostableArea.BoostXP;
						break;
			}
			
			// The boost value is copied whether or not the area string matched.
			_value = aVitaminRow._boostvalue;

			
		}
		
		public int boostValue
		{
			get
			{
				return _value;
			}
		}

		public EBoostableArea boostArea
		{
			get
			{
				return _area;
			}
		}
	}
}
