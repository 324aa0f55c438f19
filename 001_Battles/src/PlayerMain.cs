using System;
using System.Collections.Generic;
using Items;
using PixelCrushers.DialogueSystem;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// The current player: monsters, inventory, currencies, encyclopedia record and where the player
/// goes next. Made by a new game or a load; the newest one is REF. Saved to the slot in use.
/// </summary>
public class PlayerMain
{
	public const int BATTLE_SLOTS = 3;
	public const int MONSTERS_PER_BOX = 8;

	public static PlayerMain REF;

	public delegate void OnInventoryChanged(InventoryItem aItem);
	// Raised with the stored entry whose count changed.
	public event OnInventoryChanged onInventoryChanged;

	public string multiplayerName = string.Empty;
	public string multiplayerPass = string.Empty;
	public Doorway futureDoorway;
	public int hardCurrency;
	public int softCurrency;
	// Cleared while a battle is still counting experience into the monsters; they are not saved then.
	public bool allowMonsterSave = true;

	// The first BATTLE_SLOTS monsters fight; the rest fill the storage boxes in order.
	private BetterList<MonsterDataMain> _monsters = new BetterList<MonsterDataMain>();
	private BetterList<InventoryItem> _inventory = new BetterList<InventoryItem>();
	// Breed ID -> Seen or Owned.
	public Dictionary<int, ESeenMonsterStatuss> seenRecord = new Dictionary<int, ESeenMonsterStatuss>();

	public PlayerMain()
	{
		REF = this;
	}

	public string name
	{
		get { return DialogueLua.GetActorField("Player", "Name").AsString; }
	}

	#region Monsters

	public BetterList<MonsterDataMain> monsters
	{
		get { return _monsters; }
	}

	public int monsterCount
	{
		get { return _monsters.size; }
	}

	public void addMonster(MonsterDataMain aMonster)
	{
		_monsters.Add(aMonster);
		seenRecord[aMonster.monsterBreedRef.ID] = ESeenMonsterStatuss.Owned;
	}

	// The three battle slots, null where a slot is empty.
	public BetterList<MonsterDataMain> battlePositions
	{
		get { return monstersFrom(0, BATTLE_SLOTS); }
	}

	public BetterList<MonsterDataMain> battleMonsters
	{
		get { return battlePositions; }
	}

	// The eight places of a storage box, null where a place is empty.
	public BetterList<MonsterDataMain> monstersForBox(int aBox)
	{
		return monstersFrom(BATTLE_SLOTS + aBox * MONSTERS_PER_BOX, MONSTERS_PER_BOX);
	}

	private BetterList<MonsterDataMain> monstersFrom(int aStart, int aCount)
	{
		BetterList<MonsterDataMain> list = new BetterList<MonsterDataMain>();
		for (int i = aStart; i < aStart + aCount; i++)
		{
			list.Add(i < _monsters.size ? _monsters[i] : null);
		}
		return list;
	}

	// Closes the gaps left by monsters that were removed.
	public void reorganizeMonsters()
	{
		while (_monsters.Remove(null))
		{
		}
	}

	// An empty ranch space dropped on a battle slot brings no monster.
	public void moveMonsterToFront(MonsterDataMain aMonster)
	{
		if (aMonster == null)
			return;
		_monsters.Remove(aMonster);
		_monsters.Insert(0, aMonster);
	}

	public MonsterDataMain maxLevelBattleMonster
	{
		get
		{
			MonsterDataMain best = null;
			BetterList<MonsterDataMain> fighters = battleMonsters;
			for (int i = 0; i < fighters.size; i++)
			{
				if (fighters[i] != null && (best == null || fighters[i].level > best.level))
					best = fighters[i];
			}
			return best;
		}
	}

	// Battle-slot monsters with HP left; with aAwakeOnly, only those that are not resting.
	public int getCreaturesCountForBattle(bool aAwakeOnly)
	{
		int count = 0;
		BetterList<MonsterDataMain> fighters = battleMonsters;
		for (int i = 0; i < fighters.size; i++)
		{
			if (fighters[i] != null && fighters[i].hp > 0 && (!aAwakeOnly || fighters[i].restingStatus == ERestingStatus.Awake))
				count++;
		}
		return count;
	}

	// Monsters left resting by a battle go into the forced rest of the ranch.
	public void battleRestToForcedRest()
	{
		for (int i = 0; i < _monsters.size; i++)
		{
			if (_monsters[i] != null && _monsters[i].restingStatus == ERestingStatus.BattleRest)
				_monsters[i].restingStatus = ERestingStatus.ForcedRest;
		}
	}

