using System;
using Battles.EffectClasses;
using Items;
using Sfs2X.Entities.Data;

/// <summary>
/// A monster in play: the record of MonsterDataBase with its equipped moves, move points, passive
/// effect and lingering status effects.
/// </summary>
public class MonsterDataMain : MonsterDataBase
{
	public const int MAX_SELECTED_MOVES = 4;

	public LingeringEffects lingeringEffects = new LingeringEffects();
	// Always MAX_SELECTED_MOVES entries once set; empty entries have no move data.
	private BetterList<SelectedMoveData> _selectedMoves = new BetterList<SelectedMoveData>();

	/// <summary>
	/// Makes a new monster of the breed at the level, at full HP and energy, with a basic move of
	/// tree A and a passive effect. With aSpendMovePoints (opponents) every move point is spent on
	/// the trees, strongest move first; otherwise the points are left to the player.
	/// </summary>
	public void initMonster(int aBreedID, byte aLevel, bool aSpendMovePoints)
	{
		monsterBreedRef = MonsterLibrary.REF.getMonster(aBreedID);
		level = aLevel;
		// Reading a stat fills all seven base stats from the breed at this level.
		float stats = meleeAttack;
		hp = MaxHP;
		energy = MaxEnergy;
		BetterList<MoveTreeCompletionData> trees = moveTrees;
		while (trees[0].assignBasicMove(evolutionLevel, level, monsterBreedRef.maxEvolutionLevel))
		{
		}
		for (int i = 0; aSpendMovePoints && i < trees.size && movePointsAvailable > 0; )
		{
			if (!trees[i].assignHighestLevelMove(evolutionLevel, level, monsterBreedRef.maxEvolutionLevel))
				i++;
		}
		selectMoves();
		addPassiveEffect();
	}

	// A weighted pick from the breed's effect classes and elements; none when nothing matches.
	private void addPassiveEffect()
	{
		PassiveEffect effect = PassiveEffectLibrary.REF != null ? PassiveEffectLibrary.REF.getPassiveEffect(monsterBreedRef.passiveEffectClasses, elementType, secondaryType) : null;
		if (effect != null)
			_effects.Add(effect);
	}

	public void removePassiveEffects()
	{
		_effects.Clear();
	}

	public PassiveEffect passiveEffect
	{
		get { return _effects.size > 0 ? _effects[0] : null; }
	}

	public BetterList<MoveTreeCompletionData> moveTrees
	{
		get
		{
			BetterList<MoveTreeCompletionData> trees = new BetterList<MoveTreeCompletionData>();
			foreach (MoveTreeCompletionData tree in new MoveTreeCompletionData[] { _moveTreeA, _moveTreeB, _moveTreeC, _moveTreeD })
			{
				if (tree != null)
					trees.Add(tree);
			}
			return trees;
		}
	}

	/// <summary>
	/// One point per level and one more; each unlock level in the trees spends one.
	/// </summary>
	public int movePointsAvailable
	{
		get
		{
			int used = 0;
			BetterList<MoveTreeCompletionData> trees = moveTrees;
			for (int i = 0; i < trees.size; i++)
			{
				used += trees[i].pointsUsed;
			}
			return Math.Max(0, level + 1 - used);
		}
	}

	public BetterList<SelectedMoveData> selectedMoves
	{
		get { return _selectedMoves; }
	}

	/// <summary>
	/// Equips the named moves (by plain name) from the trees, unlocking them whatever the level.
	/// Names found in no tree are left out.
	/// </summary>
	public void doOverrideMoves(string aMove1, string aMove2, string aMove3, string aMove4)
	{
		_selectedMoves.Clear();
		BetterList<MoveTreeCompletionData> trees = moveTrees;
		foreach (string name in new string[] { aMove1, aMove2, aMove3, aMove4 })
		{
			SelectedMoveData move = null;
			for (int i = 0; i < trees.size && move == null && name.Length > 0; i++)
			{
				move = trees[i].unlockTreeItemOverride(name);
			}
			if (move != null)
				_selectedMoves.Add(move);
		}
		fillSelectedMoves();
	}

	// The unlocked rows of the trees, in tree order.
	private BetterList<MoveTreeCompletionDataRow> unlockedMoves()
	{
		BetterList<MoveTreeCompletionDataRow> unlocked = new BetterList<MoveTreeCompletionDataRow>();
		BetterList<MoveTreeCompletionData> trees = moveTrees;
		for (int i = 0; i < trees.size; i++)
		{
			trees[i].addUnlockedToList(unlocked);
		}
		return unlocked;
	}

	// Equips the first unlocked moves of the trees, in tree order.
	private void selectMoves()
	{
		_selectedMoves.Clear();
		BetterList<MoveTreeCompletionDataRow> unlocked = unlockedMoves();
		for (int i = 0; i < unlocked.size && i < MAX_SELECTED_MOVES; i++)
		{
			SelectedMoveData move = new SelectedMoveData();
			move.setMove(EMoveUnlockType.Manual, unlocked[i]);
			_selectedMoves.Add(move);
		}
		fillSelectedMoves();
	}

	private void fillSelectedMoves()
	{
		while (_selectedMoves.size < MAX_SELECTED_MOVES)
		{
			_selectedMoves.Add(new SelectedMoveData());
		}
	}

	// The save record: MonsterDataBase's record, then each equipped move as "unlockType,moveId",
	// joined by ';' and encoded again, as the saved list of monsters is comma-separated.
	public override string ToString()
	{
		string record = base.ToString();
		for (int i = 0; i < _selectedMoves.size; i++)
		{
			record += ";" + _selectedMoves[i].ToString();
		}
		return utils.Base64Compressor.Base64Encode(record);
	}

