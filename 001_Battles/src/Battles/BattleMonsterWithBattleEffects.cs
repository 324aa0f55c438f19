/*
 * Tracks per-battle multipliers on a monster's stats and applies them on top of the base values
 * the parent class provides. A move or battle-boost item hands its multipliers to
 * applyStatEffectsFromMove. That method first removes elemental weaknesses, then calls each
 * per-stat change method in a fixed order. Each change method updates its effector, records the
 * stat name in a rise or fall list, and returns a delay. The lists become one commentary message
 * with a raise or lower animation, new invulnerability flags are added, and the summed delay goes
 * back to the caller. The overridden stat properties multiply base values by the current effectors
 * on every read, so changes apply at once.
 */
using System;
using UnityEngine;

namespace Battles
{
	public class BattleMonsterWithBattleEffects : BattleMonsterWithAnimations
	{
		/// <summary>
		/// The bounds are checked before multiplying, not applied afterwards. So with multiplier
		/// 1.5 an effector goes 1 → 1.5 → 2.25 and then stops rising, because 2.25 is no longer
		/// below 2.
		/// </summary>
		public const float MAX_EFFECTOR_VALUE = 2f;
		public const float MIN_EFFECTOR_VALUE = 0.25f;
		/// <summary>
		/// Seconds-like delay unit returned for each visible change. Callers add these up to pace
		/// commentary and animations.
		/// </summary>
		public const float delayPerItem = 0.5f;
		/// <summary>
		/// Bit flags for stats whose decreases are blocked. They only stop lowering; raises still
		/// apply. Flags are added by doInvulnerableToChanges and never cleared here.
		/// </summary>
		public EMonsterStat invulnerableToChanges;
		/// <summary>
		/// Each effector starts at 1, leaving the base stat unchanged. The stat properties below
		/// multiply the base value by it.
		/// </summary>
		private float _speedEffector = 1f;
		private float _meleeAttackEffector = 1f;
		private float _meleeDefenseEffector = 1f;
		private float _rangeAttackEffector = 1f;
		private float _rangeDefenseEffector = 1f;
		private float _accuracyEffector = 1f;
		private float _agilityEffector = 1f;
		/// <summary>
		/// Only ever multiplied upward by doDecisiveBlowsChange. No code here lowers it.
		/// </summary>
		public float criticalHitChanceMultiplier = 1f;
		/// <summary>
		/// Passes straight to the two-argument overload; aEffect is not read.
		/// </summary>
		public float applyStatEffectsFromMove(MoveLibItem aItem, MoveQueueItem aMoveQueue, PassiveEffect aEffect)
		{
			return this.applyStatEffectsFromMove(aItem, aMoveQueue);
		}
		/// <summary>
		/// Builds "name A, B and C" from the list. It consumes the list by removing each element.
		/// It needs at least one entry, or index 0 fails. Example: ["Speed","Agility","Accuracy"]
		/// gives "name Speed, Agility and Accuracy".
		/// </summary>
		private string createStatChangeString(BetterList<string> aStatNames)
		{
			string text = this.name + " " + aStatNames[0];
			aStatNames.RemoveAt(0);
			// Leaves exactly one name for the " and " join. A single-entry list skips both this
			// loop and the join.
			while (aStatNames.size > 1)
			{
				text = text + ", " + aStatNames[0];
				aStatNames.RemoveAt(0);
			}
			if (aStatNames.size > 0)
			{
				text = text + " and " + aStatNames[0];
			}
			return text;
		}
		/// <summary>
		/// Only raises are handled. A multiplier of 1 or less changes nothing and adds no delay.
		/// Unlike the other stats, there is no upper bound, so repeated raises keep compounding.
		/// </summary>
		public float doDecisiveBlowsChange(float aMultiplier)
		{
			float result;
			if (aMultiplier > 1f)
			{
				this.criticalHitChanceMultiplier *= aMultiplier;
				base.doCommentaryMessage(this.name + " Decisive Blows Chance Rose!", ECommentaryMessageType.StandardMessage);
				result = delayPerItem;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
		public float doAccuracyChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			// A raise needs a multiplier above 1 and a current effector below 2. A multiplier of
			// exactly 1 falls through both branches and returns 0.
			if (aMultiplier > 1f && this._accuracyEffector < MAX_EFFECTOR_VALUE)
			{
				this._accuracyEffector *= aMultiplier;
				aImprovedStatsArr.Add("Accuracy");
				// Each change that produces output adds delayPerItem, and the caller sums these.
				result = delayPerItem;
			}
			else
			{
				// The lowering floor works like the raise cap. From 1 with multiplier 0.75 the
				// effector passes 0.5625, 0.42 and 0.316, reaches about 0.237, and then stops,
				// since 0.237 is not above 0.25.
				if (aMultiplier < 1f && this._accuracyEffector > MIN_EFFECTOR_VALUE)
				{
					// When this stat is flagged invulnerable, the effector is left alone and a
					// separate message is shown. The delay is still returned, so the message gets
					// time on screen.
					if ((this.invulnerableToChanges & EMonsterStat.Accuracy) != EMonsterStat.Accuracy)
					{
						this._accuracyEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Accuracy");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Accuracy Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					// Nothing changed and nothing is said, so this stat adds no delay to the
					// caller's total.
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Same rules as doAccuracyChange, applied to the agility effector and the "Agility" name.
		/// </summary>
		public float doAgilityChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._agilityEffector < MAX_EFFECTOR_VALUE)
			{
				this._agilityEffector *= aMultiplier;
				aImprovedStatsArr.Add("Agility");
				result = delayPerItem;
			}
			else
			{
				if (aMultiplier < 1f && this._agilityEffector > MIN_EFFECTOR_VALUE)
				{
					if ((this.invulnerableToChanges & EMonsterStat.Agility) != EMonsterStat.Agility)
					{
						this._agilityEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Agility");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Agility Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Same rules as doAccuracyChange, applied to the melee attack effector.
		/// </summary>
		public float doMeleeAtckChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._meleeAttackEffector < MAX_EFFECTOR_VALUE)
			{
				this._meleeAttackEffector *= aMultiplier;
				aImprovedStatsArr.Add("Melee Attack");
				result = delayPerItem;
			}
			else
			{
				if (aMultiplier < 1f && this._meleeAttackEffector > MIN_EFFECTOR_VALUE)
				{
					if ((this.invulnerableToChanges & EMonsterStat.MeleeAttack) != EMonsterStat.MeleeAttack)
					{
						this._meleeAttackEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Melee Attack");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Melee Attack Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Same rules as doAccuracyChange, for speed. The speed property uses this effector without
		/// integer truncation.
		/// </summary>
		public float doSpeedChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._speedEffector < MAX_EFFECTOR_VALUE)
			{
				this._speedEffector *= aMultiplier;
				aImprovedStatsArr.Add("Speed");
				result = delayPerItem;
			}
			else
			{
				if (aMultiplier < 1f && this._speedEffector > MIN_EFFECTOR_VALUE)
				{
					if ((this.invulnerableToChanges & EMonsterStat.Speed) != EMonsterStat.Speed)
					{
						this._speedEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Speed");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Speed Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Same rules as doAccuracyChange, for melee defense.
		/// </summary>
		public float doMeleeDefChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._meleeDefenseEffector < MAX_EFFECTOR_VALUE)
			{
				this._meleeDefenseEffector *= aMultiplier;
				aImprovedStatsArr.Add("Melee Defense");
				result = delayPerItem;
			}
			else
			{
				if (aMultiplier < 1f && this._meleeDefenseEffector > MIN_EFFECTOR_VALUE)
				{
					if ((this.invulnerableToChanges & EMonsterStat.MeleeDefense) != EMonsterStat.MeleeDefense)
					{
						this._meleeDefenseEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Melee Defense");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Melee Defense Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Same rules as doAccuracyChange, for range attack.
		/// </summary>
		public float doRangeAtckChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._rangeAttackEffector < MAX_EFFECTOR_VALUE)
			{
				this._rangeAttackEffector *= aMultiplier;
				aImprovedStatsArr.Add("Range Attack");
				result = delayPerItem;
			}
			else
			{
				if (aMultiplier < 1f && this._rangeAttackEffector > MIN_EFFECTOR_VALUE)
				{
					if ((this.invulnerableToChanges & EMonsterStat.RangeAttack) != EMonsterStat.RangeAttack)
					{
						this._rangeAttackEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Range Attack");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Range Attack Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Same rules as doAccuracyChange, for range defense.
		/// </summary>
		public float doRangeDefChange(float aMultiplier, BetterList<string> aImprovedStatsArr, BetterList<string> aDecreasedStatsArr)
		{
			float result;
			if (aMultiplier > 1f && this._rangeDefenseEffector < MAX_EFFECTOR_VALUE)
			{
				this._rangeDefenseEffector *= aMultiplier;
				aImprovedStatsArr.Add("Range Defense");
				result = delayPerItem;
			}
			else
			{
				if (aMultiplier < 1f && this._rangeDefenseEffector > MIN_EFFECTOR_VALUE)
				{
					if ((this.invulnerableToChanges & EMonsterStat.RangeDefense) != EMonsterStat.RangeDefense)
					{
						this._rangeDefenseEffector *= aMultiplier;
						aDecreasedStatsArr.Add("Range Defense");
					}
					else
					{
						base.doCommentaryMessage(this.name + " is Invulnerable to Range Defense Changes", ECommentaryMessageType.StandardMessage);
					}
					result = delayPerItem;
				}
				else
				{
					result = 0f;
				}
			}
			return result;
		}
		/// <summary>
		/// Adds each flag from aFlag that is not already set. It collects the names of only the
		/// newly added flags and announces them. It returns true only if at least one flag was new,
		/// and only then does the caller add a delay.
		/// </summary>
		private bool doInvulnerableToChanges(EMonsterStat aFlag)
		{
			BetterList<string> statNames = new BetterList<string>();
			// Support is checked here even though no change method in this class reads its flag.
			// The names gathered here set the order of the message.
			if ((aFlag & EMonsterStat.RangeAttack) == EMonsterStat.RangeAttack && (this.invulnerableToChanges & EMonsterStat.RangeAttack) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.RangeAttack;
				statNames.Add("Range Attack");
			}
			if ((aFlag & EMonsterStat.RangeDefense) == EMonsterStat.RangeDefense && (this.invulnerableToChanges & EMonsterStat.RangeDefense) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.RangeDefense;
				statNames.Add("Range Defense");
			}
			if ((aFlag & EMonsterStat.Speed) == EMonsterStat.Speed && (this.invulnerableToChanges & EMonsterStat.Speed) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Speed;
				statNames.Add("Speed");
			}
			if ((aFlag & EMonsterStat.Support) == EMonsterStat.Support && (this.invulnerableToChanges & EMonsterStat.Support) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Support;
				statNames.Add("Support");
			}
			if ((aFlag & EMonsterStat.MeleeAttack) == EMonsterStat.MeleeAttack && (this.invulnerableToChanges & EMonsterStat.MeleeAttack) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.MeleeAttack;
				statNames.Add("Melee Attack");
			}
			if ((aFlag & EMonsterStat.MeleeDefense) == EMonsterStat.MeleeDefense && (this.invulnerableToChanges & EMonsterStat.MeleeDefense) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.MeleeDefense;
				statNames.Add("Melee Defense");
			}
			if ((aFlag & EMonsterStat.Accuracy) == EMonsterStat.Accuracy && (this.invulnerableToChanges & EMonsterStat.Accuracy) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Accuracy;
				statNames.Add("Accuracy");
			}
			if ((aFlag & EMonsterStat.Agility) == EMonsterStat.Agility && (this.invulnerableToChanges & EMonsterStat.Agility) == (EMonsterStat)0)
			{
				this.invulnerableToChanges |= EMonsterStat.Agility;
				statNames.Add("Agility");
			}
			bool result;
			if (statNames.size > 0)
			{
				// All eight checks must add a new flag in this one call. If any of those flags was
				// already set, the count stays below 8 and the names are listed instead.
				if (statNames.size == 8)
				{
					base.doCommentaryMessage(this.name + " Became Invulnerable to All Stat Damages", ECommentaryMessageType.StandardMessage);
				}
				else
				{
					base.doCommentaryMessage(this.name + " Became Invulnerable to " + this.createStatChangeString(statNames) + " Changes", ECommentaryMessageType.StandardMessage);
				}
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Works from the move's fields. Weakness removal adds no delay. Each stat method adds 0 or
		/// delayPerItem, and a newly granted invulnerability adds one more. Example: raising Speed
		/// and lowering Accuracy with nothing else gives 0.5 + 0.5 = 1.
		/// </summary>
		public float applyStatEffectsFromMove(MoveLibItem aItem, MoveQueueItem aMoveQueue)
		{
			float delay = 0f;
			BetterList<string> improvedStats = new BetterList<string>();
			BetterList<string> decreasedStats = new BetterList<string>();
			this.removeWeaknessTo(aItem.removesWeaknessesTo);
			// The order of these calls fixes the name order in the message: Accuracy, Agility,
			// Speed, Melee Defense, Range Attack, Range Defense, Melee Attack.
			delay += this.doDecisiveBlowsChange(aItem.decisiveBlowsChangeMultiplier);
			delay += this.doAccuracyChange(aItem.accuracyMultiplier, improvedStats, decreasedStats);
			delay += this.doAgilityChange(aItem.agilityMultiplier, improvedStats, decreasedStats);
			delay += this.doSpeedChange(aItem.speedChangeMultiplier, improvedStats, decreasedStats);
			delay += this.doMeleeDefChange(aItem.meleeDefenseMultiplier, improvedStats, decreasedStats);
			delay += this.doRangeAtckChange(aItem.rangeAttackMultiplier, improvedStats, decreasedStats);
			delay += this.doRangeDefChange(aItem.rangeDefenseMultiplier, improvedStats, decreasedStats);
			delay += this.doMeleeAtckChange(aItem.meleeAttackMultiplier, improvedStats, decreasedStats);
			// An animation plays only when all changes go one way. Mixed changes get a combined
			// message with no animation.
			if (improvedStats.size > 0 && decreasedStats.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(improvedStats) + " Rose", ECommentaryMessageType.StandardMessage);
				base.doStatRaisingAnim();
			}
			else if (decreasedStats.size > 0 && improvedStats.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(decreasedStats) + " Fell", ECommentaryMessageType.StandardMessage);
				base.doStatLoweringAnim();
			}
			else if (improvedStats.size > 0 && decreasedStats.size > 0)
			{
				// Each createStatChangeString call adds the monster name, so the name appears
				// twice, e.g. "X Speed Rose and X Accuracy Fell".
				base.doCommentaryMessage(this.createStatChangeString(improvedStats) + " Rose and " + this.createStatChangeString(decreasedStats) + " Fell", ECommentaryMessageType.StandardMessage);
			}
			if (this.doInvulnerableToChanges(aItem.addsInvulnerabilityStatTo))
			{
				delay += delayPerItem;
			}
			return delay;
		}
		/// <summary>
		/// The flags are turned into element types by ElementalLibrary. A value of 0 or below does
		/// nothing.
		/// </summary>
		public void removeWeaknessTo(int aBinaryValue)
		{
			if (aBinaryValue > 0)
			{
				BetterList<ElementalType> elementsFromFlags = ElementalLibrary.REF.getElementsFromFlags(aBinaryValue);
				for (int i = 0; i < elementsFromFlags.size; i++)
				{
					// A per-element message appears only when addRemovedWeakness reports true. It
					// is suppressed for the value 255, which gets the single summary message below
					// instead.
					if (this.addRemovedWeakness(elementsFromFlags[i]) && aBinaryValue != 255)
					{
						base.doCommentaryMessage(this.name + " is no longer Vulnerable to any Moves of " + elementsFromFlags[i].Name + " Type!", ECommentaryMessageType.StandardMessage);
					}
				}
				// This summary is shown whenever the value is 255, whether or not any element was
				// newly removed.
				if (aBinaryValue == 255)
				{
					base.doCommentaryMessage(this.name + " is no longer Vulnerable to any Move Type!", ECommentaryMessageType.StandardMessage);
				}
			}
		}
		/// <summary>
		/// Same sequence as the MoveLibItem overload. Only the item field names differ, including
		/// invulnerableToStatChange for the invulnerability flags.
		/// </summary>
		public float applyStatEffectsFromMove(Items.BattleBoostItem aItem, MoveQueueItem aMoveQueue)
		{
			float delay = 0f;
			BetterList<string> improvedStats = new BetterList<string>();
			BetterList<string> decreasedStats = new BetterList<string>();
			this.removeWeaknessTo(aItem.removesWeaknessesTo);
			delay += this.doDecisiveBlowsChange(aItem.decisiveBlowsChangeMultiplier);
			delay += this.doAccuracyChange(aItem.accuracyMultiplier, improvedStats, decreasedStats);
			delay += this.doAgilityChange(aItem.agilityMultiplier, improvedStats, decreasedStats);
			delay += this.doSpeedChange(aItem.speedMulti, improvedStats, decreasedStats);
			delay += this.doMeleeDefChange(aItem.meleeDefMulti, improvedStats, decreasedStats);
			delay += this.doRangeAtckChange(aItem.rangeAtckMulti, improvedStats, decreasedStats);
			delay += this.doRangeDefChange(aItem.rangeDefMulti, improvedStats, decreasedStats);
			delay += this.doMeleeAtckChange(aItem.meleeAtckMulti, improvedStats, decreasedStats);
			if (improvedStats.size > 0 && decreasedStats.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(improvedStats) + " Rose", ECommentaryMessageType.StandardMessage);
				base.doStatRaisingAnim();
			}
			else if (decreasedStats.size > 0 && improvedStats.size == 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(decreasedStats) + " Fell", ECommentaryMessageType.StandardMessage);
				base.doStatLoweringAnim();
			}
			else if (improvedStats.size > 0 && decreasedStats.size > 0)
			{
				base.doCommentaryMessage(this.createStatChangeString(improvedStats) + " Rose and " + this.createStatChangeString(decreasedStats) + " Fell", ECommentaryMessageType.StandardMessage);
			}
			if (this.doInvulnerableToChanges(aItem.invulnerableToStatChange))
			{
				delay += delayPerItem;
			}
			return delay;
		}
		/// <summary>
		/// Speed stays a float, so the effector applies without truncation, unlike the integer
		/// stats below.
		/// </summary>
		public override float speed
		{
			get
			{
				return this._speedEffector * base.speed;
			}
		}
		/// <summary>
		/// The cast to int truncates toward zero. Example: effector 0.75 with base 45 gives 33.75,
		/// returned as 33.
		/// </summary>
		public override int agility
		{
			get
			{
				return (int)(this._agilityEffector * base.agility);
			}
		}
		public override int rangeAttack
		{
			get
			{
				return (int)(this._rangeAttackEffector * base.rangeAttack);
			}
		}
		public override int rangeDefense
		{
			get
			{
				return (int)(this._rangeDefenseEffector * base.rangeDefense);
			}
		}
		public override int meleeDefense
		{
			get
			{
				// Writes a debug line with the monster name, effector and base value every time
				// this property is read.
				BattleBase.DebugText(string.Concat(new object[]
				{
					"BattleMonsterWithBattleEffects->Getting Melee Defence (",
					this.monster.name,
					") : ",
					this._meleeDefenseEffector,
					" / ",
					base.meleeDefense
				}));
				// Truncates like the other integer stats. Example: 1.5 times 27 is 40.5, returned
				// as 40.
				return (int)(this._meleeDefenseEffector * base.meleeDefense);
			}
		}
		public override int meleeAttack
		{
			get
			{
				return (int)(this._meleeAttackEffector * base.meleeAttack);
			}
		}
		public override int accuracy
		{
			get
			{
				return (int)(this._accuracyEffector * base.accuracy);
			}
		}
	}
}
