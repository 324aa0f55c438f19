/*
 * Battle boost rows, read on first Instance access from Resources/GoogleFu/ItemsBattleBoosts.
 */
namespace GoogleFu
{
	public class ItemsBattleBoosts : GoogleFuTable<ItemsBattleBoosts, ItemsBattleBoostsRow> { }
}
