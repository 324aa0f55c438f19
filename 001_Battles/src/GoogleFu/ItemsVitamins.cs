/*
 * Vitamin item rows, read on first Instance access from Resources/GoogleFu/ItemsVitamins.
 */
namespace GoogleFu
{
	public class ItemsVitamins : GoogleFuTable<ItemsVitamins, ItemsVitaminsRow> { }
}
