using UnityEngine;

namespace ManageMonster
{
	/// <summary>
	/// The manage-monster scene; changeMoveMonster is the monster it opens with.
	/// </summary>
	public class ManageMonsterScreen : MonoBehaviour
	{
		public static MonsterDataMain changeMoveMonster;
	}
}
