using UnityEngine;

namespace ManageMonster
{
	/// <summary>
	/// The manage-monster scene: the monster handed over in changeMoveMonster (the player's first
	/// when none is), its moves, passive effect and stats; it goes on to the move trees or back to
	/// the ranch.
	/// </summary>
	public class ManageMonsterScreen : MonoBehaviour
	{
		public static MonsterDataMain changeMoveMonster;

		public ManageMonsterRightInit stats;

		void Start()
		{
			if (PlayerMain.REF == null)
			{
				Application.LoadLevel("InitGameScene");
				return;
			}
			if (changeMoveMonster == null)
				changeMoveMonster = PlayerMain.REF.monsters[0];
			GetComponent<ManageMonsterBase>().initMonster(changeMoveMonster);
			GetComponent<ManageMonsterMoves>().initMonster(changeMoveMonster, GetComponent<ManageMonsterLeftSide>().previewMonster);
			GetComponent<ManageMonsterPassiveEffect>().initMonster(changeMoveMonster);
			stats.init(changeMoveMonster);
		}

		public void onChangeMoves()
		{
			Application.LoadLevel("MoveAssignMoveTree");
		}

		public void onExit()
		{
			PlayerMain.REF.saveMonsters();
			Application.LoadLevel("RanchOverview");
		}
	}
}
