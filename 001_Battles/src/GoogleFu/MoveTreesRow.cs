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
			int _idParsed;
			if(int.TryParse(__id,out _idParsed))
			{
				_id = _idParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert id string: " + __id + " to int");
			}
			_movetree = __movetree.Trim();
			_movename = __movename.Trim();
			_movebranch = __movebranch.Trim();
			byte _leveltounlockParsed;
			if(byte.TryParse(__leveltounlock,out _leveltounlockParsed))
			{
				_leveltounlock = _leveltounlockParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert leveltounlock string: " + __leveltounlock + " to byte");
			}
			int _preceedingmoveParsed;
			if(int.TryParse(__preceedingmove,out _preceedingmoveParsed))
			{
				_preceedingmove = _preceedingmoveParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert preceedingmove string: " + __preceedingmove + " to int");
			}
			int _requiresevolutionlevelParsed;
			if(int.TryParse(__requiresevolutionlevel,out _requiresevolutionlevelParsed))
			{
				_requiresevolutionlevel = _requiresevolutionlevelParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert requiresevolutionlevel string: " + __requiresevolutionlevel + " to int");
			}
		}
	}
}