	// A record without equipped moves (an older save) equips the first unlocked ones.
	public override void FromString(string aString)
	{
		string[] parts = utils.Base64Compressor.Base64Decode(aString).Split(';');
		base.FromString(parts.Length > 1 ? parts[0] : aString);
		if (parts.Length == 1)
		{
			selectMoves();
		}
		else
		{
			BetterList<MoveTreeCompletionDataRow> unlocked = unlockedMoves();
			_selectedMoves.Clear();
			for (int i = 1; i < parts.Length && i <= MAX_SELECTED_MOVES; i++)
			{
				string[] saved = parts[i].Split(',');
				SelectedMoveData move = new SelectedMoveData();
				for (int j = 0; j < unlocked.size; j++)
				{
					if (unlocked[j].moveData != null && unlocked[j].moveData.id.ToString() == saved[1])
						move.setMove((EMoveUnlockType)System.Convert.ToInt32(saved[0]), unlocked[j]);
				}
				_selectedMoves.Add(move);
			}
			fillSelectedMoves();
		}
		// The saved record holds no passive effect, so a loaded monster draws one as a new one does.
		if (_effects.size == 0)
			addPassiveEffect();
	}

	// The equipped moves travel as "moves", an array of SelectedMoveData.asSFSObject.
	public override SFSObject toSFSObject(SFSObject aAddToThis = null)
	{
		aAddToThis = base.toSFSObject(aAddToThis);
		SFSArray moves = new SFSArray();
		for (int i = 0; i < _selectedMoves.size; i++)
		{
			if (_selectedMoves[i].move != null)
				moves.AddSFSObject(_selectedMoves[i].asSFSObject);
		}
		aAddToThis.PutSFSArray("moves", moves);
		return aAddToThis;
	}

	public override void initFromSFSObject(SFSObject aInitObject)
	{
		base.initFromSFSObject(aInitObject);
		_selectedMoves.Clear();
		ISFSArray moves = aInitObject.GetSFSArray("moves");
		for (int i = 0; i < moves.Size(); i++)
		{
			SelectedMoveData move = new SelectedMoveData();
			move.asSFSObject = (SFSObject)moves.GetSFSObject(i);
			_selectedMoves.Add(move);
		}
		fillSelectedMoves();
	}

	/// <summary>
	/// Uses an item on this monster; without aApply only says whether it could be used. Recovery
	/// items heal HP, energy or a status the monster has; vitamins raise a stat or give XP; battle
	/// boosts are for battle only, where the battle applies them after this says CouldUse.
	/// </summary>
	public EItemUsageType consumeItem(ITMItem aItem, bool aApply)
	{
		if (aItem is BattleBoostItem)
			return aApply ? EItemUsageType.UseFailed : EItemUsageType.CouldUse;
		ItemRecoveryItem recovery = aItem as ItemRecoveryItem;
		if (recovery != null)
		{
			RecoveryTriplet heal = hp < MaxHP ? recovery.healsHP : null;
			RecoveryTriplet restore = energy < MaxEnergy ? recovery.restoresEnergy : null;
			EStatusEffects[] effects = { EStatusEffects.Burn, EStatusEffects.Confusion, EStatusEffects.Freeze, EStatusEffects.Paralyze, EStatusEffects.Poison };
			RecoveryTriplet[] cures = { recovery.healsBurn, recovery.healsConfusion, recovery.healsFreeze, recovery.healsParalysis, recovery.healsPoison };
			bool cured = false;
			for (int i = 0; i < effects.Length; i++)
			{
				if (cures[i] != null && lingeringEffects.hasEffect(effects[i]))
				{
					cured = true;
					if (aApply)
						lingeringEffects.removeEffect(effects[i]);
				}
			}
			if (heal == null && restore == null && !cured)
				return EItemUsageType.UseFailed;
			if (!aApply)
				return EItemUsageType.CouldUse;
			if (heal != null)
				hp += heal.amountOf(MaxHP);
			if (restore != null)
				energy += restore.amountOf(MaxEnergy);
			return EItemUsageType.Consumed;
		}
		ItemVitamin vitamin = aItem as ItemVitamin;
		if (vitamin == null || vitamin.boostArea == 0)
			return EItemUsageType.UseFailed;
		if (!aApply)
			return EItemUsageType.CouldUse;
		// A stat rises by the value: EV_DIVIDERVAL EV points make one stat point.
		float ev = vitamin.boostValue * EV_DIVIDERVAL;
		EBoostableArea area = vitamin.boostArea;
		bool all = area == EBoostableArea.BoostAll;
		if (all || area == EBoostableArea.BoostAccuracy) _accuracyEV += ev;
		if (all || area == EBoostableArea.BoostAgility) _agilityEV += ev;
		if (all || area == EBoostableArea.BoostRangeAtck) _rangeAttackEV += ev;
		if (all || area == EBoostableArea.BoostRangeDef) _rangeDefenseEV += ev;
		if (all || area == EBoostableArea.BoostMeleeAtck) _meleeAttackEV += ev;
		if (all || area == EBoostableArea.BoostMeleeDef) _meleeDefenseEV += ev;
		if (all || area == EBoostableArea.BoostSpeed) _speedEV += ev;
		if (area == EBoostableArea.BoostXP) addXP(vitamin.boostValue);
		return EItemUsageType.Consumed;
	}

	/// <summary>
	/// A bait can be thrown only at a wild monster; the battle then rolls the catch with it.
	/// </summary>
	public EItemUsageType useBaitOnMonster(ITMItem aItem, bool aApply)
	{
		ItemBait bait = aItem as ItemBait;
		if (bait == null || bait.ballStrength <= 0 || ownershipStatus != EOwnershipStatus.Wild)
			return EItemUsageType.UseFailed;
		return aApply ? EItemUsageType.Consumed : EItemUsageType.CouldUse;
	}
}
