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

		public void init(MonsterDataMain aMonster, BattleTeam aTeam, EMonsterPos aPosition)
		{
			_monsterRef = aMonster;
			team = aTeam;
			myPosition = aPosition;
			gameObject.name = aMonster.name;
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
