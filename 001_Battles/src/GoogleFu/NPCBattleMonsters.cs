/*
 * NPC battle monster rows, read on first Instance access from
 * Resources/GoogleFu/NPCBattleMonsters.
 */
namespace GoogleFu
{
	public class NPCBattleMonsters : GoogleFuTable<NPCBattleMonsters, NPCBattleMonstersRow> { }
}
