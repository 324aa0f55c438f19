/*
 * NPC battle rows, read on first Instance access from Resources/GoogleFu/NPCBattles.
 */
namespace GoogleFu
{
	public class NPCBattles : GoogleFuTable<NPCBattles, NPCBattlesRow> { }
}
