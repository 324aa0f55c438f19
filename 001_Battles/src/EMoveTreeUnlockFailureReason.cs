/// <summary>
/// Result of trying to unlock a tree move; Success is 0, the default.
/// </summary>
public enum EMoveTreeUnlockFailureReason
{
	Success,
	FullyUnlockedFailure,
	EvolutionFailure,
	LevelFailure,
	PreceedingMoveFailure
}
