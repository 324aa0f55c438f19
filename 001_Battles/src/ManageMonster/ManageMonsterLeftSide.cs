using Battles;
using UnityEngine;

namespace ManageMonster
{
	/// <summary>
	/// The left of the manage-monster screen: the monster itself, standing where it can show its
	/// moves.
	/// </summary>
	public class ManageMonsterLeftSide : MonoBehaviour
	{
		private BattleMonster _previewMonster;

		public BattleMonster previewMonster
		{
			get { return _previewMonster; }
		}

		public void initMonster(MonsterDataMain aMonster)
		{
			if (_previewMonster != null)
				Destroy(_previewMonster.gameObject);
			GameObject go = (GameObject)Instantiate(aMonster.prefab);
			BattleConstants.positionMonster(go, ETeamPosition.LeftTeam, EMonsterPos.Front);
			_previewMonster = go.GetComponent<BattleMonster>();
			_previewMonster.initMonster(aMonster, EMonsterPos.Front);
		}
	}
}
