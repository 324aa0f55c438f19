using UnityEngine;

namespace MonsterTrees
{
	/// <summary>
	/// A move of a monster's tree in full: one move point unlocks it or raises its level by one,
	/// and an unlocked move can be equipped; closing tells onClosePopup.
	/// </summary>
	public class MoveInformationPopup : MonoBehaviour
	{
		public delegate void OnClosePopUp();
		public event OnClosePopUp onClosePopup;

		public TweenAlpha alphaTweener;
		public UILabel moveName;
		public UILabel moveDetails;
		public UILabel unlockLevel;
		public UILabel result;

		private MoveTreeCompletionDataRow _move;
		private MonsterDataMain _monster;

		public void initMove(MoveTreeCompletionDataRow aMove, MonsterDataMain aMonster)
		{
			_move = aMove;
			_monster = aMonster;
			moveName.text = aMove.moveData.Name;
			moveDetails.text = "Power: " + aMove.moveData.power + "  Energy: " + aMove.moveData.energy + "  Type: " + aMove.moveData.elementType.Name;
			unlockLevel.text = "Level " + aMove.currentUnlockLevel;
			result.text = string.Empty;
		}

		// Spends a move point on the move: it unlocks, or goes up a level.
		public void onUnlock()
		{
			EMoveTreeUnlockFailureReason reason = _move.canUnlock(_monster.evolutionLevel, _monster.level, _monster.monsterBreedRef.maxEvolutionLevel);
			if (_monster.movePointsAvailable <= 0)
			{
				result.text = "No Move Points Left";
				return;
			}
			if (reason != EMoveTreeUnlockFailureReason.Success)
			{
				result.text = reason.ToString();
				return;
			}
			_move.currentUnlockLevel++;
			PlayerMain.REF.saveMonsters();
			initMove(_move, _monster);
			result.text = _move.moveData.Name + " is now Level " + _move.currentUnlockLevel;
		}

		// Equips the unlocked move in the first free slot, or in place of the last one.
		public void onEquip()
		{
			BetterList<SelectedMoveData> moves = _monster.selectedMoves;
			int slot = moves.size - 1;
			for (int i = moves.size - 1; i >= 0; i--)
			{
				if (moves[i].moveData == _move.moveData)
				{
					result.text = "Already Equipped";
					return;
				}
				if (!moves[i].validMove)
					slot = i;
			}
			if (!_move.canBeSelected)
			{
				result.text = "Unlock it First";
				return;
			}
			moves[slot].setMove(EMoveUnlockType.Manual, _move);
			result.text = _move.moveData.Name + " Equipped";
		}

		public void onClose()
		{
			gameObject.SetActive(false);
			if (onClosePopup != null)
				onClosePopup();
		}
	}
}
