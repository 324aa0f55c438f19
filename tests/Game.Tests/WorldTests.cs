/*
 * Tests the world map HUD, where the player appears on arrival, and the inventory screens. Each
 * test starts a host session and creates a PlayerMain headed for the Kalomi doorway, with the
 * Dialogue System player name set. Commands passed to Do run in order, and Text returns null for
 * an element that is missing or hidden.
 */
using System;
using System.IO;
using System.Linq;
using Items;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static HostSession;

// The world map's HUD and the inventory screens, run as the host runs them.
public class WorldTests
{
	public WorldTests()
	{
		HostSession.Start();
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		DialogueLua.SetActorField("Player", "Name", "Ash");
	}

	/// <summary>
	/// Creates a monster of the given breed with the fixed arguments 10 and false, and adds it to
	/// PlayerMain.REF's roster.
	/// </summary>
	static MonsterDataMain AddMonster(int aBreed)
	{
		MonsterDataMain monster = new MonsterDataMain();
		monster.initMonster(aBreed, 10, false);
		PlayerMain.REF.addMonster(monster);
		return monster;
	}

	[Fact]
	public void TheHudShowsItsUnlockedButtonsAndOpensItsScreens()
	{
		MonsterDataMain pup = AddMonster(1);
		pup.hp = 1;
		pup.restingStatus = ERestingStatus.ForcedRest;
		DialogueLua.SetVariable("InterfaceButtonsEnabled", 5);
		QuestLog.SetQuestState("Find_the_Key", QuestState.Active);
		Do("scene WorldViewer", "click WorldExplorer.onRanchviewClicked");
		Assert.Equal("WorldViewer", Application.loadedLevelName);
		Do("wait 1");
		// Hidden buttons return null from Text and are dropped, so only the visible button labels
		// remain, in order.
		Assert.Equal(new[] { "HudButton1", "HudButton3" }, new[] { 1, 2, 3, 4 }.Select(i => Text("MainCamera/menuButtons/HudButton" + i)).Where(t => t != null));
		Assert.Equal("Kalomi", WorldExplorerBase.MAP_NAME);

		Do("click WorldExplorer.onQuestLogClicked");
		Assert.Equal("Find the Key: active", Text("MainCamera/QuestLog/questList"));
		Do("click WorldExplorer.onLaunchInstaHeal");
		Assert.Equal(pup.MaxHP, pup.hp);
		Assert.Equal(ERestingStatus.Awake, pup.restingStatus);
		Do("click AlertWindowMain.close", "click WorldExplorer.onTerrapediaClicked");
		// The Terrapedia pauses time and hides the HUD, and closing it restores both.
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Text("MainCamera/menuButtons/HudButton1"));
		Do("click Terrapedia.onCloseTerrapedia");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("HudButton1", Text("MainCamera/menuButtons/HudButton1"));

