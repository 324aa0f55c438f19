using UnityEngine;

namespace Battles
{
	/// <summary>
	/// A monster on the end-of-battle screen; XP_MULTIPLIER scales the experience it gets.
	/// </summary>
	public class BattleCompleteMonster : MonoBehaviour
	{
		public static float XP_MULTIPLIER = 1f;
	}
}
