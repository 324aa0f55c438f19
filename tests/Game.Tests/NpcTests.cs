/*
 * Tests the world's NPC logic through the in-process engine with a fresh save folder and engine
 * state for each test. NPCSetVisible triggers turn a quest state, battle variable or dialogue
 * variable into a trigger response; AdvancedNPCDisappearer applies that response after a
 * conversation, and NPCMover walks a path, switches sprite views by heading and on arrival fades
 * out, tags in another NPC or faces a final direction. Explorer builds the minimal main camera
 * with a WorldExplorer, which collects the NPCs that get quest arrows. The ranch test checks that
 * RanchLocatorFinder chooses a start point and music by quest progress.
 */
using System;
using System.IO;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static Program;

// The world's NPCs: triggers by quest, battle and variable, walkers, and the ranch's start point.
public class NpcTests
{
	/// <summary>
	/// One frame at 30 frames per second, passed to every Engine.Step so that the walking distances
	/// depend on frame count only.
	/// </summary>
	const float FrameTime = 1f / 30f;

	public NpcTests()
	{
		// A new folder under the temp path for each test, so that saves from one test are never
		// read by another.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		PersistentDataManager.ApplySaveData(null);
		Engine.Reset();
	}

	// The world scene's explorer on the main camera, with the HUD objects it hides and shows, for a
	// player arriving at a map.
	static WorldExplorer Explorer()
	{
		// The player must exist with a future doorway before the explorer starts, as it does when
		// a map is entered.
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		new GameObject("SaveGameUtils").AddComponent<utils.SaveGameUtils>();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		WorldExplorer explorer = camera.AddComponent<WorldExplorer>();
		explorer.menuButtons = new GameObject("menuButtons");
		explorer.mapNameObject = new GameObject("mapNameObject");
		// An empty array, so the explorer has no interface buttons to hide or show.
		explorer.interfaceButtons = new GameObject[0];
		return explorer;
	}

	static void StepUntil(Func<bool> aDone)
	{
		// Steps at most 300 frames, 10 s of game time, then asserts so that a timeout fails here.
		for (int i = 0; i < 300 && !aDone(); i++)
			Engine.Step(FrameTime);
		Assert.True(aDone());
	}

