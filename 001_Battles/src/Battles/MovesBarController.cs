using System;
using UnityEngine;

namespace Battles
{
	/// <summary>
	/// The moves bar: the four moves of the monster choosing, as buttons; a click (or a
	/// conversation's auto-select) tells onMoveChosen which.
	/// </summary>
	public class MovesBarController : MonoBehaviour
	{
		public delegate void OnMoveChosen(int aIndex);
		public event OnMoveChosen onMoveChosen;

		public MoveButtonScript[] moves;
		private bool _show;

		void Awake()
		{
			for (int i = 0; i < moves.Length; i++)
			{
				UIEventListener.Get(moves[i].gameObject).onClick += onMoveClicked;
			}
		}

		// While hidden, the bar takes no clicks.
		public bool show
		{
			set { _show = value; }
		}

		public void setMonsterMoves(BattleMonster aMonster)
		{
			for (int i = 0; i < moves.Length; i++)
			{
				moves[i].initFromMove(aMonster.monster.selectedMoves[i], aMonster.monster);
			}
		}

		private void onMoveClicked(GameObject aButton)
		{
			if (_show)
				AutoSelectMove(Array.IndexOf(moves, aButton.GetComponent<MoveButtonScript>()));
		}

		public void AutoSelectMove(int aIndex)
		{
			if (aIndex >= 0 && aIndex < moves.Length && moves[aIndex].isLit && onMoveChosen != null)
				onMoveChosen(aIndex);
		}
	}
}
