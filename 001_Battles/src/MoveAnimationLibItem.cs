/*
 * Holds one row of the move-animation table, including the prefab name that MoveLibItem loads
 * through Resources.
 */
using GoogleFu;

public class MoveAnimationLibItem
{
	public string name;
	public string movementType;
	public float seconds;
	public string prefabName;

	public MoveAnimationLibItem(MoveAnimationNamesRow aRow)
	{
		name = aRow._moveanimations;
		movementType = aRow._movementtype;
		seconds = aRow._moveonseconds;
		prefabName = aRow._prefabname;
	}
}
