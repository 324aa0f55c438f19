/// <summary>
/// A move's branch in a tree; NoMove, the 0 value, names none.
/// </summary>
public enum EMoveBranch
{
	NoMove,
	AttackingBranch1,
	AttackingBranch2,
	StatusEffectBranch
}
