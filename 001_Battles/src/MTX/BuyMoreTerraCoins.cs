namespace MTX
{
	/// <summary>
	/// The window offering Terra Coin packs; tells onClosed when it closes.
	/// </summary>
	public class BuyMoreTerraCoins : BuyMoreCurrency
	{
		public delegate void OnClosed();
		public event OnClosed onClosed;

		public BuyMoreTerraCoins()
		{
			packs = new MTXItem[] {
				new MTXItem { name = "1000 Terra Coins", softCurrency = 1000 },
				new MTXItem { name = "5000 Terra Coins", softCurrency = 5000 },
				new MTXItem { name = "12000 Terra Coins", softCurrency = 12000 }
			};
		}

		protected override void closed()
		{
			if (onClosed != null)
			{
				onClosed();
			}
		}
	}
}
