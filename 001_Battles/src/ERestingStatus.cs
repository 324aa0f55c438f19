// Saved as a number. A monster beaten in battle rests; once back on the map that becomes a
// forced rest at the ranch.
public enum ERestingStatus
{
	Awake,
	BattleRest,
	ForcedRest
}
