/*
 * Bait item rows, read on first Instance access from Resources/GoogleFu/ItemsBaits.
 */
namespace GoogleFu
{
	public class ItemsBaits : GoogleFuTable<ItemsBaits, ItemsBaitsRow> { }
}
