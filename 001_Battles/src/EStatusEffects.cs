// Stored in tables as a number; 0 is no status effect.
public enum EStatusEffects
{
	Flinch = 1,
	Confusion,
	Poison,
	Freeze,
	Paralyze,
	Burn,
	Sleep
}
