/// <summary>
/// damageTo uses ranged stats only for Ranged, melee stats for both others.
/// </summary>
public enum ERangedStatus
{
	MeleeAndRanged,
	Melee,
	Ranged
}
