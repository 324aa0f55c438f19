/*
 * Recovery item rows, read on first Instance access from Resources/GoogleFu/ItemsRecovery.
 */
namespace GoogleFu
{
	public class ItemsRecovery : GoogleFuTable<ItemsRecovery, ItemsRecoveryRow> { }
}
