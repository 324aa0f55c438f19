// A breed's entry in the player's encyclopedia record.
public enum ESeenMonsterStatuss
{
	NotSeen,
	Seen,
	Owned
}
