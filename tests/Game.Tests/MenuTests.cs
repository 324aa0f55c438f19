/*
 * Drives the menu scenes through HostSession's string commands and asserts on label texts, loaded
 * scene names, the player, save slots and the Parse cloud state. The tests cover the menu's reset
 * of game-in-play state and the three save slots with their delete confirmation. They also cover
 * new games made offline or with a cloud account, cloud log-in and password reset, and linking a
 * game to the cloud. Settings, credits, the map-change gate and ad timing are tested too.
 * HostSession.Start gives each test fresh data directories and a failing connection check, and
 * Online points the check at a local listener when a test needs it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Parse;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static HostSession;

// The first screens, run as the host runs them: its scenes and its commands.
public class MenuTests
{
	/// <summary>
	/// BattleInit.REF and CreditsManager.FROM_MAIN_MENU are static, so they are cleared before the
	/// session starts; a battle or credits state left by one test must not reach the next.
	/// </summary>
	public MenuTests()
	{
		Battles.BattleInit.REF = null;
		CreditsManager.FROM_MAIN_MENU = false;
		HostSession.Start();
	}

	// A saved game in the slot, as the game writes it.
	static void Save(int aSlot, string aName, int aMonsters)
	{
		// The slot index is set before saveMonsters so the monsters are written to that slot.
		// PlayerMain.REF is dropped afterwards, so the next call starts with an empty player.
		utils.SaveGameUtils.REF.USING_SAVE_GAME_INDEX = aSlot;
		new PlayerMain();
		// The player's name is kept as a Dialogue System Lua actor field, and the slot label shows
		// it.
		DialogueLua.SetActorField("Player", "Name", aName);
		for (int i = 0; i < aMonsters; i++)
		{
			MonsterDataMain monster = new MonsterDataMain();
			monster.initMonster(4, 5, false);
			PlayerMain.REF.addMonster(monster);
		}
		PlayerMain.REF.saveMonsters();
		PlayerMain.REF = null;
	}

	[Fact]
	public void TheStartOpensTheMenuWhichForgetsTheGameInPlayAndLoadsTheAd()
	{
		// HostSession.Start leaves the game on MenuScene.
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// A player, an NPC battle lookup and a Lua variable are set up. Reloading MenuScene must
		// then clear the player and any battle, and leave the variable reading nil.
		new PlayerMain();
		NPCBattlesLibrary.getNPCBattleData("RivalBattle1");
		DialogueLua.SetVariable("WildBattlesWon", 2);
		Do("scene MenuScene", "wait 1");
		Assert.Null(PlayerMain.REF);
		Assert.Null(Battles.BattleInit.REF);
		Assert.Equal("nil", DialogueLua.GetVariable("WildBattlesWon").AsString);
		Assert.False(InternetReachability.instance.hasConnection);
		// Even while offline, an ad is loaded.
		ManageAds.REF.tryGetAd();
		Assert.True(ManageAds.REF.hasAd);
	}

	[Fact]
	public void SaveSlotsShowTheirGameLoadItDeleteItOrStartANewOne()
	{
		Save(0, "Ash", 2);
		Save(1, "Brock", 1);
		Save(2, "Misty", 0);
		Do("click MenuMain.onPlayGameClicked");
		// A slot label shows the name and a monster count: "Monster" in the singular for one, and
		// "Start of Game" for none.
		Assert.Equal("Ash: 2 Monsters", Text("UIRoot/playGameScreen/Slot0/Label"));
		Assert.Equal("Brock: 1 Monster", Text("UIRoot/playGameScreen/Slot1/Label"));
		Assert.Equal("Misty: Start of Game", Text("UIRoot/playGameScreen/Slot2/Label"));

		// Delete asks first. The left answer keeps the save, while answer deletes it, so the slot
		// reads EMPTY GAME and its delete label is no longer active.
		Do("click Delete2.onSaveGameButtonClick");
		Assert.Equal("Are You Sure?", Text("AlertQuestionWindow/title"));
		Do("click AlertQuestionWindow.answerLeft");
		Assert.True(utils.SaveGameUtils.REF.SavedGameExists(2));
		Do("click Delete2.onSaveGameButtonClick", "click AlertQuestionWindow.answer");
		Assert.Equal("EMPTY GAME", Text("UIRoot/playGameScreen/Slot2/Label"));
		Assert.Null(Text("UIRoot/playGameScreen/Delete2/Label"));

		// Picking an empty slot selects it and opens the username screen instead of loading.
		Do("click Slot2.onSaveGameButtonClick");
		Assert.Equal(2, utils.SaveGameUtils.REF.USING_SAVE_GAME_INDEX);
		Assert.NotNull(Text("UIRoot/getUsernameScreen/hintLabel"));

		// A saved slot goes through the loading splash, where the stats and quests are loaded, and
		// on to the map-change splash with the saved player.
		Do("click MenuMain.onPlayGameClicked", "click Slot1.onSaveGameButtonClick");
		Assert.Equal("LoadAGameSplashScreen", Application.loadedLevelName);
		Assert.Equal("Loading Stats and Quests", Text("LoadingGameScreen/loadingText"));
		Do("wait 0.2");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);
		Assert.Equal("Brock", PlayerMain.REF.name);
		Assert.Equal(1, PlayerMain.REF.monsterCount);
	}

	[Fact]
	public void ANewGameIsMadeOfflineOrWithACloudAccountWhenOnline()
	{
		Do("click MenuMain.onPlayGameClicked", "click Slot0.onSaveGameButtonClick",
			"type CreateUserAccount.usernameLabel Ash", "type CreateUserAccount.passwordLabel secret",
			"click CreateUserAccount.onCreateUserAccount");
		// Offline, creating an account stops at a connection hint and makes no player.
		Assert.StartsWith("Please connect to internet", Text("UIRoot/getUsernameScreen/hintLabel"));
		Assert.Null(PlayerMain.REF);

		// Once online, and with an email given, the account is made in Parse and the new game
		// starts as a cloud game.
		Online();
		Do("type CreateUserAccount.emailLabel ash@example.com", "click CreateUserAccount.onCreateUserAccount");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);
		Assert.Equal("Ash", PlayerMain.REF.name);
		Assert.True(utils.SaveGameUtils.REF.isCloudGame());
		Assert.Equal("Ash", ParseUser.CurrentUser.Username);

		// A second account with the same username is refused with its own message.
		Do("scene MenuScene", "click MenuMain.onPlayGameClicked", "click Slot1.onSaveGameButtonClick",
			"type CreateUserAccount.usernameLabel Ash", "type CreateUserAccount.passwordLabel other",
			"click CreateUserAccount.onCreateUserAccount");
		Assert.StartsWith("Username or EMail is already in use.", Text("UIRoot/getUsernameScreen/hintLabel"));
		// Any other failure says what it was.
		Do("type CreateUserAccount.usernameLabel", "click CreateUserAccount.onCreateUserAccount");
		Assert.StartsWith("Error: ", Text("UIRoot/getUsernameScreen/hintLabel"));

		// With the password cleared, the game is made without a cloud account: it is not a cloud
		// game, it heads for Kalomi, and it has START_TDS hard currency and no soft currency.
		Do("type CreateUserAccount.passwordLabel", "type CreateUserAccount.usernameLabel Brock", "click CreateUserAccount.onCreateUserAccount");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);
		Assert.False(utils.SaveGameUtils.REF.isCloudGame());
		Assert.Equal("Kalomi", PlayerMain.REF.futureDoorway.targetMap.name);
		Assert.Equal(mainmenu.MenuMain.START_TDS, PlayerMain.REF.hardCurrency);
		Assert.Equal(0, PlayerMain.REF.softCurrency);
		// Arriving on the map puts the new game in its slot.
		Do("wait 3");
		Assert.Equal("WorldViewer", Application.loadedLevelName);
		// Field 4 of slot 1's player data holds the map name.
		Assert.Equal("Kalomi", utils.SaveGameUtils.REF.getPlayerDataFromIndex(1)[4]);
	}

	[Fact]
	public void ACloudLogInLoadsTheCloudSaveAndAResetIsRequestedByEmail()
	{
		Online();
		Do("click MenuMain.onPlayGameClicked", "click Slot0.onSaveGameButtonClick",
			"type CreateUserAccount.usernameLabel Ash", "type CreateUserAccount.passwordLabel secret",
			"type CreateUserAccount.emailLabel ash@example.com", "click CreateUserAccount.onCreateUserAccount");
		// GAME_DATA_DIR is pointed at a new, empty folder, so the game found later can only have
		// come from the cloud account.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		Do("scene MenuScene", "click MenuMain.onPlayGameClicked", "click Slot2.onSaveGameButtonClick", "click CreateUserAccount.onLoadCloudAccount",
			"type LoadFromCloudAccount.accountName Ash", "type LoadFromCloudAccount.accountPass wrong", "click LoadFromCloudAccount.onLoadFromCloud");
		Assert.Equal("Invalid Username or Password", Text("UIRoot/getUsernameScreen/loadFromCloud/errorLabel"));

		// The first click opens the reset form. An unknown email fails, while a known one shows
		// the Password Reset alert.
		Do("click LoadFromCloudAccount.onSetupForResetPassword", "type LoadFromCloudAccount.accountName nobody@example.com",
			"click LoadFromCloudAccount.onSetupForResetPassword");
		Assert.Equal("Failed! Check your e-mail and try again", Text("UIRoot/getUsernameScreen/loadFromCloud/errorLabel"));
		Do("type LoadFromCloudAccount.accountName ash@example.com", "click LoadFromCloudAccount.onSetupForResetPassword");
		Assert.Equal("Password Reset", Text("AlertWindow/title"));

		// The right credentials load the cloud save into slot 2, which is then marked as a cloud
		// game.
		Do("click AlertWindowMain.close", "type LoadFromCloudAccount.accountName Ash", "type LoadFromCloudAccount.accountPass secret",
			"click LoadFromCloudAccount.onLoadFromCloud", "wait 0.2");
		Assert.Equal("WorldViewer", Application.loadedLevelName);
		Assert.Equal("Ash", PlayerMain.REF.name);
		Assert.True(utils.SaveGameUtils.REF.SavedGameExists(2));
		Assert.True(utils.SaveGameUtils.REF.isCloudGame());
	}

	[Fact]
	public void AGameIsLinkedToANewCloudAccountThenTheLobbyIsCalled()
	{
		// A game is made offline with only a username, then linked from the in-game alert menu; a
		// two-character password is refused.
		Do("click MenuMain.onPlayGameClicked", "click Slot0.onSaveGameButtonClick",
			"type CreateUserAccount.usernameLabel Ash", "click CreateUserAccount.onCreateUserAccount",
			"click AlertGUI.launchLinkToCloud", "type LinkToCloudAccount.username Ash", "type LinkToCloudAccount.password ab",
			"click LinkToCloudAccount.onTryMakeAccount");
		Assert.Equal("Password must be longer than 3 characters.", Text("LinkToCloudAccount/explanationLabel"));

		// With a three-character password and an email, the link succeeds: the explanation label
		// closes and the game becomes a cloud game.
		Do("type LinkToCloudAccount.password abc", "type LinkToCloudAccount.email ash@example.com", "click LinkToCloudAccount.onTryMakeAccount", "wait 0.1");
		Assert.Null(Text("LinkToCloudAccount/explanationLabel"));
		Assert.True(utils.SaveGameUtils.REF.isCloudGame());
		// FindAsync().Result blocks until the query answers; the stored SaveGame's Player field
		// must begin with the JSON array holding the name.
		IEnumerable<ParseObject> saves = ParseObject.GetQuery("SaveGame").WhereEqualTo("user", "Ash").FindAsync().Result;
		Assert.Contains(saves, save => save.Get<string>("Player").StartsWith("[\"Ash\""));
	}

	[Fact]
	public void SettingsKeepTheTogglesRestoreNothingAndGoBackToTheMenu()
	{
		Do("click MenuMain.openSettings");
		Settings.SettingsScreen settings = GameObject.Find("SettingsScreen").GetComponent<Settings.SettingsScreen>();
		// Music and sounds start on, and the main-menu button is hidden when the settings are
		// opened from the menu.
		Assert.True(settings.musicToggle.value);
		Assert.True(settings.soundsToggle.value);
		Assert.False(settings.mainMenuBtn.activeSelf);
		// The type commands set the toggles and the clicks apply them. Restoring purchases shows
		// an alert, and nothing is owned offline.
		Do("type SettingsScreen.musicToggle false", "type SettingsScreen.soundsToggle false",
			"click SettingsScreen.onToggleMusic", "click SettingsScreen.onToggleSounds", "click SettingsScreen.onRestorePurchases");
		Assert.Equal("Restoring Transactions", Text("AlertWindow/title"));
		Assert.False(MTX.MTXManager.REF.ownsOffline());
		Do("click AlertWindowMain.close", "click SettingsScreen.onExitSettings", "click MenuMain.openSettings");
		// After reopening, the toggles are still off.
		Assert.Equal("False", Text("SettingsScreen/musicToggle"));
		Assert.Equal("False", Text("SettingsScreen/soundsToggle"));

		// Opened from inside a game started in slot 1, the settings show the main-menu button.
		// Using it returns to the menu with the game saved in slot 1 and the slot index set back
		// to 0.
		Do("click SettingsScreen.onExitSettings", "click MenuMain.onPlayGameClicked", "click Slot1.onSaveGameButtonClick",
			"type CreateUserAccount.usernameLabel Ash", "click CreateUserAccount.onCreateUserAccount", "click AlertGUI.ShowSettingsScreen");
		Assert.True(GameObject.Find("SettingsScreen").GetComponent<Settings.SettingsScreen>().mainMenuBtn.activeSelf);
		Do("click SettingsScreen.onMainMenu", "wait 0.3");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal("Ash", utils.SaveGameUtils.REF.getPlayerDataFromIndex(1)[0]);
		Assert.Equal(0, utils.SaveGameUtils.REF.USING_SAVE_GAME_INDEX);
	}

	[Fact]
	public void TheCreditsAdvanceAndGoBackToTheGameOrTheMenu()
	{
		Do("click MenuMain.onGoCreditsScreen", "wait 2");
		// From the menu, credits start at page 1, and nextItem jumps to page 3 and hides page 1.
		Assert.Equal("Credits page 1", Text("CreditsManager/Credits1"));
		Do("click CreditsManager.nextItem");
		Assert.Equal("Credits page 3", Text("CreditsManager/Credits3"));
		Assert.Null(Text("CreditsManager/Credits1"));
		Do("click CreditsManager.goToMainMenu");
		Assert.Equal("MenuScene", Application.loadedLevelName);

		// Opened as the closing credits with a player in play, the next item is page 2, and
		// returnToGame heads for the Kyeroh map.
		CreditsManager.FROM_MAIN_MENU = false;
		new PlayerMain();
		Do("scene ClosingCredits", "wait 2", "click CreditsManager.nextItem");
		Assert.Equal("Credits page 2", Text("CreditsManager/Credits2"));
		Do("click CreditsManager.returnToGame");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);
		Assert.Equal("Kyeroh", PlayerMain.REF.futureDoorway.targetMap.name);
	}

	[Fact]
	public void TheMapChangeGateAsksOfflineAndUnpaidPlayersAgainUntilOnline()
	{
		// Offline, the gate asks about the connection. Buying closes the question; closing the
		// unlock screen asks again with an Upgrade answer, and the left answer retries but stays
		// on the gate.
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		Do("scene MapChangeSplashScreen");
		Assert.Equal("No Internet Connection", Text("AlertQuestionWindow/title"));
		Do("click AlertQuestionWindow.answer", "click UnlockFullGame.onBuy");
		Assert.Null(Text("AlertQuestionWindow/title"));
		Do("click UnlockFullGame.onClose");
		Assert.Equal("Upgrade", Text("AlertQuestionWindow/answerButton"));
		Do("click AlertQuestionWindow.answerLeft", "wait 1");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);

		// Once online, the same left answer goes on to WorldViewer.
		Online();
		Do("click AlertQuestionWindow.answerLeft", "wait 0.1");
		Assert.Equal("WorldViewer", Application.loadedLevelName);
	}

	[Fact]
	public void BehindTheGateABattleWaitingOrAnUnfitTeamGoElsewhere()
	{
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		Online();
		// With a wild battle waiting, the gate goes straight to the battle scene.
		new Battles.BattleInit(new SpawnAreaMonster(MonsterLibrary.REF.getMonster("Scruffle"), 3), "Grassland");
		Do("scene MapChangeSplashScreen", "wait 0.1");
		Assert.Equal("BattleSceneA", Application.loadedLevelName);

		// With no battle, and a team whose only monster has 0 HP, the gate goes to the ranch
		// instead.
		Battles.BattleInit.REF = null;
		MonsterDataMain monster = new MonsterDataMain();
		monster.initMonster(4, 5, false);
		monster.hp = 0;
		PlayerMain.REF.addMonster(monster);
		Do("scene MapChangeSplashScreen", "wait 0.1");
		Assert.Equal("RanchOverview", Application.loadedLevelName);

		// With no doorway to go through, the way to the ranch is the same.
		PlayerMain.REF.futureDoorway = null;
		Do("scene MapChangeSplashScreen", "wait 0.1");
		Assert.Equal("RanchOverview", Application.loadedLevelName);
	}

	[Fact]
	public void AnAdShowsOnlyWhenItsSlotIsOnAndTheMinimumSecondsHavePassed()
	{
		ManageAds ads = ManageAds.REF;
		// Only the map-change ad slot is turned on here.
		ads.showAdsOnMapChange = true;
		// minSecondsBetweenAds is static, so it is set back to 0 at the end of the test.
		ManageAds.minSecondsBetweenAds = 60;
		// At 59 s no ad shows. At 61 s a map-change ad shows once, a battle-end ad does not, and
		// asking again at once returns false.
		Do("wait 59");
		Assert.False(ads.shouldShowAd(ManageAdsPackage.EAdTime.MapChange));
		Do("wait 2");
		Assert.False(ads.shouldShowAd(ManageAdsPackage.EAdTime.BattleEnd));
		Assert.True(ads.shouldShowAd(ManageAdsPackage.EAdTime.MapChange));
		Assert.False(ads.shouldShowAd(ManageAdsPackage.EAdTime.MapChange));
		ManageAds.minSecondsBetweenAds = 0;
	}
}
