/*
 * Reads the NPCBattles and NPCBattleMonsters tables to seed Dialogue System Lua variables and to
 * build battle setup data. initNPCBattleVariables gives each battle name a Lua variable of 500 if
 * it is unset. getNPCBattleData finds a battle row by name and pairs it with up to three of that
 * battle's monster rows.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using System.Collections.Generic;
using GoogleFu;

public class NPCBattlesLibrary
{
	public NPCBattlesLibrary()
	{

	}

	public static void initNPCBattleVariables(DialogueDatabase aDatabase)
	{
		DialogueManager.PreloadMasterDatabase();
		List<NPCBattlesRow> rows = NPCBattles.Instance.Rows;
		for (int i =0; i < rows.Count; i++)
		{
			string value = DialogueLua.GetVariable(rows[i]._battlename).AsString;
			// Only empty or "nil" values are replaced, so a value that is already set stays.
			if (value.Length == 0 || value == "nil")
			{
				DialogueLua.SetVariable(rows[i]._battlename, 500);
			}

		}

	}

	public static BetterList<NPCBattleMonstersRow> getMonstersForBattle(string aBattleName)
	{
		BetterList<NPCBattleMonstersRow> monsters = new BetterList<NPCBattleMonstersRow>();
		List<NPCBattleMonstersRow> rows = NPCBattleMonsters.Instance.Rows;
		// Only the first three matching rows are kept; later matches for the same battle are
		// ignored.
		for (int i =0; i < rows.Count && monsters.size < 3; i++)
		{
			if (rows[i]._battlename == aBattleName)
				monsters.Add(rows[i]);
		}
		if (monsters.size == 0)
			Debug.LogError("Battle: " + aBattleName + " Had no monsters!");
		return monsters;
	}

	public static Battles.BattleInit getNPCBattleData(string aBattleName)
	{
		List<NPCBattlesRow> rows = NPCBattles.Instance.Rows;
		for (int i =0; i < rows.Count; i++)
		{
			if (rows[i]._battlename == aBattleName)
				return new Battles.BattleInit(rows[i], getMonstersForBattle(aBattleName));
		}
		return null;
	}
}
