/*
 * Builds a move from its table row, looking up its element and attack animation through the
 * element and animation libraries, so those libraries must be set up first. Effort and power are
 * stored raw and scaled on every read by the move library's multipliers, so changing a multiplier
 * changes every move at once.
 */
using System;
using UnityEngine;
using GoogleFu;

public class MoveLibItem
{
	public int id;
	public string Name;
	public string plainName;
	public ElementalType elementType;
	public bool isBoost;
	public float moveSpeedMultiplier;
	public ESplashRange splashRange;
	public int minHitsPerTurn;
	public byte maxHitsPerTurn;
	public int removesWeaknessesTo;
	public EMonsterStat addsInvulnerabilityStatTo;
	public float decisiveBlowsChangeMultiplier;
	public float accuracyMultiplier;
	public float agilityMultiplier;
	public float speedChangeMultiplier;
	public float meleeDefenseMultiplier;
	public float rangeAttackMultiplier;
	public float rangeDefenseMultiplier;
	public float meleeAttackMultiplier;
	public MoveAnimationLibItem attackAnimation;
	public float accuracy;
	public ERangedStatus rangedStatus;
	public float criticalHitChance;
	// Percent chances that a hit leaves each status on its target.
	public float paralyzePercent, sleepPercent, poisonPercent, freezePercent, flinchPercent, confusionPercent, burnPercent;
	private float _effort;
	private int _power;

	public MoveLibItem(MoveDataRow aRow)
	{
		id = aRow._id;
		Name = aRow._movename;
		plainName = aRow._movename;
		elementType = ElementalLibrary.REF.getElement(aRow._elementaltype);
		// Only the exact text "Boost" makes a boost; any other value, empty included, leaves it
		// false.
		isBoost = aRow._powerapplicationtype == "Boost";
		moveSpeedMultiplier = aRow._movespeedmultiplier;
		// Text that matches no ESplashRange name leaves splashRange at the enum's zero value and
		// raises no error; rangedStatus below behaves the same way.
		Enum.TryParse<ESplashRange>(aRow._splashrange, out splashRange);
		minHitsPerTurn = aRow._minhitsperturn;
		// The cast keeps only the low byte, so a table value of 300 reads as 44.
		maxHitsPerTurn = (byte)aRow._maxhitsperturn;
		removesWeaknessesTo = aRow._removesweaknessto;
		addsInvulnerabilityStatTo = (EMonsterStat)aRow._addinvulnerabilitytostatchange;
		decisiveBlowsChangeMultiplier = aRow._decisiveblowschancemultiplier;
		accuracyMultiplier = aRow._accuracymultiplier;
		agilityMultiplier = aRow._agilitymultiplier;
		speedChangeMultiplier = aRow._speedstatmultiplier;
		meleeDefenseMultiplier = aRow._meleedefensemultiplier;
		rangeAttackMultiplier = aRow._rangeattackmultiplier;
		rangeDefenseMultiplier = aRow._rangedefensemultiplier;
		meleeAttackMultiplier = aRow._meleeattackmultiplier;
		attackAnimation = MovesAnimationLib.REF.getAnimation(aRow._attackanimation);
		_effort = aRow._effort;
		_power = aRow._power;
		accuracy = aRow._accuracy;
		Enum.TryParse<ERangedStatus>(aRow._meleerangedstatus, out rangedStatus);
		criticalHitChance = aRow._criticalhitchance;
		paralyzePercent = aRow._paralyzepercent;
		sleepPercent = aRow._sleeppercent;
		poisonPercent = aRow._poisonpercent;
		freezePercent = aRow._freezepercent;
		flinchPercent = aRow._flinchpercent;
		confusionPercent = aRow._confusionpercent;
		burnPercent = aRow._burnpercent;
	}

	public float energy
	{
		// This is computed on each call, so it follows the current multiplier: effort 10 with a
		// multiplier of 1.5 gives 15.
		get { return _effort * MovesLib.REF.energyMultiplier; }
	}

	public int power
	{
		// Scaled, then rounded with Math.Round's default round-half-to-even: power 15 times 1.5 is
		// 22.5, which becomes 22.
		get { return (int)Math.Round(_power * MovesLib.REF.powerMultiplier); }
	}

	// A new instance of the animation's prefab each time, or null when there is none.
	public GameObject attackAnimationPrefab
	{
		get
		{
			UnityEngine.Object prefab = attackAnimation == null ? null : Resources.Load(attackAnimation.prefabName);
			return prefab == null ? null : (GameObject)GameObject.Instantiate(prefab);
		}
	}
}
