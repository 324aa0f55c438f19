/*
 * Declares a class that has only an empty constructor and no state.
 */
namespace AssemblyCSharp
{
	public class MonsterPassiveEffect
	{
		public MonsterPassiveEffect ()
		{
		}
	}
}
