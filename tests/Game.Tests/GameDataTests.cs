/*
 * Tests the game's data libraries and monster records once InitGame has filled them. The areas
 * covered are a monster built from a breed, XP and levelling, evolution, the compressed save
 * string, the SFSObject network form, move-tree unlock rules, passive-effect lookups, move
 * animations and the shared battle random table. Each test resets the engine, adds InitGame and
 * steps once before it reads any library reference.
 */
using System.Collections.Generic;
using System.Linq;
using Battles;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// The game's data as the start fills it: elements, moves, passive effects, monsters.
public class GameDataTests
{
	/// <summary>
	/// A zero-length step lets the newly added InitGame run its start-up before the test body reads
	/// MonsterLibrary, MovesLib and the other libraries.
	/// </summary>
	public GameDataTests()
	{
		Engine.Reset();
		new GameObject("InitGame").AddComponent<InitGame>();
		Engine.Step(0f);
	}

	/// <summary>
	/// The breed is passed by ID, and the last argument is false, so the monster's move points are
	/// left unspent.
	/// </summary>
	static MonsterDataMain NewMonster(int aBreed, byte aLevel)
	{
		MonsterDataMain monster = new MonsterDataMain();
		monster.initMonster(aBreed, aLevel, false);
		return monster;
	}

	[Fact]
	public void AMonsterMadeFromABreedHasTheBreedsStatsAtItsLevel()
	{
		MonsterDataMain monster = NewMonster(1, 12);
		MonsterLibraryRecord breed = MonsterLibrary.REF.getMonster(1);

		Assert.Equal(12, monster.level);
		Assert.Equal(breed.HpAtLevel(12), monster.MaxHP);
		Assert.Equal(monster.MaxHP, monster.hp);
		// Melee attack and range defense are compared with the breed's per-level values rounded to
		// whole numbers, while HP is compared exactly and starts full.
		Assert.Equal((float)System.Math.Round(breed.MeleeAttackAtLevel(12)), monster.meleeAttack);
		Assert.Equal((float)System.Math.Round(breed.RangeDefenseAtLevel(12)), monster.rangeDefense);
		Assert.True(breed.MeleeAttackAtLevel(50) > breed.MeleeAttackAtLevel(12));
		Assert.Equal(2, monster.moveTrees.size);
		Assert.Equal("Ember", monster.selectedMoves[0].moveData.Name);
		// The passive effect is picked from a set, so any of the three fire effects passes.
		Assert.Contains(monster.passiveEffect.name, new[] { "Kindling", "Blaze", "Fire Wall" });
	}

	[Fact]
	public void GainingXpLevelsTheMonsterUpAndItEvolvesIntoItsNextBreed()
	{
		MonsterDataMain monster = NewMonster(1, 15);
		float meleeAttack = monster.meleeAttack;
		List<byte> levelChanges = new List<byte>();
		monster.LevelChanged += m => levelChanges.Add(m.level);

		// Being one XP short of the next level raises no LevelChanged event; the last point raises
		// exactly one, carrying level 16.
		monster.addXP(monster.XpToNext() - 1);
		Assert.Empty(levelChanges);
		monster.addXP(1);
		Assert.Equal(new byte[] { 16 }, levelChanges);
		// A single level up adds exactly the breed's meleeAttackPerLevel to melee attack.
		Assert.Equal(meleeAttack + MonsterLibrary.REF.getMonster(1).meleeAttackPerLevel, monster.meleeAttack);
		// Crossing three levels at once gains three levels' worth.
		monster.addXP(monster.XpToNext() + 1);
		monster.addXP(monster.XpToNext() + 1);
		Assert.Equal(18, monster.level);
		// A second level-15 monster is given, in one call, all the XP the first gained since level
		// 15. It must reach the same melee attack as the one levelled step by step.
		MonsterDataMain leaper = NewMonster(1, 15);
		leaper.addXP(monster.Xp - leaper.Xp);
		Assert.Equal(monster.meleeAttack, leaper.meleeAttack);

		// One evolve changes the breed to Blazehound and sets evolutionLevel to 2. Two more calls
		// reach Infernox, which the unrenamed monster's name then reads.
		monster.evolve();
		Assert.Equal("Blazehound", monster.monsterBreedRef.Name);
		Assert.Equal(2, monster.evolutionLevel);
		monster.evolve();
		monster.evolve();
		Assert.Equal("Infernox", monster.name);
	}

