/*
 * Move rows, read on first Instance access from Resources/GoogleFu/MoveData.
 */
namespace GoogleFu
{
	public class MoveData : GoogleFuTable<MoveData, MoveDataRow> { }
}
