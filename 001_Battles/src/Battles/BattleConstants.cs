using UnityEngine;

namespace Battles
{
	/// <summary>
	/// Where monsters stand on the battlefield, and the battle monster of a monster's object.
	/// </summary>
	public static class BattleConstants
	{
		public static BattleMonster gameObjectToBattleMonster(GameObject aMonster)
		{
			return aMonster.GetComponent<BattleMonster>();
		}

		// The left team faces right from the left side; the right team and the preview mirror it.
		public static void positionMonster(GameObject aMonster, ETeamPosition aTeam, EMonsterPos aPosition)
		{
			float x = aPosition == EMonsterPos.Front ? 3f : 5f;
			float y = aPosition == EMonsterPos.Top ? 2f : aPosition == EMonsterPos.Bottom ? -2f : 0f;
			bool left = aTeam == ETeamPosition.LeftTeam;
			aMonster.transform.position = new Vector3(left ? -x : x, y, 0f);
			aMonster.transform.localScale = new Vector3(left ? 1f : -1f, 1f, 1f);
		}
	}
}
