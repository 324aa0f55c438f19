using System;
using GoogleFu;

/// <summary>
/// A breed: one row of the monsters table. Evolutions, companions and evolution stages name other
/// breeds, so MonsterLibrary fills them once every breed exists.
/// </summary>
public class MonsterLibraryRecord
{
	public int ID;
	public string Name;
	public string description;
	public MonsterLibraryRecord evolvesTo;
	public int evolvesAt;
	// Stage in the evolution chain (1 for a first form) and the chain's last stage.
	public byte evolutionLevel;
	public byte maxEvolutionLevel;
	public ElementalType PrimaryElement;
	public ElementalType SecondaryElement;
	public MoveTree moveTreeA, moveTreeB, moveTreeC, moveTreeD;
	public XPDevModel xpDevModel;
	public int companionA, companionALevelDiff, companionB, companionBLevelDiff;
	public int catchRate, baseExperienceYield;
	public int passiveEffectClasses;
	// The table has no agility growth column, so agilityPerLevel stays 0.
	public float meleeAttackPerLevel, meleeDefensePerLevel, rangeAttackPerLevel, rangeDefensePerLevel, speedPerLevel, accuracyPerLevel, agilityPerLevel;
	private TMMonstersRow _row;

	public MonsterLibraryRecord(TMMonstersRow aRow)
	{
		_row = aRow;
		ID = aRow._id;
		Name = aRow._name;
		description = aRow._description;
		evolvesAt = aRow._evolvesat;
		PrimaryElement = ElementalLibrary.REF.getElement(aRow._primaryelement);
		SecondaryElement = ElementalLibrary.REF.getElement(aRow._secondaryelement);
		moveTreeA = MovesLib.REF.getMoveTree(aRow._movetree1);
		moveTreeB = MovesLib.REF.getMoveTree(aRow._movetree2);
		moveTreeC = MovesLib.REF.getMoveTree(aRow._movetree3);
		moveTreeD = MovesLib.REF.getMoveTree(aRow._movetree4);
		xpDevModel = XPDevModel.getModel(aRow._xpdevmodel);
		companionALevelDiff = aRow._companionaleveldiff;
		companionBLevelDiff = aRow._companionbleveldiff;
		catchRate = aRow._catchrate;
		baseExperienceYield = aRow._baseexperienceyield;
		passiveEffectClasses = aRow._passiveeffectclasses;
		meleeAttackPerLevel = aRow._meleeattackperlevel;
		meleeDefensePerLevel = aRow._meleedefenseperlevel;
		rangeAttackPerLevel = aRow._rangeattackperlevel;
		rangeDefensePerLevel = aRow._rangedefenseperlevel;
		speedPerLevel = aRow._speedperlevel;
		accuracyPerLevel = aRow._accuracyperlevel;
	}

	/// <summary>
	/// Level 1 has the base value and level 50 the at-50 value, linear between. Past 50 the line
	/// goes on to the at-100 value, or, without one, adds the per-level gain. Without an at-50
	/// value it is base plus the per-level gain for each level past 1.
	/// </summary>
	private static float atLevel(float aBase, float aPerLevel, float aAt50, float aAt100, int aLevel)
	{
		if (aAt50 <= 0)
			return aBase + aPerLevel * (aLevel - 1);
		if (aLevel <= 50)
			return aBase + (aAt50 - aBase) * (aLevel - 1) / 49f;
		if (aAt100 > 0)
			return aAt50 + (aAt100 - aAt50) * (aLevel - 50) / 50f;
		return aAt50 + aPerLevel * (aLevel - 50);
	}

	public int HpAtLevel(int aLevel)
	{
		return (int)Math.Round(atLevel(_row._hp, _row._hpperlevel, _row._hpat50, _row._hpat100, aLevel));
	}

	public int EnergyAtLevel(int aLevel)
	{
		return (int)Math.Round(atLevel(_row._energy, _row._energyperlevel, _row._energyat50, _row._energyat100, aLevel));
	}

	public float MeleeAttackAtLevel(int aLevel)
	{
		return atLevel(_row._meleeattack, meleeAttackPerLevel, _row._meleeattackat50, 0, aLevel);
	}

	public float MeleeDefenseAtLevel(int aLevel)
	{
		return atLevel(_row._meleedefense, meleeDefensePerLevel, _row._meleedefenseat50, 0, aLevel);
	}

	public float RangeAttackAtLevel(int aLevel)
	{
		return atLevel(_row._rangeattack, rangeAttackPerLevel, _row._rangeattackat50, 0, aLevel);
	}

	public float RangeDefenseAtLevel(int aLevel)
	{
		return atLevel(_row._rangedefense, rangeDefensePerLevel, _row._rangedefenseat50, 0, aLevel);
	}

	public float SpeedAtLevel(int aLevel)
	{
		return atLevel(_row._speed, speedPerLevel, _row._speedat50, 0, aLevel);
	}

	public float AccuracyAtLevel(int aLevel)
	{
		return atLevel(_row._accuracy, accuracyPerLevel, 0, 0, aLevel);
	}

	public float AgilityAtLevel(int aLevel)
	{
		return atLevel(_row._agility, agilityPerLevel, 0, 0, aLevel);
	}
}