	[Fact]
	public void LevelsFollowTheXpThresholdsAndXpStopsAtLevelOneHundred()
	{
		// Breed 7's xpDevModel.Levels holds XP totals. Here thresholds[9] is the total for level
		// 10: one XP less gives level 9, and exactly that total gives level 10.
		MonsterDataMain monster = NewMonster(7, 1);
		uint[] thresholds = monster.monsterBreedRef.xpDevModel.Levels;

		Assert.Equal(0u, monster.Xp);
		Assert.Equal(1, monster.level);
		monster.addXP(thresholds[9] - 1);
		Assert.Equal(9, monster.level);
		monster.addXP(1);
		Assert.Equal(10, monster.level);
		// A huge gain overshoots, so Xp is held at FullyMaxXP, the level stops at 100 and XpToNext
		// returns 0.
		monster.addXP(1e9f);
		Assert.Equal((uint)monster.FullyMaxXP, monster.Xp);
		Assert.Equal(100, monster.level);
		Assert.Equal(0u, monster.XpToNext());
	}

	[Fact]
	public void TheSaveStringGivesBackTheSameMonsterWithItsMoveTrees()
	{
		MonsterDataMain monster = NewMonster(1, 12);
		monster.name = "Sparky";
		monster._support = 3;
		monster.addXP(40);
		monster.moveTrees[0].unlockTreeItem(102, 1, 12, 3);
		SFSObject withEVs = monster.toSFSObject();
		// The EV is put into the SFSObject and read back through initFromSFSObject, so the saved
		// string carries a changed rangeDefense that the loaded monster must match.
		withEVs.PutFloat("rangeDefenseEV", 25f);
		monster.initFromSFSObject(withEVs);
		MoveTreeCompletionDataRow flameBurst = monster.moveTrees[0].contains(MovesLib.REF.getMove("Flame Burst"));
		monster.selectedMoves[3].setMove(EMoveUnlockType.Manual, flameBurst);
		string saved = monster.ToString();

		MonsterDataMain loaded = new MonsterDataMain();
		loaded.FromString(saved);

		Assert.Equal(saved, loaded.ToString());
		Assert.Equal("Sparky", loaded.name);
		Assert.Equal(3f, loaded._support);
		Assert.Equal(monster.rangeDefense, loaded.rangeDefense);
		Assert.Equal(1, loaded.moveTrees[0].contains(MovesLib.REF.getMove("Flame Burst")).currentUnlockLevel);
		// After loading, equipped slot 2 is empty and slot 3 holds Flame Burst.
		Assert.Equal(new[] { null, flameBurst.moveData }, new[] { 2, 3 }.Select(i => loaded.selectedMoves[i].moveData));

		// An older record, without equipped moves, equips the first unlocked ones.
		loaded.FromString(utils.Base64Compressor.Base64Decode(saved).Split(';')[0]);
		// Only the first ';'-separated part of the decoded save string is loaded, and Flame Burst
		// must then be among the first three equipped slots.
		Assert.Contains(flameBurst.moveData, loaded.selectedMoves.ToArray().Take(3).Select(m => m.moveData));
	}

	[Fact]
	public void TheNetworkFormGivesBackTheSameMonster()
	{
		// Breed 4 is Driplet, as the received name confirms.
		MonsterDataMain monster = NewMonster(4, 20);
		SFSObject sent = monster.toSFSObject();
		sent.PutFloat("agilityEV", 4f);

		MonsterDataMain received = new MonsterDataMain();
		// The object goes through JSON text and back, as it would over the network.
		received.initFromSFSObject(SFSObject.FromJson(sent.ToJson()));

		// Equipped moves come back as forced moves, which are not sent on.
		SFSObject sentOn = received.toSFSObject();
		// The original moves array is put back so that the rest of the JSON can be compared whole.
		sentOn.PutSFSArray("moves", sent.GetSFSArray("moves"));
		Assert.Equal(sent.ToJson(), sentOn.ToJson());
		Assert.Equal("Driplet", received.name);
		Assert.Equal(monster.passiveEffect, received.passiveEffect);
		Assert.Equal(monster.selectedMoves[0].moveData, received.selectedMoves[0].moveData);
	}

