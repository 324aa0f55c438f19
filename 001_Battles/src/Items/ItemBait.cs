using UnityEngine;
using GoogleFu;
using Items;

namespace Items
{
	/// <summary>
	/// Item bait. Used to catch monsters. This item type multiplies the chances of
	/// catching a monster in our ball system.
	/// </summary>
	public class ItemBait : ItemGeneric
	{
		// this is what causes it to be "bait". If equal to zero, it is not to be used.
		public float ballStrength; 
		// used for adjusting how effective this bait is with this particular type of monster
		public ElementalType specialityType;

		/// <summary>
		/// Tint channels are divided by 255 to reach Unity's 0..1 range. ballStrength is copied as
		/// is from the row's strength.
		/// </summary>
		public ItemBait(ItemsBaitsRow aRow)
		{
			_name = aRow._itemname;
			_description = aRow._itemdescription;
			_hardCost = aRow._hardcurrency;
			_softCost = aRow._softcurrency;
			_spritePrefab = aRow._sprite;
			_id = aRow._id;
			ballStrength = aRow._strength;
			_itemType = EItemType.Bait;
			
			_tintColour = new Color(aRow._spritetintr/255f, aRow._spritetintg/255f,
			                                       aRow._spritetintb/255f, aRow._spritetinta/255f);
			
		}

	}
}
