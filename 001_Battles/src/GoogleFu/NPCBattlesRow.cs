using UnityEngine;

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
			int _idParsed;
			if(int.TryParse(__id,out _idParsed))
			{
				_id = _idParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert id string: " + __id + " to int");
			}
			_battlename = __battlename.Trim();
			_npcname = __npcname.Trim();
			_npcinbattlename = __npcinbattlename.Trim();
			_forcedconversation = __forcedconversation.Trim();
			_battlebackground = __battlebackground.Trim();
			_itemstoaward = __itemstoaward.Trim();
			int _moneyParsed;
			if(int.TryParse(__money,out _moneyParsed))
			{
				_money = _moneyParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert money string: " + __money + " to int");
			}
		}
	}
}
