namespace GoogleFu
{
	/// <summary>
	/// One NPC battle: its name (also its Lua variable), the NPC, the conversation forced on the
	/// battle, the backdrop, and what a win pays (a comma list of item names and money).
	/// </summary>
	[System.Serializable]
	public class NPCBattlesRow
	{
		public int _id;
		public string _battlename;
		public string _npcname;
		// Empty in the table means the NPC's name; the battle set-up writes that back here.
		public string _npcinbattlename;
		public string _forcedconversation;
		public string _battlebackground;
		public string _itemstoaward;
		public int _money;
		public NPCBattlesRow(string __id,string __battlename,string __npcname,string __npcinbattlename,string __forcedconversation,string __battlebackground,string __itemstoaward,string __money)
		{
			_id = RowCells.parseInt(__id, "id");
			_battlename = __battlename.Trim();
			_npcname = __npcname.Trim();
			_npcinbattlename = __npcinbattlename.Trim();
			_forcedconversation = __forcedconversation.Trim();
			_battlebackground = __battlebackground.Trim();
			_itemstoaward = __itemstoaward.Trim();
			_money = RowCells.parseInt(__money, "money");
		}
	}
}
