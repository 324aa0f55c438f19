namespace monsters
{
	// How a thrown bait ends: the wild monster is caught, or breaks free.
	public enum EMonsterCatchResult
	{
		Caught,
		BrokeFree
	}
}
