namespace Battles
{
	/// <summary>
	/// A battle waiting to be fought; REF is set while one is pending.
	/// </summary>
	public class BattleInit
	{
		public static BattleInit REF;
	}
}
