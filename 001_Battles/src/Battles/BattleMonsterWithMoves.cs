using System;
using Items;
using UnityEngine;

namespace Battles
{
	/// <summary>
	/// The rules of a monster's moves in battle: whether a move hits, how much it does, the status
	/// effects it leaves, heals and rests. All rolls come from BattleRandomizer, so an online
	/// battle rolls alike on both sides.
	/// </summary>
	public class BattleMonsterWithMoves : BattleMonsterWithBattleEffects
	{
		// Scales a multi-hit move's minimum number of hits.
		public float minMultihitMultiplier = 1f;

		// The move chosen for this turn.
		public SelectedMoveData chosenMove;

		public bool isAwake
		{
			get { return monster.restingStatus == ERestingStatus.Awake && monster.hp > 0; }
		}

		// The move this monster can pay for: the struggle move when energy is short.
		public MoveLibItem affordableMove(MoveLibItem aMove)
		{
			return aMove.energy <= monster.energy ? aMove : MovesLib.REF.struggleMove;
		}

		/// <summary>
		/// A hit lands with the move's accuracy (percent), scaled by the attacker's accuracy against
		/// the target's agility: equal stats give the move's own accuracy.
		/// </summary>
		public bool rollHit(MoveLibItem aMove, BattleMonsterWithMoves aTarget)
		{
			float chance = aMove.accuracy / 100f * 2f * accuracy / Math.Max(1, accuracy + aTarget.agility);
			return BattleRandomizer.random < Mathf.Clamp(chance, 0.05f, 1f);
		}

		/// <summary>
		/// The move's power times the attacker's attack over the target's defence (melee or ranged
		/// as the move is), a quarter of it, at least 1; the attacker's passive effect may raise it
		/// and a decisive blow doubles it.
		/// </summary>
		public int damageTo(MoveLibItem aMove, BattleMonsterWithMoves aTarget, out bool aDecisive)
		{
			bool ranged = aMove.rangedStatus == ERangedStatus.Ranged;
			float attack = ranged ? rangeAttack : meleeAttack;
			float defence = ranged ? aTarget.rangeDefense : aTarget.meleeDefense;
			float damage = aMove.power * attack / Math.Max(1f, defence) / 4f;
			damage *= passivePowerFor(aMove);
			aDecisive = BattleRandomizer.random < aMove.criticalHitChance / 100f * criticalHitChanceMultiplier;
			if (aDecisive)
				damage *= 2f;
			return Math.Max(1, (int)Math.Ceiling(damage));
		}

		// What the passive effect multiplies the move's power by: only an effect that applies when
		// attacking with a move of its type changes it.
		public float passivePowerFor(MoveLibItem aMove)
		{
			PassiveEffect effect = monster.passiveEffect;
			if (effect == null || effect.applyAt != EWhenToApply.WhenAttackingWithMoveType)
				return 1f;
			return effect.getEffectOnAttackPower(aMove.rangedStatus, aMove.elementType);
		}

		// Takes the damage; at no HP left the monster rests for the rest of the battle.
		public void takeDamage(int aDamage)
		{
			monster.hp = Math.Max(0f, monster.hp - aDamage);
			if (monster.hp <= 0)
			{
				monster.restingStatus = ERestingStatus.BattleRest;
				doCommentaryMessage(name + " Fainted!", ECommentaryMessageType.StandardMessage);
			}
		}

		// Rolls each status the move may leave; returns the ones now on this monster.
		public BetterList<EStatusEffects> rollStatusEffects(MoveLibItem aMove)
		{
			float[] chances = { aMove.flinchPercent, aMove.confusionPercent, aMove.poisonPercent, aMove.freezePercent, aMove.paralyzePercent, aMove.burnPercent, aMove.sleepPercent };
			BetterList<EStatusEffects> added = new BetterList<EStatusEffects>();
			for (int i = 0; i < chances.Length; i++)
			{
				EStatusEffects effect = (EStatusEffects)(i + 1);
				if (chances[i] > 0 && !monster.lingeringEffects.hasEffect(effect) && BattleRandomizer.random < chances[i] / 100f)
				{
					monster.lingeringEffects.addEffect(effect);
					showStatusEffect(effect);
					added.Add(effect);
					doCommentaryMessage(name + " is Affected by " + effect + "!", ECommentaryMessageType.StandardMessage);
				}
			}
			return added;
		}

		// A boost move heals its target by its power; returns the HP gained.
		public int heal(int aAmount)
		{
			float before = monster.hp;
			monster.hp = monster.hp + aAmount;
			int gained = (int)(monster.hp - before);
			if (gained > 0)
				doCommentaryMessage(name + " Recovered " + gained + " HP", ECommentaryMessageType.StandardMessage);
			return gained;
		}

		// Poison and burn cost an eighth of the maximum HP at the end of the monster's move.
		public void sufferLingeringEffects()
		{
			foreach (EStatusEffects effect in new EStatusEffects[] { EStatusEffects.Poison, EStatusEffects.Burn })
			{
				if (isAwake && monster.lingeringEffects.hasEffect(effect))
				{
					int damage = Math.Max(1, monster.MaxHP / 8);
					doCommentaryMessage(name + " is Hurt by " + effect + " for " + damage, ECommentaryMessageType.StandardMessage);
					takeDamage(damage);
				}
			}
		}

		// Asleep, frozen or flinching monsters miss their move; each of these lasts one move.
		public bool canAct()
		{
			foreach (EStatusEffects effect in new EStatusEffects[] { EStatusEffects.Sleep, EStatusEffects.Freeze, EStatusEffects.Flinch })
			{
				if (monster.lingeringEffects.hasEffect(effect))
				{
					doCommentaryMessage(name + " cannot Move: " + effect, ECommentaryMessageType.StandardMessage);
					monster.lingeringEffects.removeEffect(effect);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A bait's chance: the breed's catch rate (percent) times the bait's strength, better the
		/// weaker the wild monster is.
		/// </summary>
		public monsters.EMonsterCatchResult rollCatch(ItemBait aBait)
		{
			float chance = monster.monsterBreedRef.catchRate / 100f * aBait.ballStrength * (1f - monster.HpAsPercentage / 2f);
			return BattleRandomizer.random < chance ? monsters.EMonsterCatchResult.Caught : monsters.EMonsterCatchResult.BrokeFree;
		}
	}
}
