using System.Collections;
using Items;
using UnityEngine;

namespace Battles
{
	/// <summary>
	/// Runs a turn's move queue: fastest move first, each through the phases of MoveQueueItem, with
	/// a commentary line for what happens. A phase that shows something waits before the next.
	/// </summary>
	public class BattleControllerWithMoveQueue : BattleControllerWithInterface
	{
		public const float PHASE_TIME = 0.5f;

		// The turn being fought, counted from 1.
		public static int MOVE_TURN;

		protected BattleTeam _playerTeam;
		protected BattleTeam _opponentTeam;
		protected BattleMonster _caughtMonster;

		protected void addToQueue(MoveQueueItem aItem)
		{
			if (_moveQueue == null)
				_moveQueue = new BetterList<MoveQueueItem>();
			_moveQueue.Add(aItem);
		}

		/// <summary>
		/// Fastest first; at equal speed, the team first in the battle's set-up, then the monster
		/// first in its team, so both sides of an online battle run the same order. The hits of
		/// each move are then rolled in that order.
		/// </summary>
		protected void runMoveQueue()
		{
			_moveQueue.Sort((a, b) => a.moveSpeed != b.moveSpeed ? b.moveSpeed.CompareTo(a.moveSpeed) : order(a).CompareTo(order(b)));
			for (int i = 0; i < _moveQueue.size; i++)
			{
				if (_moveQueue[i].actioningMonster != null && _moveQueue[i].baitItem == null && _moveQueue[i].usedItem == null)
					_moveQueue[i].setTimesToHit();
			}
			nextInQueue();
		}

		private int order(MoveQueueItem aItem)
		{
			BattleMonster monster = aItem.actioningMonster as BattleMonster;
			if (monster == null)
				return -1;
			return BattleInit.REF.teams.IndexOf(monster.team.initTeam) * 10 + monster.team.monstersAsBattleMonster.IndexOf(monster);
		}

		private void nextInQueue()
		{
			if (_currentItem != null)
			{
				_currentItem.onMoveQueueItemChange -= onPhase;
				_currentItem.cleanUp();
				_moveQueue.RemoveAt(0);
				_currentItem = null;
			}
			if (_moveQueue.size == 0 || _caughtMonster != null || _playerTeam.defeated || _opponentTeam.defeated)
			{
				_moveQueue.Clear();
				onQueueFinished();
				return;
			}
			_currentItem = _moveQueue[0];
			_currentItem.onMoveQueueItemChange += onPhase;
			_currentItem.advanceMoveQueueFromState(EMoveQueueItemStatus.Start);
		}

		// The queue is done: the battle goes on to the next turn or ends.
		protected virtual void onQueueFinished()
		{
		}

		private BattleTeam teamAt(ETeamPosition aPosition)
		{
			return aPosition == ETeamPosition.LeftTeam ? _playerTeam : _opponentTeam;
		}

		private IEnumerator advanceAfter(MoveQueueItem aItem, EMoveQueueItemStatus aStatus, float aSeconds)
		{
			yield return new WaitForSeconds(aSeconds);
			aItem.advanceMoveQueueFromState(aStatus);
		}

