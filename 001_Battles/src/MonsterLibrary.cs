/*
 * Loads every breed from the monsters table once, registers itself as REF, and answers lookups by
 * ID, name or element. Construction runs in passes: it makes all records first, so that the
 * evolutions and companions the table names can then be resolved to records and IDs. A last pass
 * numbers each evolution chain. Lookups scan in table order and return the first match, or null.
 */
using System.Collections.Generic;
using GoogleFu;

public class MonsterLibrary
{
	public const string NO_CREATURE = "No Creature";
	public static MonsterLibrary REF;

	// Every breed of the monsters table, the "No Creature" placeholder (ID 0) among them.
	public BetterList<MonsterLibraryRecord> allMonsters = new BetterList<MonsterLibraryRecord>();

	public MonsterLibrary()
	{
		REF = this;
		List<TMMonstersRow> rows = TMMonsters.Instance.Rows;
		for (int i = 0; i < rows.Count; i++)
		{
			allMonsters.Add(new MonsterLibraryRecord(rows[i]));
		}
		// Evolutions and companions are named; an empty or unknown companion is 0, "No Creature".
		BetterList<MonsterLibraryRecord> evolved = new BetterList<MonsterLibraryRecord>();
		for (int i = 0; i < rows.Count; i++)
		{
			MonsterLibraryRecord m = allMonsters[i];
			m.evolvesTo = getMonster(rows[i]._evolvesto);
			evolved.Add(m.evolvesTo);
			m.companionA = idOf(rows[i]._companiona);
			m.companionB = idOf(rows[i]._companionb);
		}
		// Each chain starts at a breed that nothing evolves to.
		for (int i = 0; i < allMonsters.size; i++)
		{
			if (evolved.Contains(allMonsters[i]))
				continue;
			byte stage = 0;
			// Walks the chain from its first form, so a chain A to B to C gets stages 1, 2, 3. A
			// breed whose stage is already set ends the walk.
			for (MonsterLibraryRecord m = allMonsters[i]; m != null && m.Name != NO_CREATURE && m.evolutionLevel == 0; m = m.evolvesTo)
				m.evolutionLevel = ++stage;
			// stage now holds the last stage reached, so A, B and C above each get
			// maxEvolutionLevel 3.
			for (MonsterLibraryRecord m = allMonsters[i]; m != null && m.Name != NO_CREATURE && m.maxEvolutionLevel == 0; m = m.evolvesTo)
				m.maxEvolutionLevel = stage;
		}
	}

	public MonsterLibraryRecord getMonster(int aID)
	{
		for (int i = 0; i < allMonsters.size; i++)
		{
			if (allMonsters[i].ID == aID)
				return allMonsters[i];
		}
		return null;
	}

	public MonsterLibraryRecord getMonster(string aName)
	{
		for (int i = 0; i < allMonsters.size; i++)
		{
			if (allMonsters[i].Name == aName)
				return allMonsters[i];
		}
		return null;
	}

	private int idOf(string aName)
	{
		MonsterLibraryRecord m = getMonster(aName);
		return m != null ? m.ID : 0;
	}

	public BetterList<MonsterLibraryRecord> getMonstersOfElement(ElementalType aElement)
	{
		BetterList<MonsterLibraryRecord> rList = new BetterList<MonsterLibraryRecord>();
		for (int i = 0; i < allMonsters.size; i++)
		{
			// A breed whose two elements both match is still listed once.
			if (allMonsters[i].PrimaryElement == aElement || allMonsters[i].SecondaryElement == aElement)
				rList.Add(allMonsters[i]);
		}
		return rList;
	}
}
