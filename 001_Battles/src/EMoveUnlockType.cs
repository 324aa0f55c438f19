/// <summary>
/// How a move is unlocked; Manual is the only kind there is.
/// </summary>
public enum EMoveUnlockType
{
	Manual
}
