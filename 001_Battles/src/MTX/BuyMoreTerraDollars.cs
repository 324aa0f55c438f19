namespace MTX
{
	/// <summary>
	/// The window offering Terra Dollar packs.
	/// </summary>
	public class BuyMoreTerraDollars : BuyMoreCurrency
	{
		public BuyMoreTerraDollars()
		{
			packs = new MTXItem[] {
				new MTXItem { name = "10 Terra Dollars", hardCurrency = 10 },
				new MTXItem { name = "50 Terra Dollars", hardCurrency = 50 },
				new MTXItem { name = "120 Terra Dollars", hardCurrency = 120 }
			};
		}
	}
}
