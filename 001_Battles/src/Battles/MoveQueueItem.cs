/*
 * Represents one queued battle action (a chosen move, a bait throw or an item use) with its speed,
 * targets and a phase status that callers step through. Each step goes through
 * advanceMoveQueueFromState, which changes status only when it matches the caller's expected phase
 * and then raises onMoveQueueItemChange. The phases run Start, ChangeToOtherMove, AttackAnimation,
 * HPHits, HPHitsPassiveEffects, StatusEffects, HPBoosts, StatusBoosts, StatEffectors and
 * MoveBackToPosition. From there they loop to Start while hits remain, or end with
 * InflictMyEffects, EndMoveQueuePassiveEffects and Finish. A listener should be subscribed before
 * stepping, since each step logs an error without one.
 */
using UnityEngine;
using Items;

namespace Battles
{
	public class MoveQueueItem
	{
		public delegate void OnMoveQueueItemStatusChange();
		public event OnMoveQueueItemStatusChange onMoveQueueItemChange;
		
		/// <summary>
		/// True when any handler is subscribed; advancing or skipping without one logs an error
		/// instead of notifying.
		/// </summary>
		public bool hasMoveQueueListener {
			get {
				return this.onMoveQueueItemChange != null;
			}
		}
		private float _speed;
		/// <summary>
		/// float.MinValue marks "no forced speed", so moveSpeed uses the selected move's speed only
		/// while this field keeps that value.
		/// </summary>
		private float _forcedSpeed = float.MinValue;
		private SelectedMoveData _move;
		private MoveLibItem _useThisMove = null;
		/// <summary>
		/// Set only through the moveData setter; when non-null it overrides both other move
		/// sources.
		/// </summary>
		private MoveLibItem _replaceWithThisMove; 
		public  EMoveQueueItemStatus      status;
		public  ETeamPosition             targetTeam;
		public  EMonsterPos               targetMonster;
		public  BattleTeam                actioningTeam;
		public  EMonsterPos               actionPosition;
		public  ItemBait                  baitItem;
		public  monsters.EMonsterCatchResult baitResult;
		public  bool                      followOnMove;
		public  ITMItem                   usedItem;
		/// <summary>
		/// Hits still to perform; ChangeToOtherMove takes one off per pass, and MoveBackToPosition
		/// loops back to Start while any remain.
		/// </summary>
		public  byte                       timesToHit;
		public  byte                      maxTimesToHit;

		private BattleMonsterWithMoves _actionMonster;
		public bool                                     firstHit = true;
		public BetterList<BattleMonster>                hitMonsters = new BetterList<BattleMonster>();
		public BetterList<BattleMonster>                targettedMonster = new BetterList<BattleMonster>();

		/// <summary>
		/// The only constructor that sets timesToHit, to a single hit; the others leave it at 0
		/// until setTimesToHit runs.
		/// </summary>
		public MoveQueueItem(float aSpeed, SelectedMoveData aMoveData, ETeamPosition aTargetTeam, EMonsterPos aTargetMonster, BattleMonsterWithMoves aActionMonster, EMonsterPos aActionMonsterPosition)
		{
			this._speed = aSpeed;
			this._move = aMoveData;
			_actionMonster = aActionMonster;
			this.targetTeam = aTargetTeam;
			this.targetMonster = aTargetMonster;
			this.actionPosition = aActionMonsterPosition;
			this.timesToHit = 1;
			this.firstHit = true;
		}

		/// <summary>
		/// No actioning monster is set here, so actioningMonster must be assigned before
		/// setTimesToHit runs for a multi-hit move.
		/// </summary>
		public MoveQueueItem(float aSpeed, MoveLibItem aMoveData, ETeamPosition aTargetTeam, EMonsterPos aTargetMonster, EMonsterPos aActionMonsterPosition)
		{
			this._forcedSpeed = aSpeed;
			this._useThisMove = aMoveData;
			this.targetTeam = aTargetTeam;
			this.targetMonster = aTargetMonster;
			this.actionPosition = aActionMonsterPosition;
			this.firstHit = true;
		}

