using UnityEngine;

namespace MTX
{
	/// <summary>
	/// Shop entry pairing a purchase item with its price and name labels.
	/// </summary>
	[System.Serializable]
	public class UnlockFullGameItem : MonoBehaviour {
		public UILabel priceLabel;
		public UILabel itemName;
		public string wantingItemID;
		public MTXItem purchaseItem;

		/// <summary>
		/// Initialize the UI Item.
		/// </summary>
		/// <param name="aItem">the item to initialize the object with.</param>
		public void init(MTXItem aItem)
		{
		}
	}
}
