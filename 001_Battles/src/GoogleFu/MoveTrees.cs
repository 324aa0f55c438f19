/*
 * Move tree rows, read on first Instance access from Resources/GoogleFu/MoveTrees.
 */
namespace GoogleFu
{
	public class MoveTrees : GoogleFuTable<MoveTrees, MoveTreesRow> { }
}
