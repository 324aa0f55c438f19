namespace Battles
{
	/// <summary>
	/// Stands for the static debug-text members and the continue cost of Battles/BattleBase.cs while that file is out of the
	/// build (it needs the battle screen's classes). The debug lists they write to exist only in the
	/// battle scene. This file goes when BattleBase.cs comes in.
	/// </summary>
	public class BattleBase : UnityEngine.MonoBehaviour
	{
		public static int COST_TO_CONTINUE = 10;

		public static void DebugText(string aText)
		{
		}

		public static void MultiplayerDebugText(string aText)
		{
		}
	}
}
