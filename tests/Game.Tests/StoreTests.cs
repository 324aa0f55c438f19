/*
 * Tests the world store and the Terra Dollar pack screen. Each screen is opened through
 * Utils.AlertGUI.REF, clicked with HostSession's Do and read back with Text. Every test starts a
 * fresh host session and a new PlayerMain holding 100 soft and 10 hard currency, and the expected
 * balances are worked out from those amounts. Count reads PlayerMain.REF, while the currency
 * checks read the player field.
 */
using System;
using System.IO;
using System.Linq;
using Items;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static HostSession;

// The store and the currency packs, opened as the game opens them and clicked through the host.
public class StoreTests
{
	/// <summary>
	/// Set again for each test because xUnit builds a new class instance per fact, so purchases
	/// never carry over between tests.
	/// </summary>
	PlayerMain player;

	/// <summary>
	/// Runs before each fact. With the starting 100 coins and 10 dollars, one 50-coin buy leaves 50
	/// and one 5-dollar buy leaves 5.
	/// </summary>
	public StoreTests()
	{
		HostSession.Start();
		player = new PlayerMain();
		player.softCurrency = 100;
		player.hardCurrency = 10;
	}

	/// <summary>
	/// Keeps only rows whose GameObject is active, in their original order, so rows the store has
	/// hidden, for example after initForBattle, are left out of comparisons.
	/// </summary>
	static worldstore.WorldStoreItem[] ShownRows(worldstore.WorldStoreMain aStore)
	{
		return aStore.items.Where(row => row.gameObject.activeSelf).ToArray();
	}

	/// <summary>
	/// Looks the item up by display name in PlayerMain.REF.allItems and returns 0 instead of
	/// throwing when there is no entry.
	/// </summary>
	static int Count(string aItemName)
	{
		InventoryItem entry = PlayerMain.REF.allItems.ToArray().FirstOrDefault(i => i.item.Name() == aItemName);
		return entry == null ? 0 : entry.count;
	}

	[Fact]
	public void TheStoreListsWhatIsForSaleBuysIntoTheInventoryAndClosesWithItsEvent()
	{
		worldstore.WorldStoreMain store = Utils.AlertGUI.REF.LaunchStore();
		worldstore.WorldStoreMain closed = null;
		store.onCloseWorldStore += s => closed = s;
		// The shown rows must match itemsForSale exactly, in the same order.
		Assert.Equal(ItemLibrary.REF.itemsForSale().ToArray(), ShownRows(store).Select(row => row.item).ToArray());
		Assert.Equal("Berry Bait", Text("WorldStore/Row1/itemName"));
		Assert.Equal("50 Terra Coins", Text("WorldStore/Row1/price"));
		Assert.Equal("100 Terra Coins", Text("WorldStore/softCurrencyLabel"));
		Assert.Equal("10 Terra Dollars", Text("WorldStore/hardCurrencyLabel"));

		// Berry Bait costs 50 coins, so the balance goes from 100 to 50 and the label must update
		// to match.
		Do("click Row1.onBuy");
		Assert.Equal(1, Count("Berry Bait"));
		Assert.Equal(50, player.softCurrency);
		Assert.Equal("50 Terra Coins", Text("WorldStore/softCurrencyLabel"));

		Do("click WorldStoreMain.onClose");
		Assert.Same(store, closed);
		// Uses UnityEngine.Object's bool conversion, which is false once the object is destroyed.
		Assert.False(store);
		Assert.Null(Text("WorldStore/Row1/itemName"));
	}

	[Fact]
	public void ASoftItemCostsTerraCoinsAndAPaidItemTerraDollars()
	{
		Utils.AlertGUI.REF.LaunchStore();
		Assert.Equal("Honey Bait", Text("WorldStore/Row2/itemName"));
		Assert.Equal("5 Terra Dollars", Text("WorldStore/Row2/price"));

		// Honey Bait is priced in dollars: 10 - 5 = 5 dollars, and the coin balance stays at 100.
		Do("click Row2.onBuy");
		Assert.Equal(1, Count("Honey Bait"));
		Assert.Equal(5, player.hardCurrency);
		Assert.Equal(100, player.softCurrency);

		// Row1 is priced in coins, so only the coin balance drops, from 100 to 50, while dollars
		// stay at 5.
		Do("click Row1.onBuy");
		Assert.Equal(5, player.hardCurrency);
		Assert.Equal(50, player.softCurrency);
	}

	[Fact]
	public void BuyingWithTooLittleCurrencyIsRefusedAndChangesNothing()
	{
		// 40 is below the 50-coin price and 4 is below the 5-dollar price, so both rows are
		// unaffordable.
		player.softCurrency = 40;
		player.hardCurrency = 4;
		Utils.AlertGUI.REF.LaunchStore();
		Do("click Row1.onBuy");
		Assert.Equal("Not Enough Terra Coins", Text("AlertWindow/title"));
		// Closes the first alert before clicking Row2, so the title read next belongs to the
		// second refusal.
		Do("click AlertWindowMain.close", "click Row2.onBuy");
		Assert.Equal("Not Enough Terra Dollars", Text("AlertWindow/title"));
		Assert.Equal(40, player.softCurrency);
		Assert.Equal(4, player.hardCurrency);
		Assert.Equal(0, player.allItems.size);
	}

	[Fact]
	public void InBattleTheStoreListsOnlyBattleItemsAndBaits()
	{
		worldstore.WorldStoreMain store = Utils.AlertGUI.REF.LaunchStore();
		store.initForBattle();
		// An item matches if it has at least one of these flags, because the filter on the next
		// line tests for a non-zero bitwise AND.
		EItemType battle = EItemType.Vitamin | EItemType.Recovery | EItemType.BattleBoost | EItemType.Bait;
		ITMItem[] expected = ItemLibrary.REF.itemsForSale().ToArray().Where(i => (i.Type() & battle) != 0).ToArray();
		// Without this check, two empty arrays would make the comparison below pass even if
		// nothing were shown.
		Assert.NotEmpty(expected);
		Assert.Equal(expected, ShownRows(store).Select(row => row.item).ToArray());
	}

	[Fact]
	public void PacksAreOfferedThroughBillingWhichGrantsNothingAndClosingTellsTheCaller()
	{
		bool closed = false;
		MTX.BuyMoreTerraDollars dollars = Utils.AlertGUI.REF.BuyMoreTerraDollars(string.Empty, string.Empty);
		dollars.onClosed += () => closed = true;
		Assert.Equal("10 Terra Dollars", Text("BuyMoreTerraDollars/Pack1/packName"));
		Do("click Pack1.onBuy");
		Assert.Equal("Purchase Not Completed", Text("AlertWindow/title"));
		// The balances are unchanged after the refused billing attempt.
		Assert.Equal(10, player.hardCurrency);
		Assert.Equal(100, player.softCurrency);
		Do("click AlertWindowMain.close", "click BuyMoreTerraDollars.onClose");
		Assert.True(closed);
		Assert.False(dollars);
	}
}
