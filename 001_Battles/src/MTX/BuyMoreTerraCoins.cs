namespace MTX
{
	/// <summary>
	/// The window offering Terra Coin packs.
	/// </summary>
	public class BuyMoreTerraCoins : BuyMoreCurrency
	{
		public BuyMoreTerraCoins()
		{
			packs = new MTXItem[] {
				new MTXItem { name = "1000 Terra Coins", softCurrency = 1000 },
				new MTXItem { name = "5000 Terra Coins", softCurrency = 5000 },
				new MTXItem { name = "12000 Terra Coins", softCurrency = 12000 }
			};
		}
	}
}