	public void addMonsterToSeen(int aBreedID)
	{
		if (!seenRecord.ContainsKey(aBreedID))
			seenRecord[aBreedID] = ESeenMonsterStatuss.Seen;
	}

	public ESeenMonsterStatuss seenMonster(int aBreedID)
	{
		ESeenMonsterStatuss status;
		return seenRecord.TryGetValue(aBreedID, out status) ? status : ESeenMonsterStatuss.NotSeen;
	}

	// The number of breeds caught.
	public int caughtMonsters
	{
		get
		{
			int count = 0;
			foreach (ESeenMonsterStatuss status in seenRecord.Values)
			{
				if (status == ESeenMonsterStatuss.Owned)
					count++;
			}
			return count;
		}
	}

	/// <summary>
	/// The team sent to an online opponent: the player's server id, name and battle monsters (an
	/// object without an id for an empty slot).
	/// </summary>
	public SFSObject multiplayerBattleTeam
	{
		get
		{
			SFSObject team = new SFSObject();
			team.PutInt("id", Multiplayer.SmartfoxHandler.REF.userID);
			team.PutUtfString("name", multiplayerName.Length > 0 ? multiplayerName : name);
			SFSArray monsters = new SFSArray();
			BetterList<MonsterDataMain> fighters = battleMonsters;
			for (int i = 0; i < fighters.size; i++)
			{
				monsters.AddSFSObject(fighters[i] != null ? fighters[i].toSFSObject() : new SFSObject());
			}
			team.PutSFSArray("monsters", monsters);
			return team;
		}
	}

	#endregion

	#region Currencies

	public void changeHardCurrency(int aAmount)
	{
		hardCurrency += aAmount;
	}

	public void changeSoftCurrency(int aAmount)
	{
		softCurrency += aAmount;
	}

	#endregion

	#region Inventory

	public BetterList<InventoryItem> allItems
	{
		get { return _inventory; }
	}

	// Entries whose item type is in the mask.
	public BetterList<InventoryItem> itemsOfType(EItemType aTypes)
	{
		BetterList<InventoryItem> list = new BetterList<InventoryItem>();
		for (int i = 0; i < _inventory.size; i++)
		{
			if ((_inventory[i].item.Type() & aTypes) != 0)
				list.Add(_inventory[i]);
		}
		return list;
	}

	private InventoryItem entryOf(ITMItem aItem)
	{
		for (int i = 0; i < _inventory.size; i++)
		{
			if (_inventory[i].item == aItem)
				return _inventory[i];
		}
		return null;
	}

	public void addToInventory(ITMItem aItem)
	{
		InventoryItem entry = entryOf(aItem);
		if (entry == null)
		{
			entry = new InventoryItem();
			entry.item = aItem;
			_inventory.Add(entry);
		}
		entry.count++;
		if (onInventoryChanged != null)
			onInventoryChanged(entry);
	}

	public void addToInventory(string aItemName)
	{
		ITMItem item = ItemLibrary.REF.getItemFromName(aItemName);
		if (item == null)
		{
			Debug.LogError("No item named: " + aItemName);
			return;
		}
		addToInventory(item);
	}

	// Takes one away; an entry that reaches 0 leaves the inventory.
	public void removeFromInventory(ITMItem aItem)
	{
		InventoryItem entry = entryOf(aItem);
		if (entry == null)
			return;
		entry.count--;
		if (entry.count <= 0)
			_inventory.Remove(entry);
		if (onInventoryChanged != null)
			onInventoryChanged(entry);
	}

	// Player boosts act on the player, not a monster; the item tables hold none, so none applies.
	public bool consumeItem(ITMItem aItem)
	{
		return false;
	}

	#endregion

	#region Saving

	public void saveMonsters()
	{
		if (!allowMonsterSave)
			return;
		string[] records = new string[_monsters.size];
		for (int i = 0; i < _monsters.size; i++)
		{
			records[i] = _monsters[i].ToString();
		}
		utils.SaveGameUtils.REF.saveSlotPart(utils.SaveGameUtils.MONSTERS, string.Join(",", records));
		// The rest of the game goes with them: the inventory, the player data with the currencies,
		// and the story's stats and quests.
		saveInventory();
		utils.SaveGameUtils.REF.SavePlayerData();
		utils.SaveGameUtils.REF.SaveStatsAndQuests();
	}

	public void saveInventory()
	{
		string[] records = new string[_inventory.size];
		for (int i = 0; i < _inventory.size; i++)
		{
			records[i] = _inventory[i].ItemAsString;
		}
		utils.SaveGameUtils.REF.saveSlotPart(utils.SaveGameUtils.INVENTORY, string.Join(",", records));
	}

	public void saveAll()
	{
		saveMonsters();
	}

	#endregion
}
