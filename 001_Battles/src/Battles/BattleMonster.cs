using UnityEngine;

namespace Battles
{
	/// <summary>
	/// A monster placed on the battlefield: its record, its team and its place in the team.
	/// </summary>
	public class BattleMonster : BattleMonsterWithMoves
	{
		public EMonsterPos myPosition;
		public BattleTeam team;

		public void initMonster(MonsterDataMain aMonster, EMonsterPos aPosition)
		{
			_monsterRef = aMonster;
			myPosition = aPosition;
			gameObject.name = aMonster.name;
		}

		public BetterList<SelectedMoveData> moves
		{
			get { return _monsterRef.selectedMoves; }
		}

		public string sortingLayer
		{
			set
			{
				foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
				{
					renderer.sortingLayerName = value;
				}
			}
		}
	}
}
