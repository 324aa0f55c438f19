/*
 * Move animation name rows, read on first Instance access from Resources/GoogleFu.
 */
namespace GoogleFu
{
	public class MoveAnimationNames : GoogleFuTable<MoveAnimationNames, MoveAnimationNamesRow> { }
}
