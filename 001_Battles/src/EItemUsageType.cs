// The result of using an item on a monster.
public enum EItemUsageType
{
	Consumed,
	CouldUse,
	UseFailed,
	Equipped
}
