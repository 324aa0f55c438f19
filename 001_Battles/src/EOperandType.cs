// How an NPC trigger compares a value with the one it waits for.
public enum EOperandType
{
	EqualTo,
	Not,
	LessThan,
	MoreThan
}