	[Fact]
	public void AfterAConversationNpcsAppearDisappearOrSetOffByQuestAndVariables()
	{
		WorldExplorer explorer = Explorer();
		GameObject playerObject = new GameObject("Player");
		playerObject.tag = "Player";
		ProximitySelector player = playerObject.AddComponent<ProximitySelector>();
		GameObject manager = new GameObject("Dialogue Manager");
		manager.tag = "NPCManager";
		manager.AddComponent<NPCManager>();
		// Guard and Helper react to the same quest in opposite ways; Walker reacts to a dialogue
		// variable and starts its mover.
		AdvancedNPCDisappearer guard = Npc("Guard", new NPCSetVisible { triggerType = ENPCTriggerType.Disappear, quest = "Find the key", whenQuest = EQuestStatus.success });
		AdvancedNPCDisappearer helper = Npc("Helper", new NPCSetVisible { triggerType = ENPCTriggerType.Appear, quest = "Find the key", whenQuest = EQuestStatus.success });
		AdvancedNPCDisappearer walker = Npc("Walker", new NPCSetVisible { triggerType = ENPCTriggerType.ActivateMover, whenVariableName = "BridgeBuilt", whenVariableValue = 1 });
		walker.transform.position = new Vector3(2, 2, 0);
		NPCMover mover = walker.gameObject.AddComponent<NPCMover>();
		mover.forcedWalkPath = new[] { new Vector3(4, 2, 0) };
		// The mover starts off and is only switched on by the ActivateMover response.
		mover.enabled = false;
		ConversationTrigger chat = guard.gameObject.AddComponent<ConversationTrigger>();
		player.currentUsable = guard.gameObject;

		// One frame, then checks that with the quest not done the guard stays, the helper is
		// hidden and the walker keeps its mover off.
		Engine.Step(FrameTime);
		Assert.True(guard.gameObject.activeSelf);
		Assert.False(helper.gameObject.activeSelf);
		Assert.True(walker.gameObject.activeSelf);
		Assert.False(mover.enabled);

		// The quest is stored under the name with underscores; the second test shows the trigger
		// holds it in that form too.
		QuestLog.SetQuestState("Find_the_key", QuestState.Success);
		DialogueLua.SetVariable("BridgeBuilt", 1);
		// Ending the conversation with the guard makes every NPC check its trigger: the guard
		// vanishes and is no longer the player's usable object.
		chat.OnUse(playerObject.transform);
		Assert.False(guard.gameObject.activeSelf);
		Assert.Null(player.currentUsable);
		Assert.True(helper.gameObject.activeSelf);
		Assert.True(mover.enabled);
		// A walking NPC's collider is off so that it does not block the player.
		Assert.False(walker.GetComponent<BoxCollider2D>().enabled);

		// Unity's == reports true for a destroyed component, so this waits for the mover to remove
		// itself on arrival.
		StepUntil(() => mover == null);
		// The path ends at x 4; the range allows the last frame to stop up to half a unit short.
		Assert.InRange(walker.transform.position.x, 3.5f, 4f);
		Assert.Equal(new[] { helper.gameObject, walker.gameObject }, explorer.questArrowTargets);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Runs the trigger under each of four operands in a fixed order and returns the responses in
	/// that order, so one line can check all four.
	/// </summary>
	static ENPCTriggerType[] ByOperand(NPCSetVisible aTrigger)
	{
		EOperandType[] operands = { EOperandType.EqualTo, EOperandType.Not, EOperandType.LessThan, EOperandType.MoreThan };
		ENPCTriggerType[] responses = new ENPCTriggerType[operands.Length];
		for (int i = 0; i < operands.Length; i++)
		{
			aTrigger.variableOperand = operands[i];
			responses[i] = aTrigger.triggerResponse();
		}
		return responses;
	}

	[Fact]
	public void ATriggerGivesItsActionWhenItsQuestBattleOrVariableMatchesAndTheOppositeOtherwise()
	{
		const ENPCTriggerType appear = ENPCTriggerType.Appear, disappear = ENPCTriggerType.Disappear;
		NPCSetVisible byVariable = new NPCSetVisible { triggerType = appear, whenVariableName = "Keys", whenVariableValue = 2 };
		DialogueLua.SetVariable("Keys", 2);
		// With Keys at 2 and target 2 only EqualTo matches; every failing case gives the opposite
		// of Appear.
		Assert.Equal(new[] { appear, disappear, disappear, disappear }, ByOperand(byVariable));
		DialogueLua.SetVariable("Keys", 1);
		// With Keys at 1, below the target, Not and LessThan match; the comparison is variable
		// against target.
		Assert.Equal(new[] { disappear, appear, appear, disappear }, ByOperand(byVariable));
		DialogueLua.SetVariable("Keys", 3);
		// With Keys at 3, above the target, Not and MoreThan match.
		Assert.Equal(new[] { disappear, appear, disappear, appear }, ByOperand(byVariable));

		NPCSetVisible byQuest = new NPCSetVisible { triggerType = ENPCTriggerType.EnableComponent, quest = "Find the key", whenQuest = EQuestStatus.active };
		// The quest is not active yet, so EnableComponent turns into its opposite,
		// DisableComponent.
		Assert.Equal(ENPCTriggerType.DisableComponent, byQuest.triggerResponse());
		// The setter replaced the spaces in the quest name with underscores.
		Assert.Equal("Find_the_key", byQuest.quest);
		QuestLog.SetQuestState("Find_the_key", QuestState.Active);
		Assert.Equal(ENPCTriggerType.EnableComponent, byQuest.triggerResponse());
		// The Not operand inverts the quest check, so the now-active quest gives DisableComponent.
		byQuest.questOperandStatus = EOperandType.Not;
		Assert.Equal(ENPCTriggerType.DisableComponent, byQuest.triggerResponse());

		NPCSetVisible byBattle = new NPCSetVisible { triggerType = ENPCTriggerType.ActivateMover, battle = "RivalBattle", battleStatus = EBattleStatus.Won };
		DialogueLua.SetVariable("RivalBattle", (int)EBattleStatus.NotFought);
		// An unmet battle condition gives DoNothing, not an opposite response.
		Assert.Equal(ENPCTriggerType.DoNothing, byBattle.triggerResponse());
		DialogueLua.SetVariable("RivalBattle", 1);
		Assert.Equal(ENPCTriggerType.ActivateMover, byBattle.triggerResponse());
	}

	[Fact]
	public void AWalkerFollowsItsPathFacingItsWayThenFacesItsLastDirectionFadesOrTagsInTheNext()
	{
		WorldExplorer explorer = Explorer();
		// A 20 by 20 tile map holds every path point used below.
		explorer.tileMap = new GameObject("TileMap").AddComponent<tk2dTileMap>();
		explorer.tileMap.width = 20;
		explorer.tileMap.height = 20;
		// Path: east from (5,5) to (8,5), south to (8,0), then west to (3,0), ending by facing
		// north.
		NPCMover walker = Walker("Walker", new Vector3(5, 5, 0), new Vector3(8, 5, 0), new Vector3(8, 0, 0), new Vector3(3, 0, 0));
		walker.finalFacingDirection = EDirection.North;
		// Fader and Tagger walk two units east; one fades out at the end, the other tags in Next.
		GameObject fader = Walker("Fader", new Vector3(10, 10, 0), new Vector3(12, 10, 0)).gameObject;
		fader.GetComponent<NPCMover>().fadeOutOnLast = true;
		NPCMover tagger = Walker("Tagger", new Vector3(14, 10, 0), new Vector3(16, 10, 0));
		GameObject taggerObject = tagger.gameObject;
		AdvancedNPCDisappearer next = Npc("Next");
		next.awaitingTagIn = true;
		next.gameObject.SetActive(false);
		tagger.tagInOtherNPC = next.gameObject;
		// FadingTagger both fades out and tags in Second, which is the only object whose debug
		// message is logged.
		NPCMover fadingTagger = Walker("FadingTagger", new Vector3(14, 12, 0), new Vector3(16, 12, 0));
		fadingTagger.fadeOutOnLast = true;
		AdvancedNPCDisappearer second = Npc("Second");
		second.gameObject.SetActive(false);
		fadingTagger.tagInOtherNPC = second.gameObject;
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so that the tag-in message can be counted; it is restored
		// before any assertion can fail.
		Console.SetOut(log);
		AdvancedNPCDisappearer.debugOnlyGameObject = "Second";

		Engine.Step(FrameTime);
		// The walker's front sprite and its shadow are put on the player's sorting layers.
		Assert.Equal("MainPlayer", walker.frontView.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.Equal("PlayerLower", walker.frontView.transform.Find("Shadow").GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.True(walker.sideView.activeSelf);
		Assert.False(walker.frontView.activeSelf);
		// Heading east shows the side view at scale 1; the side animator is the active one.
		Assert.Equal(1f, walker.sideView.transform.localScale.x);
		Assert.Same(walker.sideAnimator, walker._animator);

		StepUntil(() => walker.currentPathState == 1);
		Engine.Step(FrameTime);
		// Heading south switches to the front view and its animator.
		Assert.True(walker.frontView.activeSelf);
		Assert.False(walker.sideView.activeSelf);
		Assert.Same(walker.frontAnimator, walker._animator);

		StepUntil(() => walker.currentPathState == 2);
		Engine.Step(FrameTime);
		Console.SetOut(console);
		AdvancedNPCDisappearer.debugOnlyGameObject = "SolidBlockOff";
		// Exactly one tag-in message for Second, so the tag-in happens once.
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("Tag, I'm IT: Second"));
		Assert.True(walker.sideView.activeSelf);
		// Heading west reuses the side view mirrored by a scale of -1.
		Assert.Equal(-1f, walker.sideView.transform.localScale.x);
		// Both short walkers are destroyed by now: the fader after fading, the tagger after
		// tagging in Next.
		Assert.True(fader == null);
		Assert.True(taggerObject == null);
		Assert.True(next.gameObject.activeSelf);
		// Next is active again and no longer waiting to be tagged in.
		Assert.False(next.awaitingTagIn);

		GameObject walkerObject = walker.gameObject;
		StepUntil(() => walker == null);
		// The last point is (3,0); the range allows up to half a unit short.
		Assert.InRange(walkerObject.transform.position.x, 3f, 3.5f);
		Assert.InRange(walkerObject.transform.position.y, 0f, 0.5f);
		Assert.True(walkerObject.transform.Find("Back").gameObject.activeSelf);
		Assert.False(walkerObject.transform.Find("Side").gameObject.activeSelf);
		// On arrival the walker faces north, showing its back view, and its collider is on again.
		Assert.True(walkerObject.GetComponent<BoxCollider2D>().enabled);
		// Quest arrows point at the arrived walker and at both tagged-in NPCs, in this order.
		Assert.Equal(new[] { walkerObject, next.gameObject, second.gameObject }, explorer.questArrowTargets);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheRanchStartPointFollowsQuestProgressAndPlaysItsMusic()
	{
		new GameObject("SaveGameUtils").AddComponent<utils.SaveGameUtils>();
		new GameObject("Jukebox").AddComponent<Jukebox>();
		RanchLocatorFinder finder = new GameObject("RanchLocatorFinder").AddComponent<RanchLocatorFinder>();
		finder.locations = new[]
		{
			new PlayerStartLocation { whenQuestComplete = "", musicToPlay = "Ranch Theme", locateHere = new Vector2(1, 1) },
			new PlayerStartLocation { whenQuestComplete = "Find the key", musicToPlay = "Village Theme", locateHere = new Vector2(5, 5), audioVolume = 0.5f },
			new PlayerStartLocation { whenQuestComplete = "Cross the bridge", musicToPlay = "", locateHere = new Vector2(9, 9) }
		};
		// A zero-length step starts the new components without advancing time.
		Engine.Step(0f);

		// With no quest done, the first entry's point and music apply and the music plays.
		Assert.Equal(new Vector2(1, 1), finder.findLocation());
		Assert.Equal("Ranch Theme", Jukebox.REF.track);
		Assert.True(Jukebox.REF.isPlaying);
		QuestLog.SetQuestState("Find_the_key", QuestState.Success);
		Assert.Equal(new Vector2(5, 5), finder.findLocation());
		Assert.Equal("Village Theme", Jukebox.REF.track);
		// The second entry also sets the volume it gives.
		Assert.Equal(0.5f, Jukebox.REF.volume);
		QuestLog.SetQuestState("Cross_the_bridge", QuestState.Success);
		Assert.Equal(new Vector2(9, 9), finder.findLocation());
		// The third entry's point applies, but it does not change the track, so the earlier music
		// keeps playing.
		Assert.Equal("Village Theme", Jukebox.REF.track);
		// A scene without the music player still finds its start point.
		finder.locations[2].musicToPlay = "Bridge Theme";
		// With the music player gone, findLocation must still return the point after the music is
		// changed.
		Jukebox.REF = null;
		Assert.Equal(new Vector2(9, 9), finder.findLocation());
	}
}