		public MoveQueueItem(ItemBait aBait, monsters.EMonsterCatchResult aResult)
		{
			this._forcedSpeed = float.MaxValue;
			this._useThisMove = null;
			this.targetTeam = ETeamPosition.RightTeam;
			this.targetMonster = EMonsterPos.Unset;
			this.actionPosition = EMonsterPos.Unset;
			this.baitItem = aBait;
			this.baitResult = aResult;
			this.firstHit = true;
		}

		public MoveQueueItem(ITMItem aItem, BattleMonsterWithMoves aActionMonster)
		{
			_actionMonster = aActionMonster;
			this._forcedSpeed = float.MaxValue;
			this._useThisMove = null;
			this.targetTeam = ETeamPosition.RightTeam;
			this.targetMonster = EMonsterPos.Unset;
			this.actionPosition = EMonsterPos.Unset;
			this.usedItem = aItem;
			this.firstHit = true;
		}

		/// <summary>
		/// With no move and a float.MaxValue speed, moveData returns null and moveSpeed returns
		/// float.MaxValue.
		/// </summary>
		public MoveQueueItem()
		{
			this._speed = float.MaxValue;
			this._move = null;
			this.firstHit = true;
		}

		/// <summary>
		/// Rolls the hit count for multi-hit moves. It scales the minimum by the monster's
		/// multiplier, rounds up, caps the result at the maximum, then adds a random share of the
		/// remaining gap. Example: min 2, max 5 and multiplier 1.5 give ceil(3) = 3; the gap is 2,
		/// and a random value of 0.3 adds ceil(0.6) = 1, for 4 hits.
		/// </summary>
		public void setTimesToHit()
		{
			if (this.moveData != null && moveData.minHitsPerTurn > 1)
			{
				this.timesToHit = (byte)Mathf.Ceil(moveData.minHitsPerTurn * _actionMonster.minMultihitMultiplier);
				if (this.timesToHit > moveData.maxHitsPerTurn)
				{
					this.timesToHit = moveData.maxHitsPerTurn;
				}
				int dif = moveData.maxHitsPerTurn - timesToHit;
				if (dif > 0)
				{ 
					this.timesToHit += (byte)Mathf.Ceil(BattleRandomizer.random * dif);
				}
				// maxTimesToHit keeps the rolled total, while timesToHit counts down as hits are
				// made.
				this.maxTimesToHit = this.timesToHit;
			}
			else
			{ 
				this.timesToHit = 1;			
			}
		}

		/// <summary>
		/// Skips a monster already in the list (compared with ==), so each monster appears once
		/// however often it is targeted.
		/// </summary>
		public void addTargettedMonster(BattleMonster aMonster)
		{
			for (int i = 0; i < this.targettedMonster.size; ++i)
			{
				if (this.targettedMonster [i] == aMonster)
				{
					return;
				}
			}
			this.targettedMonster.Add(aMonster);
		}

		
		
		/// <summary>
		/// Same duplicate check as addTargettedMonster, applied to the monsters actually hit.
		/// </summary>
		public void addHitMonster(BattleMonster aMonster)
		{
			for (int i = 0; i < this.hitMonsters.size; ++i)
			{
				if (this.hitMonsters [i] == aMonster)
				{
					return;
				}
			}
			this.hitMonsters.Add(aMonster);
		}
		
		public BattleMonsterWithMoves actioningMonster
		{
			get
			{
				return this._actionMonster;
			}
			set
			{
				this._actionMonster = value;
			}
		}
		
		/// <summary>
		/// Picks the move in priority order: a replacement set through this setter, then the move
		/// given at construction, then the selected move's data, else null. Assigning null clears
		/// the replacement, so the earlier sources show through again.
		/// </summary>
		public MoveLibItem moveData
		{
			get
			{
				if (_replaceWithThisMove != null) 
				{
					return _replaceWithThisMove;
				}
				if (_useThisMove != null)
				{
					return this._useThisMove;
				}
				
				if (this._move != null)
				{
					return this._move.moveData;
				}
				
				return null;
			}
			
			set
			{
				this._replaceWithThisMove = value;
			}
		}

		/// <summary>
		/// Jumps straight to Finish, so the item's remaining phases, including InflictMyEffects and
		/// EndMoveQueuePassiveEffects, are not reached through normal steps.
		/// </summary>
		public EMoveQueueItemStatus skipToFinish()
		{
			this.status = EMoveQueueItemStatus.Finish;
			if (this.onMoveQueueItemChange != null)
			{
				this.onMoveQueueItemChange();
			}
			else {
				Debug.LogError("Skipping to finish when no onMoveQueueItemChange was registered");
			}
			return this.status;
		}
		
