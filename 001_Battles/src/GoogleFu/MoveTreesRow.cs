/*
 * One move-tree entry: the tree and move names, its branch text, the level that unlocks it, the
 * preceding move's number and the evolution level needed, from seven string cells in column order.
 */
using UnityEngine;

namespace GoogleFu
{
	[System.Serializable]

	public class MoveTreesRow
	{
		public int _id;
		public string _movetree;
		public string _movename;
		public string _movebranch;
		public byte _leveltounlock;
		public int _preceedingmove;
		public int _requiresevolutionlevel;
		public MoveTreesRow(string __id,string __movetree,string __movename,string __movebranch,string __leveltounlock,string __preceedingmove,string __requiresevolutionlevel)
		{
			_id = RowCells.parseInt(__id, "id");
			_movetree = __movetree.Trim();
			_movename = __movename.Trim();
			_movebranch = __movebranch.Trim();
			// The level goes through byte.TryParse rather than RowCells, so only 0 to 255 is
			// accepted; anything else, blank or negative included, logs an error and leaves the
			// field 0.
			byte _leveltounlockParsed;
			if(byte.TryParse(__leveltounlock,out _leveltounlockParsed))
			{
				_leveltounlock = _leveltounlockParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert leveltounlock string: " + __leveltounlock + " to byte");
			}
			_preceedingmove = RowCells.parseInt(__preceedingmove, "preceedingmove");
			_requiresevolutionlevel = RowCells.parseInt(__requiresevolutionlevel, "requiresevolutionlevel");
		}
	}
}
