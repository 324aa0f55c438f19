/*
 * TM monster rows, read on first Instance access from Resources/GoogleFu/TMMonsters.
 */
namespace GoogleFu
{
	public class TMMonsters : GoogleFuTable<TMMonsters, TMMonstersRow> { }
}
