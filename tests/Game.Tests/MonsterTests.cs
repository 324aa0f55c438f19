/*
 * Drives the ranch, resting, manage-monster, move-tree and Terrapedia scenes through HostSession
 * commands, each test starting with a fresh player named Ash heading for Kalomi. Monsters come
 * from Mine, which adds them to PlayerMain, and the assertions read label texts by their scene
 * paths. Static fields that tests set, such as the monster for the manage screen, the heal rate
 * and timer listening, are cleared in the constructor or at the end of the test that changed them.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static HostSession;

// The player's monsters on screen: ranch, resting, manage-monster, move trees, encyclopedia.
public class MonsterTests
{
	public MonsterTests()
	{
		Start();
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		DialogueLua.SetActorField("Player", "Name", "Ash");
		ManageMonster.ManageMonsterScreen.changeMoveMonster = null;
	}

	/// <summary>
	/// Finds a tile's label path under a ranch place by the monster name that follows '%' in the
	/// tile's object name. The path's third segment is that object name, which the click and drop
	/// commands use.
	/// </summary>
	static string Tile(string aPlace, string aName)
	{
		return Program.Labels().Keys.FirstOrDefault(k => k.StartsWith("RanchviewController/" + aPlace + "/") && k.EndsWith("%" + aName + "/monsterName"));
	}

	[Fact]
	public void TheRanchShowsBoxesAndBattleSlotsAndADroppedMonsterGoesToTheFront()
	{
		// There are twelve monsters and eight table tiles per box, so the twelfth, named Last,
		// falls in box 2 beside seven Empty tiles.
		string[] breeds = { "Emberpup", "Driplet", "Pebblit", "Zephyrix", "Scruffle", "Driplet", "Pebblit", "Zephyrix", "Scruffle", "Emberpup", "Driplet", "Pebblit" };
		MonsterDataMain[] mine = breeds.Select(b => Mine(b, 5)).ToArray();
		mine[11].name = "Last";
		// Battles won shows 3, the sum of 2 wild and 1 NPC victories.
		DialogueLua.SetVariable("WildBattlesWon", 2);
		DialogueLua.SetVariable("NPCBattlesWon", 1);
		mine[0].hp = 1;
		Do("scene RanchOverview", "wait 0.2");
		Assert.Equal("1", Text("RanchviewController/boxLabel"));
		Assert.NotNull(Tile("middleBattlePos", "Emberpup"));
		Assert.NotNull(Tile("leftBattlePos", "Driplet"));
		Assert.NotNull(Tile("table", "Zephyrix"));
		Assert.Null(Tile("table", "Last"));
		Assert.Equal("5", Text("RanchviewController/monstersCaught"));
		Assert.Equal("3", Text("RanchviewController/battlesWon"));

		Do("click BoxGoRight.OnClick", "wait 0.1");
		Assert.Equal("2", Text("RanchviewController/boxLabel"));
		Assert.NotNull(Tile("table", "Last"));
		Assert.Equal(7, Program.Labels().Count(l => l.Key.StartsWith("RanchviewController/table/") && l.Value == "Empty"));
		// The old page's tiles are gone: eight tiles, no stale ones left from the first box.
		Assert.Equal(8, GameObject.Find("RanchviewController/table").transform.childCount);
		// Dropping Last on the left battle position moves it to the front of the list, and
		// dropping an empty tile on the middle position leaves the order unchanged.
		Do("click leftBattlePos.OnDrop " + Tile("table", "Last").Split('/')[2]);
		Assert.Same(mine[11], PlayerMain.REF.monsters[0]);
		Do("click middleBattlePos.OnDrop " + Tile("table", "EmptySpace12").Split('/')[2]);
		Assert.Same(mine[11], PlayerMain.REF.monsters[0]);
		// Going left twice from box 2 wraps past box 1 to box 21.
		Do("click BoxGoLeft.OnClick", "click BoxGoLeft.OnClick", "wait 0.1");
		Assert.Equal("21", Text("RanchviewController/boxLabel"));
		// Full heal restores the first monster from 1 HP to its MaxHP.
		Do("click RanchviewController.onFullHealUsed");
		Assert.Equal(mine[0].MaxHP, mine[0].hp);

		// Clicking a battle-position tile opens ManageMonster for that monster.
		Do("click " + Tile("middleBattlePos", "Emberpup").Split('/')[2] + ".onClick");
		Assert.Equal("ManageMonster", Application.loadedLevelName);
		Assert.Same(mine[0], ManageMonster.ManageMonsterScreen.changeMoveMonster);
		Assert.Equal("12", utils.SaveGameUtils.REF.getPlayerDataFromIndex(0)[9]);
	}

	[Fact]
	public void AMonsterBeatenInBattleRestsAndHealsOverTimeThenWakes()
	{
		MonsterDataMain pup = Mine("Emberpup", 10);
		pup.hp = 0;
		pup.restingStatus = ERestingStatus.BattleRest;
		// While beaten and resting from battle, the monster does not heal over two seconds of
		// timer listening.
		GameTimer.MONSTERS_LISTENING = true;
		Do("wait 2");
		Assert.Equal(0, pup.hp);
		PlayerMain.REF.saveMonsters();
		// Loaded, the beaten monster is put to rest and, with none able to fight, the ranch opens.
		Online();
		Do("scene MenuScene", "click MenuMain.onPlayGameClicked", "click Slot0.onSaveGameButtonClick", "wait 1");
		Assert.Equal("RanchOverview", Application.loadedLevelName);
		pup = PlayerMain.REF.monsters[0];
		Assert.Equal(ERestingStatus.ForcedRest, pup.restingStatus);
		// At a heal rate of 3, two seconds add 6 HP. After 60 more seconds the monster is at MaxHP
		// and awake, and the rate and listening are reset for other tests.
		MonsterWithClock.HEAL_RATE = 3f;
		float hp = pup.hp;
		Do("wait 2");
		Assert.Equal(hp + 6, pup.hp);
		Do("wait 60");
		MonsterWithClock.HEAL_RATE = 1f;
		Assert.Equal(pup.MaxHP, pup.hp);
		Assert.Equal(ERestingStatus.Awake, pup.restingStatus);
		GameTimer.MONSTERS_LISTENING = false;
	}

	[Fact]
	public void TheManageMonsterScreenShowsMovesEffectAndStatsAndOpensTheTrees()
	{
		MonsterDataMain pup = Mine("Emberpup", 10);
		// The manage screen reads its monster from the static changeMoveMonster.
		ManageMonster.ManageMonsterScreen.changeMoveMonster = pup;
		Do("scene ManageMonster", "wait 0.1");
		Assert.Equal(pup.selectedMoves[0].moveData.Name, Text("UIRoot/Move1/Label"));
		Assert.Equal(pup.passiveEffect.name, Text("UIRoot/effectName"));
		Assert.Equal("Emberpup", Text("ManageMonsterRightInit/monsterName"));
		// Performing move 1 and waiting, then clicking change moves, opens the move-tree scene for
		// the same monster.
		Do("click ManageMonsterMoves.performMove1", "wait 1", "click ManageMonsterScreen.onChangeMoves");
		Assert.Equal("MoveAssignMoveTree", Application.loadedLevelName);
		Assert.Equal("Emberpup's Equipped Moves", Text("MonsterTree/currentSelectedHeader"));
	}

	[Fact]
	public void MoveTreesShowWhyAMoveIsLockedAndSpendPointsToUnlockAndEquip()
	{
		// A level-3 Emberpup has two move points, as asserted once one has been spent.
		MonsterDataMain pup = Mine("Emberpup", 3);
		ManageMonster.ManageMonsterScreen.changeMoveMonster = pup;
		Do("scene MoveAssignMoveTree", "wait 0.1");
		int points = pup.movePointsAvailable;
		Assert.Equal(points + " Move Points Available", Text("MonsterTree/movePointsRemaining"));
		// Across all tree rows, the failure reasons include both a plain lock and a level
		// requirement.
		string[] reasons = Program.Labels().Where(l => l.Key.StartsWith("MonsterTree/treeViewPanel/") && l.Key.EndsWith("/failureReason")).Select(l => l.Value).ToArray();
		Assert.Contains("Locked!", reasons);
		Assert.Contains(reasons, r => r.StartsWith("Requires Level: "));

		// Unlocking Ember spends one point and raises it to level 2.
		Do("click Ember.onClick", "click MoveInformationPopup.onUnlock");
		Assert.Equal("Ember is now Level 2", Text("MonsterTree/Popup/result"));
		Assert.Equal(points - 1, pup.movePointsAvailable);
		// Fire Fang cannot be equipped before it is unlocked. Unlocking it spends the last point,
		// and equipping puts it in slot 3 and shows the no-points notice.
		Do("click MoveInformationPopup.onClose", "click FireFang.onClick", "click MoveInformationPopup.onEquip");
		Assert.Equal(2, points);
		Assert.Equal("1 Move Point Available", Text("MonsterTree/movePointsRemaining"));
		Assert.Equal("Unlock it First", Text("MonsterTree/Popup/result"));
		Do("click MoveInformationPopup.onUnlock", "click MoveInformationPopup.onEquip", "click MoveInformationPopup.onClose");
		Assert.Equal("FIRE FANG", Text("MonsterTree/currentSelectedMoves3/Label"));
		Assert.Equal(0, pup.movePointsAvailable);
		Assert.NotNull(Text("MonsterTree/noMovePointsRemaining"));
		Do("click MonsterTreeBase.onExit");
		Assert.Equal("ManageMonster", Application.loadedLevelName);
	}

	[Fact]
	public void TheEncyclopediaPagesThroughMonstersByElementAndShowsWhatThePlayerHasSeen()
	{
		Mine("Emberpup", 5);
		// One owned breed and breed 4 marked as seen show named entries for both, while unseen
		// breeds show ??? as their ID.
		PlayerMain.REF.addMonsterToSeen(4);
		terrapedia.TerrapediaMain pedia = Utils.AlertGUI.REF.OpenTerrapedia();
		bool closed = false;
		pedia.onTerrapediaClose += () => closed = true;
		Do("wait 0.1");
		Assert.Equal("Page 1 / 1", Text("Terrapedia/pageHeader"));
		Assert.Equal("EMBERPUP", Text("Terrapedia/Monster1/monsterName"));
		Assert.Equal("DRIPLET", Text("Terrapedia/Monster4/monsterName"));
		Assert.Equal("???", Text("Terrapedia/Monster2/monsterID"));
		// Filtering to fire hides Driplet and leaves one page, so going right stays on page 1.
		Do("click TerrapediaMain.showFire");
		Assert.Equal("SHOWING FIRE MONSTERS", Text("Terrapedia/currentDisplay"));
		Assert.Null(Text("Terrapedia/Monster4/monsterName"));
		Do("click TerrapediaMain.onGoRight");
		Assert.Equal("Page 1 / 1", Text("Terrapedia/pageHeader"));

		// The single-monster view shows the breed's level-1 melee attack and its description.
		Do("click Monster1.onButtonClicked");
		Assert.Equal(MonsterLibrary.REF.getMonster(1).MeleeAttackAtLevel(1).ToString(), Text("Terrapedia/SingleMonster/meleeAtck"));
		Assert.Equal(MonsterLibrary.REF.getMonster(1).description, Text("Terrapedia/SingleMonster/description"));
		Do("click TerrapediaMain.onShowMap");
		Do("click TerrapediaMain.onCloseTerrapedia");
		Assert.True(closed);

		// With LookupTerrapedia set, the Terrapedia opens straight on that monster with an exit
		// button, and the variable is set back to 0.
		DialogueLua.SetVariable("LookupTerrapedia", 4);
		Utils.AlertGUI.REF.OpenTerrapedia();
		Do("wait 0.1");
		Assert.Equal("Exit Terrapedia", Text("Terrapedia/SingleMonster/exitBtnLabel"));
		Assert.Equal(0, DialogueLua.GetVariable("LookupTerrapedia").AsInt);
	}
}
