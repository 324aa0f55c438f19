using Items;

/// <summary>
/// Every item of the game, one library a kind: baits, battle boosts, recovery items and vitamins.
/// </summary>
public class ItemLibrary
{
	public static ItemLibrary REF;

	private ITMItemLibrary[] _libraries;

	public ItemLibrary()
	{
		REF = this;
		_libraries = new ITMItemLibrary[] { new BaitsLibrary(), new BattleBoostLibrary(), new RecoveryLibrary(), new VitaminsLibrary() };
	}

	public ITMItem getItemFromTypeAndID(EItemType aType, int aID)
	{
		foreach (ITMItemLibrary library in _libraries)
		{
			ITMItem item = library.itemByID(aID);
			if (item != null && item.Type() == aType)
				return item;
		}
		return null;
	}

	/// <summary>
	/// What the store sells: each library's soft-currency items, then its paid ones.
	/// </summary>
	public BetterList<ITMItem> itemsForSale()
	{
		BetterList<ITMItem> items = new BetterList<ITMItem>();
		foreach (ITMItemLibrary library in _libraries)
		{
			foreach (ITMItem item in library.nonPremiumItems())
				items.Add(item);
			foreach (ITMItem item in library.paidItems())
				items.Add(item);
		}
		return items;
	}

	public ITMItem getItemFromName(string aName)
	{
		foreach (ITMItemLibrary library in _libraries)
		{
			ITMItem item = library.itemByName(aName);
			if (item != null)
				return item;
		}
		return null;
	}
}
