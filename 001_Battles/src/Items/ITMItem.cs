namespace Items
{
	// An item a monster can use or carry; its members come with the items.
	public interface ITMItem
	{
	}
}