		/// <summary>
		/// If the expected state no longer matches, the call changes nothing and returns the
		/// current status, so repeated calls for one phase advance it only once. Before each real
		/// step, the commentary manager's passive effect and monster are cleared.
		/// </summary>
		public EMoveQueueItemStatus advanceMoveQueueFromState(EMoveQueueItemStatus aState)
		{
			if (this.status == aState) 
			{	
				CommentaryManager.REF.passiveEffect = null;
				CommentaryManager.REF.battleMonster = null;
				advanceMoveQueue();
			}
			return this.status;
		}
		
		/// <summary>
		/// A finished item returns at once without raising the event. StatusEffects goes to
		/// HPBoosts and HPBoosts to StatusBoosts, so the case order below is not the run order.
		/// </summary>
		EMoveQueueItemStatus advanceMoveQueue()
		{
			if (this.status == EMoveQueueItemStatus.Finish)
			{
				Debug.Log("Trying to advance finished move queue");
				return EMoveQueueItemStatus.Finish;
			}

			switch (this.status)
			{
			case EMoveQueueItemStatus.Start: 
				this.status = EMoveQueueItemStatus.ChangeToOtherMove;
				break;
			case EMoveQueueItemStatus.ChangeToOtherMove:
				--this.timesToHit;
				this.status = EMoveQueueItemStatus.AttackAnimation;
				break;
			case EMoveQueueItemStatus.AttackAnimation: 
				this.status = EMoveQueueItemStatus.HPHits;
				break;			
			case EMoveQueueItemStatus.HPHits: 
				this.status = EMoveQueueItemStatus.HPHitsPassiveEffects;
				break;		
			case EMoveQueueItemStatus.HPHitsPassiveEffects: 
				this.status = EMoveQueueItemStatus.StatusEffects;
				break;
			case EMoveQueueItemStatus.HPBoosts: 
				this.status = EMoveQueueItemStatus.StatusBoosts;
				break;
			case EMoveQueueItemStatus.StatusEffects: 
				this.status = EMoveQueueItemStatus.HPBoosts;
				break;
			case EMoveQueueItemStatus.MoveBackToPosition:
				// While hits remain, the phases restart for another hit instead of moving on to the
				// end-of-move effects.
				if (this.timesToHit > 0)
				{
					this.status = EMoveQueueItemStatus.Start;
				}
				else
				{
					this.status = EMoveQueueItemStatus.InflictMyEffects;
				}
				break;
			case EMoveQueueItemStatus.InflictMyEffects:
				this.status = EMoveQueueItemStatus.EndMoveQueuePassiveEffects;
				break;
			case EMoveQueueItemStatus.EndMoveQueuePassiveEffects:
				this.status = EMoveQueueItemStatus.Finish;
				break;
			case EMoveQueueItemStatus.StatusBoosts:
				this.status = EMoveQueueItemStatus.StatEffectors;
				break;
			case EMoveQueueItemStatus.StatEffectors:
				this.status = EMoveQueueItemStatus.MoveBackToPosition;
				break;

			// An unknown status is logged and left unchanged, but listeners are still notified.
			default:
				Debug.LogError("Unknown state: " + this.status);
				break;
			}
			if (this.onMoveQueueItemChange != null)
			{
				this.onMoveQueueItemChange();
			}
			else
			{
				Debug.LogError("Advancing move queue without a listener");
			}
			
			return this.status;
		}
		
		/// <summary>
		/// Clears the selected move and base speed; after this, moveData only returns a replacement
		/// or a move given at construction.
		/// </summary>
		public void cleanUp()
		{
			this._move = null;
			this._speed = 0;
		}
		
		public float moveSpeed
		{
			get {
				// A speed given at construction (an opponent's move, a bait, an item) comes first.
				// After cleanUp, or for items built without selected move data, this returns
				// float.MaxValue.
				if (_forcedSpeed != float.MinValue)
				{
					return _forcedSpeed;
				}

				if (_move == null || _move.moveData == null)
				{
					return float.MaxValue;
				}
				return this._speed * this._move.moveData.moveSpeedMultiplier;
			}
		}
	}
}
