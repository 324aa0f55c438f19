using System;

namespace Items
{
	// Saved as a number in each inventory entry; 0 is no type. Listings take a mask of these.
	[Flags]
	public enum EItemType
	{
		Bait = 1,
		BattleBoost = 2,
		Recovery = 4,
		Vitamin = 8,
		PlayerBoost = 16
	}
}