		// Opening the arena shows the cloud-account explanation and sets the multiplayer
		// registration quest to success.
		Do("click WorldExplorer.onArenaOpen");
		Assert.NotNull(Text("LinkToCloudAccount/explanationLabel"));
		Assert.Equal("success", DialogueLua.GetQuestField("Register_for_Multiplayer", "State").AsString);
		Do("click WorldExplorer.onRanchviewClicked");
		Assert.Equal("RanchOverview", Application.loadedLevelName);
	}

	[Fact]
	public void ThePlayerArrivesAtTheDoorwaysPositionOrBackFromTheRanchAtTheScenesStartPoint()
	{
		// The doorway target (7, 3) becomes the arrival position (7, 3, 0).
		PlayerMain.REF.futureDoorway.targetXY = new Vector2(7, 3);
		Do("scene WorldViewer");
		Assert.Equal(new Vector3(7, 3, 0), GameObject.FindGameObjectWithTag("Player").transform.position);
		// Coming back from the ranch ignores the doorway target and places the player at (6, 4,
		// 0).
		Do("wait 1", "click WorldExplorer.onRanchviewClicked", "scene WorldViewer");
		Assert.Equal(new Vector3(6, 4, 0), GameObject.FindGameObjectWithTag("Player").transform.position);
	}

	[Fact]
	public void TheInventoryListsItsItemsShowsOneAndUsesItOnAPickedMonster()
	{
		MonsterDataMain pup = AddMonster(1);
		pup.hp = 1;
		// With these two items, Potion takes Slot1, Berry Bait takes Slot2 with count 1, and Slot3
		// stays empty.
		PlayerMain.REF.addToInventory("Potion");
		PlayerMain.REF.addToInventory("Berry Bait");
		InventoryDisplay inventory = Utils.AlertGUI.REF.LaunchInventory(EInventoryType.Worldview);
		bool hidden = false;
		inventory.onHideInventory += () => hidden = true;
		Do("wait 0.1");
		Assert.Equal("Whole Inventory", Text("InventoryDisplay/categoryDisplay"));
		Assert.Equal("Potion", Text("InventoryDisplay/Slot1/itemTitle"));
		Assert.Equal("1", Text("InventoryDisplay/Slot2/itemCount"));
		Assert.Null(Text("InventoryDisplay/Slot3/itemTitle"));

		Do("click Slot1.onItemClicked", "click FullDisplay.onUseItem");
		Assert.Equal("Heals 30 HP.", Text("InventoryDisplay/FullDisplay/description"));
		Assert.Equal("Emberpup", Text("InventoryDisplay/Assign/grid/Tile1/monsterName"));
		Do("click Tile1.onClick");
		Assert.Equal("Potion Consumed", Text("AlertWindow/title"));
		// 1 + 30 = 31, which matches the "Heals 30 HP." description.
		Assert.Equal(31, pup.hp);
		// After use the count shows 0 and the monster tile is gone, so the second use attempt is
		// refused.
		Assert.Equal("0", Text("InventoryDisplay/FullDisplay/itemCount"));
		Assert.Null(Text("InventoryDisplay/Assign/grid/Tile1/monsterName"));
		Do("click AlertWindowMain.close", "click FullDisplay.onUseItem");
		Assert.Equal("Cannot Use Item", Text("AlertWindow/title"));

		// Exiting raises onHideInventory and turns the joystick back on.
		Do("click exitBtn.OnClick");
		Assert.True(hidden);
		Assert.True(AvatarMover.JOYSTICK_ACTIVE);

		// Once the screen is gone with its scene, a change to the item it showed refreshes nothing.
		Utils.AlertGUI.REF.LaunchInventory(EInventoryType.Worldview);
		Do("click Slot1.onItemClicked");
		// The label is taken before the scene reload so it can be read after its screen is gone.
		UILabel count = GameObject.Find("FullDisplay").GetComponent<InventoryItemFullDisplay>().itemCount;
		Do("scene WorldViewer");
		PlayerMain.REF.addToInventory("Berry Bait");
		Assert.Equal("1", count.text);
	}

	[Fact]
	public void BattleAndBaitViewsListTheirKindsAndSixteenItemsFillAPage()
	{
		// Battle view expects Potion, Focus Lens and Power Vitamin with Slot4 empty. Bait view
		// expects the two baits.
		foreach (string item in new[] { "Potion", "Berry Bait", "Focus Lens", "Power Vitamin", "Honey Bait" })
			PlayerMain.REF.addToInventory(item);
		Utils.AlertGUI.REF.LaunchInventory(EInventoryType.Battleview);
		Do("wait 0.1");
		Assert.Equal("Battle Items", Text("InventoryDisplay/categoryDisplay"));
		Assert.Equal(new[] { "Potion", "Focus Lens", "Power Vitamin", null }, Titles(1, 4));
		Do("click exitBtn.OnClick");
		InventoryDisplay baits = Utils.AlertGUI.REF.LaunchInventory(EInventoryType.BaitView);
		Do("wait 0.1");
		Assert.Equal("All Baits", Text("InventoryDisplay/categoryDisplay"));
		Assert.Equal(new[] { "Berry Bait", "Honey Bait", null }, Titles(1, 3));
		int clicks = 0;
		// Counts calls on the first slot's onClicked; one click should raise it exactly once.
		baits.items[0].onClicked += entry => clicks++;
		Do("click Slot1.OnClick");
		Assert.Equal(1, clicks);

		// Adds 12 Ether entries with counts 1 to 12 straight to allItems. Together with the 5
		// earlier items there are 17 entries, and Slot16 holds the 11th Ether entry (5 + 11 = 16),
		// whose count is 11.
		for (int i = 0; i < 12; i++)
			PlayerMain.REF.allItems.Add(new InventoryItem { item = ItemLibrary.REF.getItemFromName("Ether"), count = i + 1 });
		Do("click exitBtn.OnClick");
		Utils.AlertGUI.REF.LaunchInventory(EInventoryType.Worldview);
		Do("wait 0.1");
		Assert.Equal("11", Text("InventoryDisplay/Slot16/itemCount"));
	}

	/// <summary>
	/// Returns the titles of slots aFirst through aLast inclusive, with null for missing slots. For
	/// example, Titles(1, 4) gives four entries.
	/// </summary>
	static string[] Titles(int aFirst, int aLast)
	{
		string[] titles = new string[aLast - aFirst + 1];
		for (int i = aFirst; i <= aLast; i++)
			titles[i - aFirst] = Text("InventoryDisplay/Slot" + i + "/itemTitle");
		return titles;
	}
}
