using UnityEngine;

namespace MTX
{
	/// <summary>
	/// A window offering currency packs through billing, one row a pack. A pack is granted only
	/// when billing answers that it was paid. Tells onClosed when it closes.
	/// </summary>
	public abstract class BuyMoreCurrency : MonoBehaviour
	{
		public delegate void OnClosed();
		public event OnClosed onClosed;

		// the packs on offer, set by each window.
		public MTXItem[] packs;
		// one row per pack; rows past the packs are hidden.
		public CurrencyPackItem[] rows;

		void Awake()
		{
			for (int q = 0; q < rows.Length; q++)
			{
				rows[q].gameObject.SetActive(q < packs.Length);
				if (q < packs.Length)
				{
					rows[q].init(packs[q]);
				}
				rows[q].onBuyClicked += onBuyPack;
			}
		}

		private void onBuyPack(MTXItem aPack)
		{
			Unibiller.initiatePurchase(aPack.name, delegate(bool aPaid) { onPurchaseAnswer(aPack, aPaid); });
		}

		private void onPurchaseAnswer(MTXItem aPack, bool aPaid)
		{
			if (aPaid)
			{
				aPack.apply();
			}
			else
			{
				Utils.AlertGUI.REF.DoGeneralAlert("Purchase Not Completed", aPack.name + " was not bought.");
			}
		}

		public void onClose()
		{
			if (onClosed != null)
			{
				onClosed();
			}
			Destroy(gameObject);
		}
	}
}
