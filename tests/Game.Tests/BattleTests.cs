/*
 * Drives battles through the host's commands ("scene", "click Object.method", "wait seconds") and
 * checks the labels, the commentary and the game state that result. The constructor calls Start,
 * gives the player a future doorway and a name, and then sends Console output into a StringWriter,
 * so Commentary can pick out the lines prefixed "Commentary: ". Dispose puts the console back.
 * Rolls fixes every battle roll so that outcomes repeat from run to run, and Wild sets up a wild
 * battle. Some tests skip the scene: they put one BattleMonster on a bare GameObject through
 * OnField and call battle methods on it directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Battles;
using Items;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using static HostSession;

// Battles, set up as the game sets them up and fought through the host's commands in BattleSceneA.
public class BattleTests : IDisposable
{
	/// <summary>
	/// Console.SetOut changes the writer for the whole process, so the original writer is kept here
	/// for Dispose. Without it, later tests would keep writing into this instance's log.
	/// </summary>
	TextWriter console = Console.Out;
	StringWriter log = new StringWriter();

	public BattleTests()
	{
		Start();
		new PlayerMain().futureDoorway = new Doorway("Kalomi");
		DialogueLua.SetActorField("Player", "Name", "Ash");
		// This is the last step, so output printed during Start and the setup above never reaches
		// the log.
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	// The commentary lines so far.
	string[] Commentary()
	{
		// Substring(12) drops the 12-character "Commentary: " prefix, and TrimEnd removes a '\r'
		// left by splitting on '\n'. For example, "Commentary: Emberpup used Ember\r" becomes
		// "Emberpup used Ember".
		return log.ToString().Split('\n').Where(l => l.StartsWith("Commentary: ")).Select(l => l.Substring(12).TrimEnd()).ToArray();
	}

	static void Wild(string aBreed, int aLevel)
	{
		// The new BattleInit is not kept here; the tests read the battle back through
		// BattleInit.REF.
		new BattleInit(new SpawnAreaMonster(MonsterLibrary.REF.getMonster(aBreed), aLevel), "Grassland");
	}

	// Every roll the same: at 0.4 every hit lands and no status effect, decisive blow or companion comes.
	static void Rolls(float aRoll)
	{
		// All 100 entries hold the same value, so the result does not depend on which roll a given
		// step uses.
		BattleRandomizer.myRandoms = Enumerable.Repeat(aRoll, 100).ToArray();
	}

	static bool Over()
	{
		// The battle counts as over once an object named PostBattleScreenPrefab can be found.
		return GameObject.Find("PostBattleScreenPrefab") != null;
	}

	// Each awake monster of the player uses its first move on the front target, turn after turn.
	static void FightUntilOver()
	{
		// The 20-turn cap makes a battle that never ends fail the assert below instead of looping
		// forever.
		for (int turn = 0; turn < 20 && !Over(); turn++)
		{
			// Each "Choose a Move" prompt, one per monster asked in turn, is answered with the
			// first move on the middle target. The loop stops when the label is missing or shows
			// any other prompt.
			while (Text("MainCamera/topLabel") != null && Text("MainCamera/topLabel").EndsWith("Choose a Move"))
				Do("click Move1.OnClick", "click EasyTarget.onMiddleClicked");
			// The wait lets the queued moves play out before the next turn's check.
			Do("wait 2");
		}
		Assert.True(Over());
	}

	[Fact]
	public void ABattleStartsFromAnNpcRowOrAWildSpawnBehindTheMapChangeScreen()
	{
		Mine("Pebblit", 10, true);
		Online();
		Do("scene WorldViewer", "wait 1");
		Assert.Equal(500, DialogueLua.GetVariable("RangerBattle1").AsInt);
		Do("click NPCManager.startNPCBattle RangerBattle1", "wait 0.2");
		Assert.Equal("BattleSceneA", Application.loadedLevelName);
		Assert.Equal("Ranger Rosa", BattleInit.REF.teams[1].name);
		Assert.Equal(80, BattleInit.REF.money);
		Assert.Equal("Pebblit: Choose a Move", Text("MainCamera/topLabel"));

		// The second battle in this test comes from a wild spawn on the same map. The player's
		// first monster leads team 0 as the very same object, not as a copy.
		Do("scene WorldViewer", "wait 1", "click SpawnArea.startWildBattle", "wait 0.2");
		Assert.Equal("BattleSceneA", Application.loadedLevelName);
		Assert.True(BattleInit.REF.isWild);
		Assert.Equal(EOwnershipStatus.Wild, BattleInit.REF.teams[1].monsters[0].ownershipStatus);
		Assert.Same(PlayerMain.REF.monsters[0], BattleInit.REF.teams[0].monsters[0]);

		// With a roll of 0.6 instead of 0.4, companions join. The pack is the named breed, then
		// Scruffle one level below the leader and Pebblit two levels above it.
		Rolls(0.6f);
		Wild("Emberpup", 10);
		BetterList<MonsterDataMain> pack = BattleInit.REF.teams[1].monsters;
		Assert.Equal(new[] { "Emberpup", "Scruffle", "Pebblit" }, pack.ToArray().Select(m => m.name));
		Assert.Equal(new[] { pack[0].level - 1, pack[0].level + 2 }, new int[] { pack[1].level, pack[2].level });
	}

	[Fact]
	public void ATurnShowsMovesAndTargetsThenRunsTheQueueFastestFirstWithCommentary()
	{
		MonsterDataMain pup = Mine("Emberpup", 20, true);
		MonsterDataMain drip = Mine("Driplet", 20, true);
		// With no energy, Driplet's first move shows as Struggle.
		drip.energy = 0;
		Rolls(0.4f);
		Wild("Scruffle", 12);
		Do("scene BattleSceneA", "wait 0.1");
		Assert.Equal("Emberpup: Choose a Move", Text("MainCamera/topLabel"));
		Assert.Equal("EMBER", Text("MainCamera/movesBar/Move1/title"));
		Do("click Move1.OnClick");
		Assert.Equal("Emberpup: Choose a Target", Text("MainCamera/topLabel"));
		UIButton[] slots = BattleControllerMain.REF.targetPicker.buttons;
		// Only the first of the three target slots is shown, because at 0.4 the wild side has no
		// companions.
		Assert.Equal(new[] { true, false, false }, slots.Select(b => b.gameObject.activeSelf));
		Assert.True(slots[0].enabled);
		Do("click EasyTarget.onTopClicked", "click EasyTarget.onMiddleClicked");
		Assert.Equal("Driplet: Choose a Move", Text("MainCamera/topLabel"));
		Assert.Equal("Struggle", Text("MainCamera/movesBar/Move1/title"));
		// Items is clicked while the queue is still running, and the next assert expects no
		// inventory to open then.
		Do("click Move1.OnClick", "click EasyTarget.onMiddleClicked", "wait 0.5", "click BattleControllerMain.onItems");
		Assert.Null(GameObject.Find("InventoryDisplay"));
		Do("wait 3");

		string[] lines = Commentary();
		string[] used = lines.Where(l => l.Contains(" used ")).ToArray();
		MonsterDataMain wild = BattleInit.REF.teams[1].monsters[0];
		// Substring(14) keeps what follows "Scruffle used " (8 + 6 characters), which is the name
		// of the wild monster's move.
		string wildMove = used.First(l => l.StartsWith("Scruffle")).Substring(14);
		// The player's monsters are ranked by speed and the wild one by speed times its move's
		// speed multiplier. The first three "used" lines must follow that ranking from fastest to
		// slowest.
		var bySpeed = new[] { ("Emberpup used Ember", pup.speed), ("Driplet used Struggle", drip.speed),
			("Scruffle used " + wildMove, wild.speed * MovesLib.REF.getMove(wildMove).moveSpeedMultiplier) };
		Assert.Equal(bySpeed.OrderByDescending(m => m.Item2).Select(m => m.Item1), used.Take(3));
		Assert.Contains("[Kindling] Emberpup's Ember was Powered Up", lines);
		// Energy below the maximum shows that Ember cost Emberpup energy.
		Assert.True(pup.energy < pup.MaxEnergy);
		Assert.Equal("Emberpup: Choose a Move", Text("MainCamera/topLabel"));
	}

	[Fact]
	public void InBattleItemsHealBaitCatchesAndTheStoreOpens()
	{
		MonsterDataMain pup = Mine("Emberpup", 20, true);
		pup.hp = 5;
		PlayerMain.REF.addToInventory("Potion");
		PlayerMain.REF.addToInventory("Berry Bait");
		Rolls(0.4f);
		Wild("Scruffle", 3);
		Do("scene BattleSceneA", "wait 0.1", "click BattleControllerMain.onWorldStore");
		Assert.NotNull(Text("WorldStore/Row1/itemName"));
		Do("click WorldStoreMain.onClose", "click BattleControllerMain.onItems");
		// This keeps the first display's component. After exitBtn closes it and Items opens a
		// display again, the engine's == reports a destroyed object as equal to null, so the
		// assert below checks that the first display was destroyed rather than reused.
		InventoryDisplay closed = GameObject.Find("InventoryDisplay").GetComponent<InventoryDisplay>();
		Do("click exitBtn.OnClick", "click BattleControllerMain.onItems");
		Assert.True(closed == null);
		Assert.Equal("Battle Items", Text("InventoryDisplay/categoryDisplay"));
		Do("click Slot1.onItemClicked", "click FullDisplay.onUseItem", "wait 2");
		Assert.Contains("Emberpup used Potion", Commentary());
		// The monster starts at 5 HP, so more than 20 shows the Potion healed it.
		Assert.True(pup.hp > 20);

		Do("click BattleControllerMain.onBait", "click Slot1.onItemClicked", "click FullDisplay.onUseItem", "wait 3");
		// The bait throw must be the last commentary line.
		Assert.Equal("Threw a Berry Bait at Scruffle", Commentary()[Commentary().Length - 1]);
		Assert.Equal("Scruffle has been Caught!", Text("MainCamera/PostBattleScreenPrefab/victoryAnim/Banner"));
		// The catch adds a second monster, opens the manage screen on it and uses up both items.
		Assert.Equal(2, PlayerMain.REF.monsterCount);
		Assert.Equal("Scruffle", Text("ManageMonsterRightInit/monsterName"));
		Assert.Equal(0, PlayerMain.REF.allItems.size);
	}

	[Fact]
	public void AWinPaysXpItemsAndMoneyThenEvolvesAndALossSendsThePlayerToTheMapStart()
	{
		MonsterDataMain pup = Mine("Emberpup", 16, true);
		NPCBattlesLibrary.initNPCBattleVariables(null);
		NPCBattlesLibrary.getNPCBattleData("RangerBattle1");
		Rolls(0.4f);
		Do("scene BattleSceneA", "wait 0.1");
		// Xp is read after the scene loads, just before the fight.
		uint xp = pup.Xp;
		FightUntilOver();
		// The extra wait lets the post-battle rewards and the evolution play out.
		Do("wait 6");
		Assert.True(pup.Xp > xp);
		Assert.Equal(80, PlayerMain.REF.softCurrency);
		Assert.Equal("Ether", PlayerMain.REF.allItems[0].item.Name());
		Assert.Equal(1, DialogueLua.GetVariable("RangerBattle1").AsInt);
		Assert.Equal(1, DialogueLua.GetVariable("NPCBattlesWon").AsInt);
		Assert.Equal("Blazehound", pup.monsterBreedRef.Name);
		Do("click ManageMonsterRightInit.onCloseClicked", "wait 1", "click exitBattle.OnClick");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);
		Assert.Null(BattleInit.REF);

		// (9, 9) is set so that the later check can tell it was reset to the map's default start.
		PlayerMain.REF.futureDoorway.targetXY = new Vector2(9, 9);
		// One HP against a level-30 Scruffle is meant to lose the battle.
		pup.hp = 1;
		Wild("Scruffle", 30);
		Do("scene BattleSceneA", "wait 0.1");
		FightUntilOver();
		Assert.Equal(ERestingStatus.BattleRest, pup.restingStatus);
		Assert.Equal(Map.getMap("Kalomi").defaultStart.x, PlayerMain.REF.futureDoorway.targetXY.x);
		Do("click exitBattle.OnClick");
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);

		// The save holds what the battles gave; a loaded monster has its passive effect.
		Do("scene MenuScene", "click MenuMain.onPlayGameClicked", "click Slot0.onSaveGameButtonClick", "wait 1");
		MonsterDataMain loaded = PlayerMain.REF.monsters[0];
		Assert.Equal(pup.Xp, loaded.Xp);
		Assert.Equal("Blazehound", loaded.monsterBreedRef.Name);
		Assert.NotNull(loaded.passiveEffect);
		Assert.Equal("Ether", PlayerMain.REF.allItems[0].item.Name());
		Assert.Equal(1, DialogueLua.GetVariable("RangerBattle1").AsInt);
	}

	[Fact]
	public void TheBattlesConversationAwardsItemsAndChoosesMoves()
	{
		Mine("Emberpup", 20, true);
		NPCBattlesLibrary.getNPCBattleData("RivalBattle1");
		DialogueLua.SetVariable("itemToAward", "Potion");
		DialogueLua.SetVariable("AutoSelectMove", 0);
		Do("scene BattleSceneA", "wait 0.1");
		Assert.Equal("Potion", PlayerMain.REF.allItems[0].item.Name());
		// With AutoSelectMove at 0, the battle opens on the target prompt, so no move is picked by
		// hand.
		Assert.Equal("Emberpup: Choose a Target", Text("MainCamera/topLabel"));

		DialogueLua.SetVariable("AutoSelectMove", 6);
		Do("click EasyTarget.onMiddleClicked", "wait 2");
		Assert.True(BattleControllerMain.REF.baitButton.activeSelf);
		Do("click BattleControllerMain.onBait");
		Assert.Equal(EItemUsageType.CouldUse, InventoryDisplay.targetMonster.useBaitOnMonster(ItemLibrary.REF.getItemFromName("Honey Bait"), false));
	}

	// A battle monster of the player's first monster, alone on the field.
	static BattleMonster OnField(MonsterDataMain aMonster)
	{
		// Each call adds another Commentary object and another Monster object; those from earlier
		// calls stay in the scene.
		new GameObject("Commentary").AddComponent<CommentaryManager>().commentary = new GameObject("Line").AddComponent<UILabel>();
		GameObject go = new GameObject("Monster");
		go.AddComponent<Animator>();
		BattleMonster monster = go.AddComponent<BattleMonster>();
		// The engine steps with zero time before initMonster, so the new components go through a
		// step first.
		Engine.Step(0);
		monster.initMonster(aMonster, EMonsterPos.Front);
		return monster;
	}

	[Fact]
	public void AMoveWalksItsPhasesInOrderOncePerHit()
	{
		// At a roll of 0, Quick Strike hits twice, as the maxTimesToHit assert shows.
		Rolls(0f);
		BattleMonster striker = OnField(Mine("Emberpup", 10, true));
		MoveQueueItem item = new MoveQueueItem(10, null, ETeamPosition.RightTeam, EMonsterPos.Front, striker, EMonsterPos.Front);
		item.moveData = MovesLib.REF.getMove("Quick Strike");
		item.setTimesToHit();
		List<EMoveQueueItemStatus> phases = new List<EMoveQueueItemStatus>();
		// The status is recorded on every change event, so a phase entered twice is listed twice.
		item.onMoveQueueItemChange += () => phases.Add(item.status);
		// The 40-step cap stops a queue item that never reaches Finish.
		for (int i = 0; i < 40 && item.status != EMoveQueueItemStatus.Finish; i++)
			item.advanceMoveQueueFromState(item.status);

		EMoveQueueItemStatus[] hit = { EMoveQueueItemStatus.ChangeToOtherMove, EMoveQueueItemStatus.AttackAnimation, EMoveQueueItemStatus.HPHits,
			EMoveQueueItemStatus.HPHitsPassiveEffects, EMoveQueueItemStatus.StatusEffects, EMoveQueueItemStatus.HPBoosts,
			EMoveQueueItemStatus.StatusBoosts, EMoveQueueItemStatus.StatEffectors, EMoveQueueItemStatus.MoveBackToPosition };
		Assert.Equal(2, item.maxTimesToHit);
		// The expected sequence is every hit phase, then Start to begin the second hit, then every
		// hit phase again, then the three closing phases.
		Assert.Equal(hit.Concat(new[] { EMoveQueueItemStatus.Start }).Concat(hit)
			.Concat(new[] { EMoveQueueItemStatus.InflictMyEffects, EMoveQueueItemStatus.EndMoveQueuePassiveEffects, EMoveQueueItemStatus.Finish }), phases);
	}

	// A monster of the player's with the passive effect named.
	class WithEffect : MonsterDataMain
	{
		public WithEffect(string aEffect)
		{
			initMonster(MonsterLibrary.REF.getMonster("Emberpup").ID, 10, false);
			// The breed's own passive effects are cleared, so the named effect is the only one.
			_effects.Clear();
			_effects.Add(PassiveEffectLibrary.REF.getPassiveEffect(aEffect));
		}
	}

	[Fact]
	public void OnlyAPassiveEffectForAttacksAndThePowerSettingRaiseDamage()
	{
		Rolls(0.9f);
		MoveLibItem ember = MovesLib.REF.getMove("Ember");
		bool decisive;
		// The monster is both attacker and target, and each call puts a new monster on the field.
		Func<MonsterDataMain, int> damage = pup => { BattleMonster monster = OnField(pup); return monster.damageTo(ember, monster, out decisive); };
		MonsterDataMain none = new WithEffect("Kindling");
		none.removePassiveEffects();
		int plain = damage(none);
		// Blaze leaves Ember's damage unchanged, while Kindling raises it.
		Assert.Equal(plain, damage(new WithEffect("Blaze")));
		Assert.True(damage(new WithEffect("Kindling")) > plain);
		MovesLib.REF.powerMultiplier = 2f;
		int doubled = damage(none);
		// The static multiplier is reset before the assert, so a failure does not leave 2 in place
		// for other tests.
		MovesLib.REF.powerMultiplier = 1f;
		// Doubling may lose one point to rounding; for example, if plain is 13, doubled may be 25
		// or 26.
		Assert.InRange(doubled, 2 * plain - 1, 2 * plain);
	}

	[Fact]
	public void AMonsterShortOfEnergyStrugglesOnceAtAnOpponentAndSleepLastsOneMove()
	{
		MonsterDataMain pup = Mine("Emberpup", 20, true);
		pup.doOverrideMoves("Quick Strike", "Warm Up", "", "");
		Rolls(0.4f);
		Wild("Scruffle", 12);
		Do("scene BattleSceneA", "wait 0.1");
		// A multi-hit move and a boost on its own side, each chosen and then short of energy.
		foreach (string move in new[] { "Move1", "Move2" })
		{
			int before = Commentary().Length;
			// Full energy when the move is picked lets it be chosen. Zero energy before the target
			// is picked forces Struggle.
			pup.energy = pup.MaxEnergy;
			Do("click " + move + ".OnClick");
			pup.energy = 0;
			Do("click EasyTarget.onMiddleClicked", "wait 3");
			string[] lines = Commentary().Skip(before).ToArray();
			int struggle = Array.IndexOf(lines, "Emberpup used Struggle");
			// These are the lines after the Struggle, up to the next "used" line, that report
			// damage taken. Exactly one must name Scruffle, so Struggle hits once and only the
			// opponent.
			string[] hits = lines.Skip(struggle + 1).TakeWhile(l => !l.Contains(" used ")).Where(l => l.Contains(" Took ")).ToArray();
			Assert.Single(hits);
			Assert.StartsWith("Scruffle Took", hits[0]);
		}

		BattleMonster monster = OnField(Mine("Driplet", 5));
		monster.monster.lingeringEffects.addEffect(EStatusEffects.Sleep);
		// Sleep stops the first action and has worn off by the second check.
		Assert.Equal(new[] { false, true }, new[] { monster.canAct(), monster.canAct() });
	}

	[Fact]
	public void StatChangesStopAtTheirBoundsAndInvulnerabilityBlocksFalls()
	{
		BattleMonster monster = OnField(Mine("Emberpup", 10, true));
		int accuracy = monster.accuracy;
		BattleBoostItem lens = (BattleBoostItem)ItemLibrary.REF.getItemFromName("Focus Lens");
		// The first four uses each report a 0.5 delay and raise accuracy by 1.25; the last two
		// report 0, so accuracy stops after four raises.
		float[] delays = Enumerable.Range(0, 6).Select(i => monster.applyStatEffectsFromMove(lens, null)).ToArray();
		Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.5f, 0f, 0f }, delays);
		Assert.Equal((int)(1.25f * 1.25f * 1.25f * 1.25f * accuracy), monster.accuracy);

		MoveLibItem soak = MovesLib.REF.getMove("Soak");
		float speed = monster.speed;
		monster.applyStatEffectsFromMove(soak, null);
		// Soak cuts speed to 0.8 of its value.
		Assert.Equal(0.8f * speed, monster.speed, 3);
		monster.applyStatEffectsFromMove((BattleBoostItem)ItemLibrary.REF.getItemFromName("Ward Seal"), null);
		Assert.Equal((EMonsterStat)255, monster.invulnerableToChanges);
		// After Ward Seal, a second Soak leaves speed where it was.
		monster.applyStatEffectsFromMove(soak, null);
		Assert.Equal(0.8f * speed, monster.speed, 3);
	}

	[Fact]
	public void BaitCatchesMoreOftenWithStrongerBaitAndWeakerMonsters()
	{
		MonsterDataMain scruffle = new MonsterDataMain();
		scruffle.initMonster(MonsterLibrary.REF.getMonster("Scruffle").ID, 5, false);
		BattleMonster wild = OnField(scruffle);
		ItemBait berry = (ItemBait)ItemLibrary.REF.getItemFromName("Berry Bait");
		ItemBait honey = (ItemBait)ItemLibrary.REF.getItemFromName("Honey Bait");
		Rolls(0.7f);
		// At a roll of 0.7, Berry Bait fails on a healthy Scruffle, Honey Bait succeeds, and Berry
		// Bait succeeds once HP is down to 1.
		Assert.Equal(monsters.EMonsterCatchResult.BrokeFree, wild.rollCatch(berry));
		Assert.Equal(monsters.EMonsterCatchResult.Caught, wild.rollCatch(honey));
		scruffle.hp = 1;
		Assert.Equal(monsters.EMonsterCatchResult.Caught, wild.rollCatch(berry));
		// The second stage of the catch plays where the creature stands, whatever holds it.
		wild.transform.SetParent(new GameObject("Holder").transform);
		wild.transform.parent.position = new Vector3(3, 1, 0);
		// The effect's position must match the creature's world position even though it now sits
		// under a moved parent.
		Assert.Equal(wild.transform.position, wild.createCaughtAnimEffect(2).transform.position);
	}

	[Fact]
	public void DefeatingATeamEarnsItsYieldTimesLevelOverSevenScaledOnTheCard()
	{
		BattleTeam beaten = new BattleTeam(new BattleInitTeam(), ETeamPosition.RightTeam);
		MonsterDataMain scruffle = new MonsterDataMain();
		scruffle.initMonster(MonsterLibrary.REF.getMonster("Scruffle").ID, 14, false);
		beaten.monstersAsBattleMonster.Add(OnField(scruffle));
		float xp = beaten.monstersXPForDefeatingTeam(scruffle);
		// For example, at level 14 the yield is the breed's base yield times 14 / 7, that is twice
		// the base.
		Assert.Equal(MonsterLibrary.REF.getMonster("Scruffle").baseExperienceYield * 14 / 7f, xp);

		BattleMonster winner = OnField(Mine("Emberpup", 5, true));
		uint before = winner.monster.Xp;
		BattleCompleteMonster.XP_MULTIPLIER = 2f;
		BattleCompleteMonster card = new GameObject("Card").AddComponent<BattleCompleteMonster>();
		// With no scene to supply them, Fill gives the card's empty fields child objects and found
		// components.
		Inspector.Fill(card);
		card.init(winner, (int)xp, 0, 0, 0, 0, 0, 0, 0, 0);
		// 400 steps of 1/30 second run the card for about 13.3 seconds.
		for (int i = 0; i < 400; i++)
			Engine.Step(1f / 30f);
		BattleCompleteMonster.XP_MULTIPLIER = 1f;
		// The multiplier of 2 doubles the whole-number XP that was awarded.
		Assert.Equal(before + (uint)(2 * (int)xp), winner.monster.Xp);
	}
}