	[Fact]
	public void TreeRowsUnlockByPrecedingMoveLevelAndEvolutionAndTheirLevelsAreSaved()
	{
		MoveTreeCompletionData tree = new MoveTreeCompletionData(MovesLib.REF.getMoveTree("FireAttack"));
		MoveTreeCompletionDataRow ember = tree.contains(MovesLib.REF.getMove("Ember"));
		MoveTreeCompletionDataRow flameBurst = tree.contains(MovesLib.REF.getMove("Flame Burst"));
		MoveTreeCompletionDataRow inferno = tree.contains(MovesLib.REF.getMove("Inferno"));

		// Flame Burst fails on its preceding move until Ember is unlocked. It then fails on level
		// with a monster level of 4 and unlocks at 5.
		Assert.Equal(EMoveTreeUnlockFailureReason.PreceedingMoveFailure, flameBurst.canUnlock(1, 50, 3));
		Assert.True(tree.unlockTreeItem(ember.itemRef.ID, 1, 1, 3));
		Assert.Equal(EMoveTreeUnlockFailureReason.LevelFailure, flameBurst.canUnlock(1, 4, 3));
		Assert.True(tree.unlockTreeItem(flameBurst.itemRef.ID, 1, 5, 3));
		// Inferno's evolution check depends on the first and third arguments: (1, 15, 3) fails,
		// while (1, 15, 1) and (2, 15, 3) succeed.
		Assert.Equal(EMoveTreeUnlockFailureReason.EvolutionFailure, inferno.canUnlock(1, 15, 3));
		Assert.Equal(EMoveTreeUnlockFailureReason.Success, inferno.canUnlock(1, 15, 2 - 1));
		Assert.Equal(EMoveTreeUnlockFailureReason.Success, inferno.canUnlock(2, 15, 3));
		// Four more unlocks take Ember to level 5, so a further one reports FullyUnlockedFailure.
		// Points used are then 5 for Ember plus 1 for Flame Burst, which makes 6.
		for (int i = 0; i < 4; i++)
			tree.unlockTreeItem(ember.itemRef.ID, 1, 1, 3);
		Assert.Equal(EMoveTreeUnlockFailureReason.FullyUnlockedFailure, ember.canUnlock(1, 1, 3));
		Assert.Equal(6, tree.pointsUsed);

		// A fresh tree built from the same tree record takes back each row's unlock level from the
		// string form.
		MoveTreeCompletionData loaded = new MoveTreeCompletionData(MovesLib.REF.getMoveTree("FireAttack"));
		loaded.FromString(tree.ToString());
		Assert.Equal(5, loaded.contains(ember.moveData).currentUnlockLevel);
		Assert.Equal(1, loaded.contains(flameBurst.moveData).currentUnlockLevel);

		SelectedMoveData selected = new SelectedMoveData();
		selected.setMove(EMoveUnlockType.Manual, flameBurst);
		Assert.Equal("Flame Burst", selected.moveData.Name);
		// The string form is the unlock type as an int, a comma, then the move ID.
		Assert.Equal((int)EMoveUnlockType.Manual + "," + flameBurst.moveData.id, selected.ToString());
	}

	[Fact]
	public void PassiveEffectsAreFoundByIdByNameAndByWeightedPick()
	{
		PassiveEffectLibrary effects = PassiveEffectLibrary.REF;
		ElementalLibrary elements = ElementalLibrary.REF;

		Assert.Equal("Sturdy", effects.getPassiveEffect(11).name);
		Assert.Equal(12, effects.getPassiveEffect("Guts").id);
		HashSet<string> picked = new HashSet<string>();
		// The pick is random by weight, so it is repeated 200 times, and both allowed effects for
		// Fire and Arcane at class 1 are expected to turn up.
		for (int i = 0; i < 200; i++)
			picked.Add(effects.getPassiveEffect((int)EItemClasses.CLASS_1, elements.getElement("Fire"), elements.getElement("Arcane")).name);
		Assert.Equal(new HashSet<string> { "Kindling", "Mystic" }, picked);
		Assert.Equal("Sturdy", effects.getPassiveEffect((int)EItemClasses.CLASS_2, elements.getElement("Earth"), null).name);
		// When no effect fits the class and element, the pick returns null.
		Assert.Null(effects.getPassiveEffect((int)EItemClasses.CLASS_2, elements.getElement("Air"), null));
		// The flags 255 set eight bits, giving eight elements.
		Assert.Equal(8, elements.getElementsFromFlags(255).size);
	}

	[Fact]
	public void MoveAnimationsAreFoundByName()
	{
		MoveAnimationLibItem fireball = MovesAnimationLib.REF.getAnimation("Fireball");

		Assert.Equal("Projectile", fireball.movementType);
		Assert.Equal(0.8f, fireball.seconds);
		// Ember's attackAnimation is the very object the animation library returns, not an equal
		// copy.
		Assert.Same(fireball, MovesLib.REF.getMove("Ember").attackAnimation);
	}

	[Fact]
	public void TheSharedRandomTableRollsAndLoadsFromAnSFSArray()
	{
		float roll = BattleRandomizer.random;
		Assert.InRange(roll, 0f, 1f);

		SFSArray table = new SFSArray();
		table.AddFloat(0.1f);
		table.AddFloat(0.2f);
		table.AddFloat(0.3f);
		// After the three-value table is loaded, reads start from its second entry and wrap round:
		// 0.2, 0.3, 0.1, 0.2.
		BattleRandomizer.loadFromSFSArray(table);

		Assert.Equal(new[] { 0.2f, 0.3f, 0.1f, 0.2f }, new[] { BattleRandomizer.random, BattleRandomizer.random, BattleRandomizer.random, BattleRandomizer.random });
	}
}
