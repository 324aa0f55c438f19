using UnityEngine;
using Items;

namespace worldstore
{
	/// <summary>
	/// The store window: lists what the item libraries sell and buys an item into the inventory,
	/// a soft-currency item with Terra Coins and a paid item with Terra Dollars.
	/// </summary>
	public class WorldStoreMain : MonoBehaviour
	{
		public delegate void OnCloseWorldStore(WorldStoreMain aStore);
		public event OnCloseWorldStore onCloseWorldStore;

		// What a battle can use: the battle items and the baits.
		public const EItemType BATTLE_ITEMS = EItemType.Vitamin | EItemType.Recovery | EItemType.BattleBoost | EItemType.Bait;

		// the player's currencies.
		public UILabel softCurrencyLabel;
		public UILabel hardCurrencyLabel;
		// one row per item for sale; rows past the list are hidden.
		public WorldStoreItem[] items;

		/// <summary>
		/// Wires the rows and lists everything for sale.
		/// </summary>
		void Awake()
		{
			for (int q = 0; q < items.Length; q++)
			{
				items[q].onBuyClicked += onBuyItem;
			}
			showItems(ItemLibrary.REF.itemsForSale());
		}

		/// <summary>
		/// From the battle screen: lists only what a battle can use.
		/// </summary>
		public void initForBattle()
		{
			BetterList<ITMItem> forSale = ItemLibrary.REF.itemsForSale();
			BetterList<ITMItem> battleItems = new BetterList<ITMItem>();
			for (int q = 0; q < forSale.size; q++)
			{
				if ((forSale[q].Type() & BATTLE_ITEMS) != 0)
				{
					battleItems.Add(forSale[q]);
				}
			}
			showItems(battleItems);
		}

		private void showItems(BetterList<ITMItem> aItems)
		{
			if (aItems.size > items.Length)
			{
				Debug.LogError("The store has rows for " + items.Length + " of " + aItems.size + " items");
			}
			for (int q = 0; q < items.Length; q++)
			{
				items[q].gameObject.SetActive(q < aItems.size);
				if (q < aItems.size)
				{
					items[q].init(aItems[q]);
				}
			}
			showCurrencies();
		}

		private void showCurrencies()
		{
			softCurrencyLabel.text = PlayerMain.REF.softCurrency + " Terra Coins";
			hardCurrencyLabel.text = PlayerMain.REF.hardCurrency + " Terra Dollars";
		}

		/// <summary>
		/// A paid item costs its HardCost, any other its SoftCost; with too little currency
		/// nothing changes and the player is told.
		/// </summary>
		private void onBuyItem(ITMItem aItem)
		{
			PlayerMain player = PlayerMain.REF;
			if (aItem.HardCost() > 0)
			{
				if (player.hardCurrency < aItem.HardCost())
				{
					Utils.AlertGUI.REF.DoGeneralAlert("Not Enough Terra Dollars", aItem.Name() + " costs " + aItem.HardCost() + " Terra Dollars.");
					return;
				}
				player.changeHardCurrency(-aItem.HardCost());
			}
			else
			{
				if (player.softCurrency < aItem.SoftCost())
				{
					Utils.AlertGUI.REF.DoGeneralAlert("Not Enough Terra Coins", aItem.Name() + " costs " + aItem.SoftCost() + " Terra Coins.");
					return;
				}
				player.changeSoftCurrency(-aItem.SoftCost());
			}
			player.addToInventory(aItem);
			showCurrencies();
		}

		public void onClose()
		{
			if (onCloseWorldStore != null)
			{
				onCloseWorldStore(this);
			}
			Destroy(gameObject);
		}
	}
}