		// Does what the phase just entered does, then moves the item on.
		private void onPhase()
		{
			MoveQueueItem item = _currentItem;
			BattleMonster me = (BattleMonster)item.actioningMonster;
			MoveLibItem move = item.moveData;
			EMoveQueueItemStatus status = item.status;
			switch (status)
			{
			case EMoveQueueItemStatus.Start:
				break;
			case EMoveQueueItemStatus.ChangeToOtherMove:
				if (item.baitItem != null || item.usedItem != null)
				{
					useItem(item, me);
					item.skipToFinish();
					return;
				}
				if (item.firstHit)
				{
					if (!me.isAwake || !me.canAct())
					{
						item.skipToFinish();
						return;
					}
					MoveLibItem paid = me.affordableMove(move);
					if (paid != move)
					{
						// Struggle, for a monster short of energy, strikes an opponent once.
						item.moveData = paid;
						item.setTimesToHit();
						if (move.isBoost)
							item.targetTeam = me.team.position == ETeamPosition.LeftTeam ? ETeamPosition.RightTeam : ETeamPosition.LeftTeam;
					}
					me.monster.energy = me.monster.energy - paid.energy;
					me.doCommentaryMessage(me.name + " used " + paid.Name, ECommentaryMessageType.StandardMessage);
					item.firstHit = false;
				}
				BattleTeam targets = teamAt(item.targetTeam);
				BattleMonster target = targets.awakeTarget(targets.monsterAt(item.targetMonster));
				if (target == null)
				{
					item.skipToFinish();
					return;
				}
				item.targettedMonster.Clear();
				item.hitMonsters.Clear();
				item.addTargettedMonster(target);
				break;
			case EMoveQueueItemStatus.AttackAnimation:
				StartCoroutine(pauseForAttack(item, PHASE_TIME));
				return;
			case EMoveQueueItemStatus.HPHits:
				for (int i = 0; i < item.targettedMonster.size; i++)
				{
					BattleMonster targetted = item.targettedMonster[i];
					if (move.isBoost)
					{
						item.addHitMonster(targetted);
					}
					else if (me.rollHit(move, targetted))
					{
						item.addHitMonster(targetted);
						// A move without power only carries its effects.
						if (move.power > 0)
						{
							bool decisive;
							int damage = me.damageTo(move, targetted, out decisive);
							me.doCommentaryMessage((decisive ? "Decisive Blow! " : string.Empty) + targetted.name + " Took " + damage + " Damage", ECommentaryMessageType.StandardMessage);
							targetted.takeDamage(damage);
						}
					}
					else
					{
						me.doCommentaryMessage(me.name + " Missed " + targetted.name, ECommentaryMessageType.StandardMessage);
					}
				}
				break;
			case EMoveQueueItemStatus.HPHitsPassiveEffects:
				if (!move.isBoost && item.hitMonsters.size > 0 && me.passivePowerFor(move) > 1f)
				{
					CommentaryManager.REF.passiveEffect = me.monster.passiveEffect;
					me.doCommentaryMessage(me.name + "'s " + move.Name + " was Powered Up", ECommentaryMessageType.StandardMessage);
				}
				break;
			case EMoveQueueItemStatus.StatusEffects:
				for (int i = 0; i < item.hitMonsters.size && !move.isBoost; i++)
				{
					if (item.hitMonsters[i].isAwake)
						item.hitMonsters[i].rollStatusEffects(move);
				}
				break;
			case EMoveQueueItemStatus.HPBoosts:
				for (int i = 0; i < item.hitMonsters.size && move.isBoost; i++)
				{
					item.hitMonsters[i].heal(move.power);
				}
				break;
			case EMoveQueueItemStatus.StatusBoosts:
				for (int i = 0; i < item.hitMonsters.size && move.isBoost; i++)
				{
					BattleMonster cured = item.hitMonsters[i];
					if (cured.monster.lingeringEffects.count > 0)
					{
						cured.monster.lingeringEffects.removePostBattleStatusEffects();
						cured.doCommentaryMessage(cured.name + "'s Status Effects were Cured", ECommentaryMessageType.StandardMessage);
					}
				}
				break;
			case EMoveQueueItemStatus.StatEffectors:
				float delay = 0f;
				for (int i = 0; i < item.hitMonsters.size; i++)
				{
					if (item.hitMonsters[i].isAwake)
						delay += item.hitMonsters[i].applyStatEffectsFromMove(move, item);
				}
				StartCoroutine(advanceAfter(item, status, delay));
				return;
			case EMoveQueueItemStatus.InflictMyEffects:
				me.sufferLingeringEffects();
				break;
			case EMoveQueueItemStatus.EndMoveQueuePassiveEffects:
				PassiveEffect end = me.monster.passiveEffect;
				if (end != null && end.applyAt == EWhenToApply.AtEndOfMoveQueue && end.HPPercentage > 0 && me.isAwake)
				{
					CommentaryManager.REF.passiveEffect = end;
					me.heal((int)(me.monster.MaxHP * end.HPPercentage / 100f));
				}
				break;
			case EMoveQueueItemStatus.Finish:
				nextInQueue();
				return;
			}
			item.advanceMoveQueueFromState(status);
		}

		/// <summary>
		/// A bait thrown at a wild monster catches it or not; an item is used on the monster whose
		/// turn it takes, a battle boost raising its stats.
		/// </summary>
		private void useItem(MoveQueueItem aItem, BattleMonster aUser)
		{
			if (aItem.baitItem != null)
			{
				BattleMonster wild = aItem.targettedMonster[0];
				aUser.doCommentaryMessage("Threw a " + aItem.baitItem.Name() + " at " + wild.name, ECommentaryMessageType.StandardMessage);
				wild.createCaughtAnimEffect(aItem.baitResult == monsters.EMonsterCatchResult.Caught ? 3 : 1);
				if (aItem.baitResult == monsters.EMonsterCatchResult.Caught)
				{
					wild.monster.ownershipStatus = EOwnershipStatus.Owned;
					wild.monster.ownersName = string.Empty;
					PlayerMain.REF.addMonster(wild.monster);
					_caughtMonster = wild;
				}
				else
				{
					wild.doCommentaryMessage(wild.name + " Broke Free!", ECommentaryMessageType.StandardMessage);
				}
				return;
			}
			aUser.doCommentaryMessage(aUser.name + " used " + aItem.usedItem.Name(), ECommentaryMessageType.StandardMessage);
			BattleBoostItem boost = aItem.usedItem as BattleBoostItem;
			if (boost != null)
				aUser.applyStatEffectsFromMove(boost, aItem);
			else
				aUser.monster.consumeItem(aItem.usedItem, true);
		}
	}
}
