namespace GoogleFu
{
	/// <summary>
	/// One monster of an NPC battle: the battle's name, the breed's name and level, and, when set,
	/// the four moves it fights with (plain move names) and its own name.
	/// </summary>
	[System.Serializable]
	public class NPCBattleMonstersRow
	{
		public int _id;
		public string _battlename;
		public string _monster;
		public int _level;
		public string _overridemove1;
		public string _overridemove2;
		public string _overridemove3;
		public string _overridemove4;
		public string _overridename;
		public NPCBattleMonstersRow(string __id,string __battlename,string __monster,string __level,string __overridemove1,string __overridemove2,string __overridemove3,string __overridemove4,string __overridename)
		{
			_id = RowCells.parseInt(__id, "id");
			_battlename = __battlename.Trim();
			_monster = __monster.Trim();
			_level = RowCells.parseInt(__level, "level");
			_overridemove1 = __overridemove1.Trim();
			_overridemove2 = __overridemove2.Trim();
			_overridemove3 = __overridemove3.Trim();
			_overridemove4 = __overridemove4.Trim();
			_overridename = __overridename.Trim();
		}
	}
}
