namespace Items
{
	// One kind of item, read from its table.
	public interface ITMItemLibrary
	{
		string Name();
		BetterList<ITMItem> allItems();
		void addItemsTo(BetterList<ITMItem> aItems);
		ITMItem itemByID(int aID);
		ITMItem itemByName(string aName);
		BetterList<ITMItem> nonPremiumItems();
		BetterList<ITMItem> paidItems();
		ITMItem randomItem();
	}
}
