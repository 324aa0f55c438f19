namespace Items
{
	// What a vitamin raises; 0 is an unknown sheet entry.
	public enum EBoostableArea
	{
		BoostAccuracy = 1,
		BoostAgility,
		BoostRangeAtck,
		BoostRangeDef,
		BoostMeleeAtck,
		BoostMeleeDef,
		BoostSpeed,
		BoostAll,
		BoostXP
	}
}
