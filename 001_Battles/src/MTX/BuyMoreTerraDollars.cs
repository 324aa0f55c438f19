namespace MTX
{
	/// <summary>
	/// The window offering Terra Dollar packs; tells onClosed when it closes.
	/// </summary>
	public class BuyMoreTerraDollars : BuyMoreCurrency
	{
		public delegate void OnClosed();
		public event OnClosed onClosed;

		public BuyMoreTerraDollars()
		{
			packs = new MTXItem[] {
				new MTXItem { name = "10 Terra Dollars", hardCurrency = 10 },
				new MTXItem { name = "50 Terra Dollars", hardCurrency = 50 },
				new MTXItem { name = "120 Terra Dollars", hardCurrency = 120 }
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
