// Saved as a number; 0 (a new monster) is not wild.
public enum EOwnershipStatus
{
	Owned,
	Wild
}
