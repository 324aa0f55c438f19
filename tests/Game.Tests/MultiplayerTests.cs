/*
 * Runs the game against a separate game-server process while a second player, driven directly
 * through the SmartFox client library, shares its lobby and rooms. Each test gets a fresh server:
 * the constructor starts it, reads its port and starts the game in the world viewer with one
 * monster; Dispose disconnects the game's handler and kills the process. Until advances the game
 * in real time while server replies arrive, and OtherPump sleeps briefly and then lets the second
 * client dispatch its queued events. The game side only sees the second player's changes through
 * Until, and the second client only sees the game's through OtherPump.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Multiplayer;
using PixelCrushers.DialogueSystem;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using Xunit;
using static HostSession;

// Online play against the game server stand-in, run as its own process: this game on one side, a
// second player driven through the client library on the other.
public class MultiplayerTests : IDisposable
{
	/// <summary>
	/// The server process started for this test; killed in Dispose, or earlier by a test that
	/// checks losing the connection.
	/// </summary>
	Process server;
	/// <summary>
	/// Port read from the server's first line of output; set on the game's handler and used by the
	/// second client.
	/// </summary>
	int port;
	/// <summary>
	/// The second player's client; null until OtherJoins runs.
	/// </summary>
	SmartFox other;

	public MultiplayerTests()
	{
		// Takes the first SmartFoxServer.dll found under the bin folder five levels above the test
		// output; the [0] index throws if none is found.
		string dll = Directory.GetFiles(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/SmartFoxServer/bin")), "SmartFoxServer.dll", SearchOption.AllDirectories)[0];
		// The trailing argument 0 is passed to the server; standard output is redirected so that
		// its first line can be read below.
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" 0") { RedirectStandardOutput = true });
		// Keeps whatever follows the last colon of the first output line, so a line ending in
		// ":54321" gives port 54321; ReadLine blocks until the server writes that line.
		port = int.Parse(server.StandardOutput.ReadLine().Split(':').Last());
		// Cleared before start-up so that a handler left by an earlier test is never reused; the
		// handler reached through REF from here on is this test's.
		SmartfoxHandler.REF = null;
		Start();
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		DialogueLua.SetActorField("Player", "Name", "Ash");
		PlayerMain.REF.multiplayerName = "Ash";
		PlayerMain.REF.multiplayerPass = "secret";
		utils.SaveGameUtils.REF.SetCloudData("Ash", "secret", "ash@example.com");
		Mine("Emberpup", 12);
		Do("scene WorldViewer", "wait 1.5");
		// Set only once the world viewer has loaded, because REF is null after the reset above
		// until start-up creates the handler again.
		SmartfoxHandler.REF.port = port;
	}

	public void Dispose()
	{
		// A handler may be missing after a failed start, so disconnecting is skipped rather than
		// throwing before the server is killed.
		if (SmartfoxHandler.REF != null)
			SmartfoxHandler.REF.fullDisconnect();
		server.Kill();
	}

	// Frames in real time until the server's answers have come.
	static void Until(Func<bool> aDone)
	{
		// At most 300 rounds of a 20 ms sleep plus 0.05 s of game time, so the wait gives up after
		// about 6 s of sleeping and 15 s of game time.
		for (int i = 0; i < 300 && !aDone(); i++)
		{
			Thread.Sleep(20);
			Do("wait 0.05");
		}
		// Checks once more after the loop so that a timeout fails the test here rather than at a
		// later, less clear assertion.
		Assert.True(aDone());
	}

	/// <summary>
	/// The client library delivers events, and so calls listeners, only when ProcessEvents runs;
	/// the 50 ms sleep gives the server time to answer first.
	/// </summary>
	void OtherPump()
	{
		Thread.Sleep(50);
		other.ProcessEvents();
	}

	// The second player, logged in as a guest and in the lobby.
	void OtherJoins()
	{
		other = new SmartFox(false);
		other.Connect(new ConfigData { Host = "127.0.0.1", Port = port, Zone = "GameZone" });
		other.Send(new LoginRequest(""));
		// Pumps at most 20 times (about one second) until the server has assigned the client its
		// own user; joining the lobby before that would go out before the login.
		for (int i = 0; i < 20 && other.MySelf == null; i++)
			OtherPump();
		other.Send(new JoinRoomRequest("Lobby"));
		OtherPump();
	}

	static bool LoggedIn()
	{
		// The handler or a value behind userID can be null before the login completes; that counts
		// as not logged in.
		try { return SmartfoxHandler.REF.userID > 0; }
		catch (NullReferenceException) { return false; }
	}

	/// <summary>
	/// Opens the arena and waits until the lobby's ranking shows a row for Ash, which means the
	/// login and the ranking reply have both come back; the alert window shown on the way is then
	/// closed.
	/// </summary>
	void OpenLobby()
	{
		Do("click WorldExplorer.onArenaOpen");
		Until(() => Text("MultiplayerLobby/Lobby/rankingGrid/1RankAsh/label") != null);
		Do("click AlertWindowMain.close");
	}

	[Fact]
	public void ALoginFallsBackToAGuestThatRegistersTheStoredNameOrSignsUpAndFailsWithoutAServer()
	{
		// Port 1 on this machine has no server, so opening the arena must fail and show the status
		// text.
		SmartfoxHandler.REF.port = 1;
		Do("click WorldExplorer.onArenaOpen", "wait 0.2");
		Assert.Equal("Connection Failed", Text("MultiplayerController/Status"));
		Do("click MultiplayerLobby.onClose");

		SmartfoxHandler.REF.port = port;
		OpenLobby();
		OtherJoins();
		Room lobby = other.JoinedRooms[0];
		Assert.Equal("Lobby", lobby.Name);
		// The second player's view of the lobby has to contain Ash under the user id the game's
		// handler received.
		Assert.Equal("Ash", lobby.GetUserById(SmartfoxHandler.REF.userID).Name);
		Assert.Equal("1: Ash Score: 0", Text("MultiplayerLobby/Lobby/rankingGrid/1RankAsh/label"));
		Do("click MultiplayerLobby.onClose");

		// With no stored name the game logs in without one; the wait below needs both an empty
		// error label and no lobby room yet.
		PlayerMain.REF.multiplayerName = "";
		Do("click WorldExplorer.onArenaOpen");
		// Logged in as a guest: the server has answered the login.
		Until(() => Text("MultiplayerLobby/Lobby/NewAccount/errorMessage") == "" && SmartfoxHandler.REF.lobbyRoom == null && LoggedIn());
		Do("wait 0.1");
		// The two passwords differ by one letter, so the form refuses them before anything is
		// sent.
		Do("type NewMultiplayerAccount.username Misty", "type NewMultiplayerAccount.password1 abc", "type NewMultiplayerAccount.password2 abd",
			"click NewMultiplayerAccount.onButtonSubmit");
		Assert.Equal("Passwords Must Match!", Text("MultiplayerLobby/Lobby/NewAccount/errorMessage"));
		Do("type NewMultiplayerAccount.password2 abc", "click NewMultiplayerAccount.onButtonSubmit");
		// Signing up both stores the new name on the player and joins the lobby room.
		Until(() => PlayerMain.REF.multiplayerName == "Misty" && SmartfoxHandler.REF.lobbyRoom != null);
		OtherPump();
		// The second client only hears of the rename after it has pumped its events.
		Assert.Equal("Misty", other.JoinedRooms[0].GetUserById(SmartfoxHandler.REF.userID).Name);
	}

	[Fact]
	public void TheLobbyListsRoomsRefusesAWrongPasswordAsksToHealAndMakesARoom()
	{
		OpenLobby();
		OtherJoins();
		// The room name carries a leading B; the game shows it as the row GDuel titled Duel.
		RoomSettings duel = new RoomSettings("BDuel") { Password = "pw", MaxUsers = 2 };
		// Creating the room joins it and leaves the lobby, so JoinedRooms[0] is now the new room.
		other.Send(new CreateRoomRequest(duel, true, other.JoinedRooms[0]));
		OtherPump();
		SFSObject setUp = new SFSObject();
		setUp.PutUtfString("l", "L5");
		setUp.PutInt("r", 0);
		setUp.PutInt("max", 5);
		// Extension command i sends the room's settings; their l value then appears in the row's
		// details, with 1 of 2 players and Locked because a password is set.
		other.Send(new ExtensionRequest("i", setUp, other.JoinedRooms[0]));
		Until(() => Text("MultiplayerLobby/Lobby/gridItem/GDuel/details") == "L5 (1/2) Locked");
		Assert.Equal("Duel", Text("MultiplayerLobby/Lobby/gridItem/GDuel/gameName"));

		Do("click GDuel.onClick", "type MultiplayerLobby.passwordText nope", "click MultiplayerLobby.onRoomPasswordEntered");
		Until(() => Text("MultiplayerLobby/Lobby/passwordErrorText") == "Incorrect Password");
		Do("click MultiplayerLobby.onRoomPasswordCancelled");

		// A fainted lead monster makes joining a room open the quick heal first; healing restores
		// full HP.
		PlayerMain.REF.monsters[0].hp = 0;
		Do("click GDuel.onClick", "click FastHealMonsters.onHeal");
		Assert.Equal(PlayerMain.REF.monsters[0].MaxHP, PlayerMain.REF.monsters[0].hp);
		// Its player gone back to the lobby, the room and its row are gone.
		other.Send(new JoinRoomRequest("Lobby", "", other.JoinedRooms[0].Id));
		Until(() => Text("MultiplayerLobby/Lobby/gridItem/GDuel/gameName") == null);

		// A two-letter name is refused on the spot; a three-letter minimum is what the error label
		// states.
		Do("click MultiplayerLobby.onNewGame", "type NewMultiplayerBattleController.battleName ab", "click NewMultiplayerBattleController.onClickToCreate");
		Assert.Equal("Games must have at least 3 characters", Text("MultiplayerLobby/Lobby/NewBattle/errorLabel"));
		Do("type NewMultiplayerBattleController.battleName Arena", "click NewMultiplayerBattleController.onClickToCreate");
		Until(() => Text("MultiplayerLobby/Lobby/Pregame/player2Ready") == "Waiting for Player");
		Assert.Equal("Ash Click to Start", Text("MultiplayerLobby/Lobby/Pregame/player1Ready"));
	}

	[Fact]
	public void BothReadyThePlayersTradeTeamsAndMovesAndSeeTheSameTurn()
	{
		// A resting monster with 0 HP also belongs to the team; the score check at the end shows
		// it adds nothing.
		MonsterDataMain resting = Mine("Driplet", 10);
		resting.hp = 0;
		resting.restingStatus = ERestingStatus.BattleRest;
		OpenLobby();
		// The ranked flag is typed in as text, like the name, before the game is created.
		Do("click MultiplayerLobby.onNewGame", "type NewMultiplayerBattleController.battleName Arena", "type NewMultiplayerBattleController.rankedMatch true",
			"click NewMultiplayerBattleController.onClickToCreate");
		Until(() => SmartfoxHandler.REF.battleRoom != null);
		OtherJoins();
		// The created room appears in the second client's room list under the B prefix.
		Room arena = other.RoomList.First(r => r.Name == "BArena");
		other.Send(new JoinRoomRequest(arena.Id, "", other.JoinedRooms[0].Id));
		OtherPump();
		// The room variable Accept plus the user id carries that player's ready state; false shows
		// the player as Waiting.
		other.Send(new SetRoomVariablesRequest(new System.Collections.Generic.List<RoomVariable> { new SFSRoomVariable("Accept" + other.MySelf.Id, false) }, other.JoinedRooms[0]));
		Until(() => Text("MultiplayerLobby/Lobby/Pregame/player2Ready") == other.MySelf.Name + " Waiting");
		other.Send(new PublicMessageRequest("good luck"));
		Until(() => GameObject.Find("Pregame").GetComponent<MultiplayerPregame>().textList.lines.Contains(other.MySelf.Name + ": good luck"));

		Do("click MultiplayerPregame.ToggleAccept");
		Until(() => Text("MultiplayerLobby/Lobby/Pregame/player1Ready") == "Ash Ready");
		SFSObject[] received = new SFSObject[2];
		// The listener only runs inside OtherPump, so received stays empty until the second client
		// is pumped after each reply.
		other.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
		{
			string cmd = (string)e.Params["cmd"];
			// bat_randoms carries the battle's shared random numbers; mq carries a move queue
			// relayed to this client.
			if (cmd == "bat_randoms") received[0] = (SFSObject)e.Params["params"];
			if (cmd == "mq") received[1] = (SFSObject)e.Params["params"];
		});
		SFSRoomVariable accept = new SFSRoomVariable("Accept" + other.MySelf.Id, true);
		other.Send(new SetRoomVariablesRequest(new System.Collections.Generic.List<RoomVariable> { accept }, other.JoinedRooms[0]));
		Until(() => Application.loadedLevelName == "BattleSceneMultiplayer");

		MonsterDataMain theirs = new MonsterDataMain();
		theirs.initMonster(MonsterLibrary.REF.getMonster("Scruffle").ID, 12, false);
		SFSObject team = new SFSObject();
		team.PutInt("id", other.MySelf.Id);
		team.PutUtfString("name", "Misty");
		SFSArray monsters = new SFSArray();
		monsters.AddSFSObject(theirs.toSFSObject());
		team.PutSFSArray("monsters", monsters);
		// The second player's team goes to the room through extension command a_team, as a single
		// level-12 Scruffle in the same form the game uses.
		other.Send(new ExtensionRequest("a_team", team, other.JoinedRooms[0]));
		Until(() => Text("MainCamera/topLabel") == "Emberpup: Choose a Move");
		OtherPump();
		// Both sides must hold the same random values, checked at index 5 of the r array.
		Assert.Equal(((SFSArray)received[0].GetSFSArray("r")).GetFloat(5), Battles.BattleRandomizer.myRandoms[5]);

		Do("click BattleControllerMain.onItems");
		// The items button opens no inventory in an online battle.
		Assert.Null(GameObject.Find("InventoryDisplay"));
		Do("click Move1.OnClick", "click EasyTarget.onMiddleClicked");
		Assert.Equal("Waiting for Opponent", Text("MainCamera/topLabel"));
		SFSObject move = new SFSObject();
		move.PutInt("thisPosition", (int)Battles.EMonsterPos.Front);
		move.PutInt("thisMove", MovesLib.REF.getMove("Tackle").id);
		move.PutFloat("thisSpeed", 0.5f);
		move.PutInt("thisTarget", (int)Battles.EMonsterPos.Front);
		// The opponent's Tackle comes from its front slot and targets the front slot of the right
		// team.
		move.PutInt("targetTeam", (int)Battles.ETeamPosition.RightTeam);
		SFSArray queue = new SFSArray();
		queue.AddSFSObject(move);
		SFSObject mq = new SFSObject();
		mq.PutInt("id", other.MySelf.Id);
		mq.PutSFSArray("arr", queue);
		other.Send(new ExtensionRequest("mq", mq, other.JoinedRooms[0]));
		Until(() => Text("MainCamera/commentaryEngine/commentary") != null && Text("MainCamera/commentaryEngine/commentary").Contains("Scruffle used Tackle"));
		// This side's Ember is reported before the opponent's Tackle in the same commentary.
		Assert.StartsWith("Emberpup used Ember", Text("MainCamera/commentaryEngine/commentary"));
		OtherPump();
		// The move queue relayed back to the second player holds two entries.
		Assert.Equal(2, ((SFSArray)received[1].GetSFSArray("arr")).Size());

		// Played to the end, the win counts as an online one, and the room after the battle hears
		// each chat line once.
		Battles.BattleInit.REF.teams.ToArray().SelectMany(t => t.monsters.ToArray()).First(m => m != null && m.name == "Scruffle").hp = 1;
		// At most 10 turns; each round waits for a new move prompt or the post-battle screen,
		// plays Move1 and resends the same opponent queue.
		for (int turn = 0; turn < 10 && GameObject.Find("PostBattleScreenPrefab") == null; turn++)
		{
			Until(() => Text("MainCamera/topLabel") == "Emberpup: Choose a Move" || GameObject.Find("PostBattleScreenPrefab") != null);
			if (GameObject.Find("PostBattleScreenPrefab") != null)
				break;
			Do("click Move1.OnClick", "click EasyTarget.onMiddleClicked");
			other.Send(new ExtensionRequest("mq", mq, other.JoinedRooms[0]));
			Until(() => Text("MainCamera/topLabel") != "Waiting for Opponent");
		}
		Until(() => GameObject.Find("PostBattleScreenPrefab") != null);
		// The win is counted in the dialogue variable for online wins.
		Assert.Equal(1, DialogueLua.GetVariable("MultiplayerBattlesWon").AsInt);
		// A ranked win scores the XP of the whole team, a resting monster's none.
		Assert.Equal(MonsterLibrary.REF.getMonster("Scruffle").baseExperienceYield * 12 / 7f, (float)utils.SaveGameUtils.REF.mpScore, 3);
		other.Send(new PublicMessageRequest("gg"));
		Until(() => GameObject.Find("Pregame").GetComponent<MultiplayerPregame>().textList.lines.Contains(other.MySelf.Name + ": gg"));
		Do("wait 0.2");
		// Waits 0.2 s more so that a second copy of the same line would have time to appear before
		// only one is accepted.
		Assert.Single(GameObject.Find("Pregame").GetComponent<MultiplayerPregame>().textList.lines.Where(l => l == other.MySelf.Name + ": gg"));
	}

	[Fact]
	public void ClosingTheArenaDisconnectsAndALostConnectionTellsThePlayer()
	{
		OpenLobby();
		// Closing the arena disconnects at once, with no wait for the server.
		Do("click WorldExplorer.onArenaClose");
		Assert.False(SmartfoxHandler.REF.isConnected);
		OpenLobby();
		// Opening the arena a second time must not leave two lobby objects.
		Assert.Single(GameObject.FindGameObjectsWithTag("MultiplayerLobby"));
		// Killing the server from inside the test has to reach the game as a lost connection,
		// shown in an alert.
		server.Kill();
		Until(() => Text("AlertWindow/title") == "Connection Lost");
		Assert.False(SmartfoxHandler.REF.isConnected);
	}
}
