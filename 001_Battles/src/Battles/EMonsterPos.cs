/*
 * A monster's field slot; BattleTeam orders them Front, Bottom, Top; Unset is 0.
 */
namespace Battles
{
	public enum EMonsterPos
	{
		Unset,
		Top,
		Front,
		Bottom
	}
}
