using UnityEngine;
using Items;

namespace worldstore
{
	/// <summary>
	/// One row of the store: an item's name and price, and its buy button.
	/// </summary>
	public class WorldStoreItem : MonoBehaviour
	{
		public delegate void OnBuyClicked(ITMItem aItem);
		public event OnBuyClicked onBuyClicked;

		public UILabel itemName;
		public UILabel price;
		// the item this row sells.
		public ITMItem item;

		public void init(ITMItem aItem)
		{
			item = aItem;
			itemName.text = aItem.Name();
			price.text = aItem.HardCost() > 0 ? aItem.HardCost() + " Terra Dollars" : aItem.SoftCost() + " Terra Coins";
		}

		public void onBuy()
		{
			if (onBuyClicked != null)
			{
				onBuyClicked(item);
			}
		}
	}
}
