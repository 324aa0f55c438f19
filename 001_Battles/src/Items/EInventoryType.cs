namespace Items
{
	// Where the inventory is opened; the view decides how an item is used.
	public enum EInventoryType
	{
		Worldview,
		Battleview,
		BaitView
	}
}
