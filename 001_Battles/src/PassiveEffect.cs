/*
 * Holds one passive effect built from a PassiveEffectsRow. The constructor turns the row's text
 * fields into enums and resolves its element and source move through ElementalLibrary.REF and
 * MovesLib.REF. applyAt names the trigger condition, and whenMoveElementType, whenRangeType,
 * whenStatusEffects and HPPercentage hold its parameters. getEffectOnAttackPower returns the
 * source move's melee or ranged multiplier when that move is Normal or matches the given element,
 * and 1 otherwise. applyToSelf tests the move's splash range flags.
 */
using System;
using UnityEngine;
using GoogleFu;

public class PassiveEffect
{
	public int id;
	public String name;
	public ElementalType elementType;
	public ElementalType whenMoveElementType;
	public String description;
	public MoveLibItem moveRef;
	public EWhenToApply applyAt;
	public ERangedStatus whenRangeType;
	public EStatusEffects whenStatusEffects;
	public float HPPercentage;

	public int effectClass;
	public int weighting;

	public PassiveEffect(PassiveEffectsRow aRow) 
	{
		id = aRow._id;
		name = aRow._effectname;
		elementType = ElementalLibrary.REF.getElement(aRow._effecttype);
		description = aRow._description;
		moveRef= MovesLib.REF.getMove(aRow._takeeffectsfrommove);

		// Class text that is not listed leaves effectClass at 0, and the library's test
		// (effectClass & aClass) == effectClass then matches a 0 against any requested class.
		switch (aRow._effectclass)
		{
		case "Class 1": effectClass = (int)EItemClasses.CLASS_1;break;
		case "Class 2": effectClass = (int) EItemClasses.CLASS_2;break;
		case "Class 3": effectClass = (int) EItemClasses.CLASS_3;break;
		case "Class 4": effectClass = (int) EItemClasses.CLASS_4;break;
		}

		weighting = aRow._weighting;

		// Trigger text not listed here leaves applyAt at the enum's default value.
		switch(aRow._applywhen)
		{
		case "At battle start": applyAt = EWhenToApply.BattleStart; break;
		case "When hit by %FIELDMOVETYPE%": applyAt = EWhenToApply.WhenHitByMoveType; break;
		case "When using move of type %FIELDMOVETYPE%": applyAt = EWhenToApply.WhenAttackingWithMoveType; break;
		case "When %STATUSEFFECTSUFFERED%": applyAt = EWhenToApply.WhenStatusEffectsSuffered; break;
		case "When defendant is same type": applyAt = EWhenToApply.WhenDefendentIsType; break;
		case "When allies are of type %FIELDMOVETYPE%": applyAt = EWhenToApply.WhenAlliesAreType; break;
		case "When hit": applyAt = EWhenToApply.WhenHit; break;
		case "When HP Higher than %HPPERCENTAGE%": applyAt = EWhenToApply.WhenMyHPHigherThan; break;
		case "When HP Lower than %HPPERCENTAGE%": applyAt = EWhenToApply.WhenMyHPLowerThan; break;
		case "When defendant HP Lower than %HPPERCENTAGE%": applyAt = EWhenToApply.WhenTheirHPLowerThan; break;
		case "When defendant HP Higher than %HPPERCENTAGE%": applyAt = EWhenToApply.WhenTheirHPHigherThan; break;
		case "When hit by %MOVERANGETYPE%": applyAt = EWhenToApply.WhenHitByRangeType; break;
		case "At end of move queue": applyAt = EWhenToApply.AtEndOfMoveQueue; break;
		case "When hit by %FIELDMOVETYPE% at end of move queue": applyAt = EWhenToApply.WhenHitByMoveTypeAtEndOfMoveQueue; break;
		case "When one opponent is %FIELDMOVETYPE%": applyAt = EWhenToApply.WhenOneOpponentisType; break;
		case "When one opponent is same as effect owner": applyAt = EWhenToApply.WhenOneOpponentisSameAsEffectOwner; break;
		}

		whenMoveElementType = ElementalLibrary.REF.getElement(aRow._moveelementtype);

		// Any text other than exactly Melee or Ranged, including empty, means both.
		switch(aRow._moverangetype)
		{ 
		default: whenRangeType = ERangedStatus.MeleeAndRanged; break;
		case "Melee": whenRangeType = ERangedStatus.Melee; break;
		case "Ranged": whenRangeType = ERangedStatus.Ranged; break;
		}

		// A direct cast of the row's number, so the sheet has to hold the enum's underlying
		// values.
		whenStatusEffects = (EStatusEffects)aRow._statuseffectsuffered;
		HPPercentage = aRow._hppercentage;
	}
	
	public float getEffectOnAttackPower(ERangedStatus aRangedStatus, ElementalType aElementType)
	{
		bool sameType = false;
		// A Normal-element source move counts as matching every element.
		if (moveRef.elementType == ElementalLibrary.REF.getElement("Normal"))
			sameType = true;
		else if (moveRef.elementType == aElementType)
			sameType = true;

		if (sameType)
		{
			// MeleeAndRanged, or any other status, falls through to the 1 below.
			if (aRangedStatus == ERangedStatus.Melee)
				return moveRef.meleeAttackMultiplier;
			else if (aRangedStatus == ERangedStatus.Ranged)
				return moveRef.rangeAttackMultiplier;
		}
		return 1f;
	}

	public bool applyToSelf
	{
		get
		{
			// True when the move's splash range has any of these four flags set.
			if ((moveRef.splashRange &(ESplashRange.MULTIPLE_SELF | ESplashRange.ONE_OTHER_ANY | ESplashRange.ONE_OTHER_BACK | ESplashRange.RANDOM_HIT)) > 0)
			{
				return true;
			}
			return false;
		}
	}
	
}
