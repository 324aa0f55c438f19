namespace Items
{
	// What a recovery item restores; 0 is an unknown or empty sheet entry.
	public enum EItemRecoveryArea
	{
		HP = 1,
		Energy,
		Burn,
		Confusion,
		Freeze,
		Paralyzed,
		Poison,
		HealAllStatus
	}
}
