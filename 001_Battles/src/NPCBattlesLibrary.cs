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
		List<NPCBattlesRow> t = NPCBattles.Instance.Rows;
		for (int i =0; i < t.Count; i++)
		{
			// An unset Lua variable reads back as an empty string or "nil"; only those get the
			// starting value 500, so saved values are kept.
			string var = DialogueLua.GetVariable(t[i]._battlename).AsString;
			if (var.Length == 0 || var == "nil")
			{
				DialogueLua.SetVariable(t[i]._battlename, 500);
			}

		}

	}

	public static BetterList<NPCBattleMonstersRow> getMonstersForBattle(string aBattleName)
	{
		BetterList<NPCBattleMonstersRow> t = new BetterList<NPCBattleMonstersRow>();
		List<NPCBattleMonstersRow> m = NPCBattleMonsters.Instance.Rows;
		// Keeps at most the first three matching rows, in table order.
		for (int i =0; i < m.Count && t.size < 3; i++)
		{
			if (m[i]._battlename == aBattleName)
				t.Add(m[i]);
		}
		// An empty list is logged but still returned, not null.
		if (t.size == 0)
			Debug.LogError("Battle: " + aBattleName + " Had no monsters!");
		return t;
	}

	/// <summary>
	/// Returns null when no battle row has this name.
	/// </summary>
	public static Battles.BattleInit getNPCBattleData(string aBattleName)
	{
		List<NPCBattlesRow> t = NPCBattles.Instance.Rows;
		for (int i =0; i < t.Count; i++)
		{
			if (t[i]._battlename == aBattleName)
				return new Battles.BattleInit(t[i], getMonstersForBattle(aBattleName));
		}
		return null;
	}
}
