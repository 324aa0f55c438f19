/*
 * Tests the player data through the in-process engine: roster order and boxes, the seen list,
 * currencies, inventory counts and change events, items used on monsters, battle-boost values, and
 * a saved game that is written, loaded back and deleted. The constructor starts the game's
 * start-up object in a fresh save folder, runs the reachability check against a local port, and
 * creates the PlayerMain that the tests change. NewMonster and Item give the monsters and the
 * library items the tests use, each test using them as its own fixtures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Items;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

// The player: roster, currencies, inventory, item use, saved games.
public class PlayerTests
{
	/// <summary>
	/// A fresh player for each test; PlayerMain.REF is the same object in the shown code.
	/// </summary>
	PlayerMain player;

	public PlayerTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		PersistentDataManager.ApplySaveData(null);
		Engine.Reset();
		new GameObject("InitGame").AddComponent<InitGame>();
		// Two zero-length steps let InitGame start and finish its set-up before the reachability
		// check is changed.
		Engine.Step(0f);
		Engine.Step(0f);
		// Points the reachability check at a local port that the tests do not serve.
		InternetReachability.instance.testAddress = "http://127.0.0.1:1/";
		InternetReachability.instance.testInternet();
		Engine.Step(0f);
		player = new PlayerMain();
	}

	static MonsterDataMain NewMonster(int aBreed, byte aLevel)
	{
		MonsterDataMain monster = new MonsterDataMain();
		monster.initMonster(aBreed, aLevel, false);
		return monster;
	}

	static ITMItem Item(string aName)
	{
		return ItemLibrary.REF.getItemFromName(aName);
	}

	[Fact]
	public void MonstersFillTheBattleSlotsThenBoxesOfEightAndCountInTheEncyclopedia()
	{
		List<MonsterDataMain> added = new List<MonsterDataMain>();
		for (int i = 0; i < 12; i++)
		{
			// Even indexes are breed 1 and odd ones breed 4, all at level 5, so only two breeds
			// are owned.
			added.Add(NewMonster(i % 2 == 0 ? 1 : 4, 5));
			player.addMonster(added[i]);
		}
		player.addMonsterToSeen(6);
		player.addMonsterToSeen(1);

		Assert.Equal(12, player.monsterCount);
		// The first three monsters fill the battle slots, the next eight fill box 0, and the
		// twelfth goes to box 1.
		Assert.Equal(new[] { added[0], added[1], added[2] }, player.battlePositions.ToArray());
		Assert.Equal(added.GetRange(3, 8), player.monstersForBox(0).ToArray());
		// A box always lists eight slots, with empty ones as null.
		Assert.Equal(new[] { added[11], null, null, null, null, null, null, null }, player.monstersForBox(1).ToArray());
		player.moveMonsterToFront(added[11]);
		// Moving the twelfth monster to the front pushes the others back, so the party becomes 11,
		// 0, 1.
		Assert.Equal(new[] { added[11], added[0], added[1] }, player.battleMonsters.ToArray());
		Assert.Equal(3, player.getCreaturesCountForBattle(true));
		Assert.Equal(ESeenMonsterStatuss.Owned, player.seenMonster(1));
		Assert.Equal(ESeenMonsterStatuss.Seen, player.seenMonster(6));
		Assert.Equal(ESeenMonsterStatuss.NotSeen, player.seenMonster(2));
		// Two owned breeds, 1 and 4; breed 6 is only seen and breed 2 neither.
		Assert.Equal(2, player.caughtMonsters);

		new MTX.MTXItem { softCurrency = 500, hardCurrency = 20 }.apply();
		// A negative amount lowers the balance: 500 - 200 = 300, while the hard currency stays at
		// 20.
		new MTX.MTXItem { softCurrency = -200 }.apply();
		Assert.Equal(300, player.softCurrency);
		Assert.Equal(20, player.hardCurrency);
	}

	[Fact]
	public void TheInventoryCountsEachItemListsByTypeAndTellsItsSlotOfChanges()
	{
		List<InventoryItem> changes = new List<InventoryItem>();
		player.onInventoryChanged += changes.Add;
		ITMItem potion = Item("Potion");
		player.addToInventory(potion);
		// Adding by name and by item reaches the same entry, so two potions make one entry with a
		// count of 2.
		player.addToInventory("Potion");
		player.addToInventory("Berry Bait");
		player.addToInventory("Focus Lens");

		GameObject slot = new GameObject("slot");
		slot.AddComponent<UIButton>();
		new GameObject("Texture").AddComponent<UITexture>().transform.parent = slot.transform;
		InventoryItemDisplay display = slot.AddComponent<InventoryItemDisplay>();
		display.itemTitle = new GameObject("title").AddComponent<UILabel>();
		display.itemCount = new GameObject("count").AddComponent<UILabel>();
		InventoryItem potions = player.allItems[0];
		display.initItem(potions);
		Assert.Equal("Potion", display.itemTitle.text);
		Assert.Equal("2", display.itemCount.text);
		// The slot's icon texture is 1 pixel wide in this engine.
		Assert.Equal(1, display.texture.mainTexture.width);

		player.removeFromInventory(potion);
		Assert.Equal("1", display.itemCount.text);
		// The change event passes the entry whose count changed.
		Assert.Same(potions, changes[changes.Count - 1]);
		// Types are flags; a combined mask returns every matching entry in inventory order.
		Assert.Equal(new[] { "Potion", "Focus Lens" }, Names(player.itemsOfType(EItemType.Vitamin | EItemType.Recovery | EItemType.BattleBoost)));
		Assert.Equal(new[] { "Berry Bait" }, Names(player.itemsOfType(EItemType.Bait)));

		player.removeFromInventory(potion);
		// The entry's count reaches 0 and it is dropped from allItems, while the old reference
		// still exists.
		Assert.Equal(0, potions.count);
		Assert.Equal(new[] { "Berry Bait", "Focus Lens" }, Names(player.allItems));
		// One event for each of the six add and remove calls: four adds and two removes.
		Assert.Equal(6, changes.Count);
	}

	static string[] Names(BetterList<InventoryItem> aItems)
	{
		List<string> names = new List<string>();
		foreach (InventoryItem entry in aItems)
			names.Add(entry.item.Name());
		return names.ToArray();
	}

	[Fact]
	public void RecoveryItemsHealOnlyWhatTheMonsterLacks()
	{
		MonsterDataMain monster = NewMonster(1, 10);
		// At full HP and with no burn, healing items fail.
		Assert.Equal(EItemUsageType.UseFailed, monster.consumeItem(Item("Potion"), true));
		Assert.Equal(EItemUsageType.UseFailed, monster.consumeItem(Item("Burn Salve"), true));

		monster.hp = 1;
		monster.energy = 0;
		// With false the call only checks whether the item could be used and leaves HP unchanged.
		Assert.Equal(EItemUsageType.CouldUse, monster.consumeItem(Item("Potion"), false));
		Assert.Equal(1, monster.hp);
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Potion"), true));
		// Potion heals up to 30, so from 1 HP the result is 31 unless the maximum is lower.
		Assert.Equal(Math.Min(31, monster.MaxHP), monster.hp);
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Super Potion"), true));
		Assert.Equal(monster.MaxHP, monster.hp);
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Ether"), true));
		// Ether restores up to 20 energy from 0, capped at the maximum.
		Assert.Equal(Math.Min(20, monster.MaxEnergy), monster.energy);

		monster.lingeringEffects.addEffect(EStatusEffects.Burn);
		monster.lingeringEffects.addEffect(EStatusEffects.Poison);
		// Burn Salve removes only burn and leaves the poison.
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Burn Salve"), true));
		Assert.False(monster.lingeringEffects.hasEffect(EStatusEffects.Burn));
		Assert.True(monster.lingeringEffects.hasEffect(EStatusEffects.Poison));
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Full Cure"), true));
		Assert.False(monster.lingeringEffects.hasEffect(EStatusEffects.Poison));
	}

	[Fact]
	public void VitaminsRaiseStatsOrXpBoostsWaitForBattleAndBaitIsForWildMonsters()
	{
		MonsterDataMain monster = NewMonster(1, 10);
		float meleeAttack = monster.meleeAttack, speed = monster.speed, accuracy = monster.accuracy;
		uint xp = monster.Xp;
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Power Vitamin"), true));
		// Power Vitamin adds 2 melee attack; Omni Vitamin then adds 1 to melee attack, speed and
		// accuracy.
		Assert.Equal(meleeAttack + 2, monster.meleeAttack);
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("Omni Vitamin"), true));
		Assert.Equal(meleeAttack + 3, monster.meleeAttack);
		Assert.Equal(speed + 1, monster.speed);
		Assert.Equal(accuracy + 1, monster.accuracy);
		Assert.Equal(EItemUsageType.Consumed, monster.consumeItem(Item("XP Candy"), true));
		Assert.Equal(xp + 100, monster.Xp);

		Assert.Equal(EItemUsageType.CouldUse, monster.consumeItem(Item("Focus Lens"), false));
		// Focus Lens passes the check with false but fails when applied outside battle.
		Assert.Equal(EItemUsageType.UseFailed, monster.consumeItem(Item("Focus Lens"), true));
		Assert.Equal(EItemUsageType.UseFailed, monster.consumeItem(Item("Berry Bait"), true));

		// Bait has no effect on a monster that is not wild, whether through consumeItem or
		// useBaitOnMonster.
		Assert.Equal(EItemUsageType.UseFailed, monster.useBaitOnMonster(Item("Berry Bait"), true));
		monster.convertToWild();
		// On a wild monster only bait counts; a potion fails.
		Assert.Equal(EItemUsageType.UseFailed, monster.useBaitOnMonster(Item("Potion"), true));
		Assert.Equal(EItemUsageType.CouldUse, monster.useBaitOnMonster(Item("Berry Bait"), false));
		Assert.Equal(EItemUsageType.Consumed, monster.useBaitOnMonster(Item("Honey Bait"), true));
	}

	[Fact]
	public void BattleBoostsGiveTheMultiplierOfTheirKind()
	{
		BattleBoostItem lens = (BattleBoostItem)Item("Focus Lens");
		BattleBoostItem feather = (BattleBoostItem)Item("Swift Feather");
		BattleBoostItem charm = (BattleBoostItem)Item("Lucky Charm");
		Assert.Equal(1.25f, lens.accuracyMultiplier);
		// Boosts leave the multipliers of other kinds at 1.
		Assert.Equal(1f, lens.agilityMultiplier);
		Assert.Equal(1.25f, feather.agilityMultiplier);
		Assert.Equal(1.25f, ((BattleBoostItem)Item("Iron Tonic")).meleeAtck);
		Assert.Equal(2f, charm.decisiveBlowsChangeMultiplier);
		Assert.Equal(1f, lens.decisiveBlowsChangeMultiplier);
		// Ward Seal's protection is stored as the raw stat value 255.
		Assert.Equal((EMonsterStat)255, ((BattleBoostItem)Item("Ward Seal")).invulnerableToStatChange);
	}

	[Fact]
	public void ASavedGameIsListedLoadedBackAndDeleted()
	{
		utils.SaveGameUtils saves = utils.SaveGameUtils.REF;
		// Every call below reads or writes slot 2.
		saves.USING_SAVE_GAME_INDEX = 2;
		DialogueLua.SetActorField("Player", "Name", "Ash");
		player.futureDoorway = new Doorway("Kalomi");
		saves.SavePlayerData();
		List<string> fresh = saves.getPlayerDataFromIndex(2);
		// A saved game is a list of 14 fields, the player's name first.
		Assert.Equal(14, fresh.Count);
		Assert.Equal("Ash", fresh[0]);
		// Field 9 is empty for a new player and reads 2 after the roster and progress are saved.
		Assert.Equal("", fresh[9]);
		Assert.False(saves.SavedGameExists(1));

		MonsterDataMain pup = NewMonster(1, 12);
		pup.name = "Sparky";
		player.addMonster(pup);
		player.addMonster(NewMonster(4, 7));
		player.addMonsterToSeen(6);
		player.addToInventory("Potion");
		player.addToInventory("Potion");
		player.addToInventory("Honey Bait");
		player.softCurrency = 750;
		DialogueLua.SetVariable("WildBattlesWon", 3);
		saves.UpdateLastMap("Kyeroh");
		player.saveAll();
		Assert.Equal("2", saves.getPlayerDataFromIndex(2)[9]);

		saves.reset();
		PersistentDataManager.ApplySaveData(null);
		// Resetting the saves and the dialogue data also clears the current player.
		Assert.Null(PlayerMain.REF);
		saves.StartCoroutine(saves.LoadGameASync(2));
		// Eight frames are enough for the load coroutine to rebuild the player and switch scenes.
		for (int i = 0; i < 8; i++)
			Engine.Step(1f / 30f);

		PlayerMain loaded = PlayerMain.REF;
		Assert.Equal("MapChangeSplashScreen", Application.loadedLevelName);
		Assert.Equal("Ash", loaded.name);
		Assert.Equal(750, loaded.softCurrency);
		Assert.Equal("Kyeroh", loaded.futureDoorway.targetMap.name);
		// The second monster keeps its breed's default name.
		Assert.Equal(new[] { "Sparky", "Driplet" }, new[] { loaded.monsters[0].name, loaded.monsters[1].name });
		Assert.Equal(12, loaded.monsters[0].level);
		Assert.Equal(ESeenMonsterStatuss.Seen, loaded.seenMonster(6));
		// Both potions come back as one entry with a count of 2.
		Assert.Equal(2, loaded.allItems[0].count);
		Assert.Same(Item("Honey Bait"), loaded.allItems[1].item);
		Assert.Equal(3, DialogueLua.GetVariable("WildBattlesWon").AsInt);

		saves.removePlayerDataFromIndex(2);
		Assert.False(saves.SavedGameExists(2));
		// Once removed, the slot no longer exists and reading it gives an empty list.
		Assert.Empty(saves.getPlayerDataFromIndex(2));
	}
}
