using UnityEngine;

namespace MTX
{
	/// <summary>
	/// One row of a currency window: a pack's name and its buy button.
	/// </summary>
	public class CurrencyPackItem : MonoBehaviour
	{
		public delegate void OnBuyClicked(MTXItem aPack);
		public event OnBuyClicked onBuyClicked;

		public UILabel packName;
		// the pack this row offers.
		public MTXItem pack;

		public void init(MTXItem aPack)
		{
			pack = aPack;
			packName.text = aPack.name;
		}

		public void onBuy()
		{
			if (onBuyClicked != null)
			{
				onBuyClicked(pack);
			}
		}
	}
}
