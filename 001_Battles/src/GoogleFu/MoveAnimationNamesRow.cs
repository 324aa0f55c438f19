/*
 * Holds one spreadsheet row of move-animation settings, built from ten raw strings. Text columns
 * are trimmed, and numeric columns are parsed with TryParse; a failed parse logs an error and
 * leaves that field at 0. Values are read back as strings in two ways: by column position 0–9
 * through the indexer and GetStringDataByIndex, or by case-insensitive column name through
 * GetStringData. Both return an empty string for an unknown column, and ToString joins all ten
 * fields as "{name : value}" pairs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.Serializable]

	public class MoveAnimationNamesRow : IGoogleFuRow 
	{
		public int _id;
		public string _moveanimations;
		public string _animtype;
		public string _prefabname;
		public float _moveonseconds;
		public string _movementtype;
		public float _xoffset;
		public float _yoffset;
		public float _yrotationforleftmove;
		public float _yrotationforrightmove;
		private static Dictionary<string,int> colIdToIndex;
		/// <summary>
		/// Parameters follow column order, and that order must match the positions used by
		/// GetStringDataByIndex.
		/// </summary>
		public MoveAnimationNamesRow(string __id,string __moveanimations,string __animtype,string __prefabname,string __moveonseconds,string __movementtype,string __xoffset,string __yoffset,string __yrotationforleftmove,string __yrotationforrightmove)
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
			// Text arguments must not be null because Trim is called on them directly, while a
			// null numeric argument only counts as a failed parse.
			_moveanimations = __moveanimations.Trim();
			_animtype = __animtype.Trim();
			_prefabname = __prefabname.Trim();
			float _moveonsecondsParsed;
			// Parsing uses the current culture, so a value such as "0.5" can fail where the
			// decimal separator is a comma. The field then stays 0 and only a log entry records
			// it.
			if(float.TryParse(__moveonseconds,out _moveonsecondsParsed))
			{
				_moveonseconds = _moveonsecondsParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert moveonseconds string: " + __moveonseconds + " to float");
			}
			_movementtype = __movementtype.Trim();
			float _xoffsetParsed;
			if(float.TryParse(__xoffset,out _xoffsetParsed))
			{
				_xoffset = _xoffsetParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert xoffset string: " + __xoffset + " to float");
			}
			float _yoffsetParsed;
			if(float.TryParse(__yoffset,out _yoffsetParsed))
			{
				_yoffset = _yoffsetParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert yoffset string: " + __yoffset + " to float");
			}
			float _yrotationforleftmoveParsed;
			if(float.TryParse(__yrotationforleftmove,out _yrotationforleftmoveParsed))
			{
				_yrotationforleftmove = _yrotationforleftmoveParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert yrotationforleftmove string: " + __yrotationforleftmove + " to float");
			}
			float _yrotationforrightmoveParsed;
			if(float.TryParse(__yrotationforrightmove,out _yrotationforrightmoveParsed))
			{
				_yrotationforrightmove = _yrotationforrightmoveParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert yrotationforrightmove string: " + __yrotationforrightmove + " to float");
			}
		}

		/// <summary>
		/// Fixed at 10, matching cases 0–9 below, so a new column needs a new case there and a new
		/// count here.
		/// </summary>
		public int Length
		{
			get
			{
				return 10;
			}
		}
		/// <summary>
		/// Read-only, and defers to GetStringDataByIndex, so out-of-range indexes yield "" instead
		/// of throwing.
		/// </summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// Any index outside 0–9 matches no case and returns the initial empty string; for example,
		/// index 10 or -1 gives "".
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string _ret = string.Empty;
			switch(index)
			{
				case 0 : 
					_ret = _id.ToString();
					break;
				case 1 : 
					_ret = _moveanimations.ToString();
					break;
				case 2 : 
					_ret = _animtype.ToString();
					break;
				case 3 : 
					_ret = _prefabname.ToString();
					break;
				case 4 : 
					_ret = _moveonseconds.ToString();
					break;
				case 5 : 
					_ret = _movementtype.ToString();
					break;
				case 6 : 
					_ret = _xoffset.ToString();
					break;
				case 7 : 
					_ret = _yoffset.ToString();
					break;
				case 8 : 
					_ret = _yrotationforleftmove.ToString();
					break;
				case 9 : 
					_ret = _yrotationforrightmove.ToString();
					break;
			}
			return _ret;
		}

		public string GetStringData(string colID)
		{
			string _ret = string.Empty;
			// The name is lowercased before matching, so "MoveOnSeconds" and "moveonseconds" both
			// reach the same case. A null colID throws here, and an unknown name returns "".
			switch(colID.ToLower())
			{
				case "id" : 
					_ret = _id.ToString();
					break;
				case "moveanimations" : 
					_ret = _moveanimations.ToString();
					break;
				case "animtype" : 
					_ret = _animtype.ToString();
					break;
				case "prefabname" : 
					_ret = _prefabname.ToString();
					break;
				case "moveonseconds" : 
					_ret = _moveonseconds.ToString();
					break;
				case "movementtype" : 
					_ret = _movementtype.ToString();
					break;
				case "xoffset" : 
					_ret = _xoffset.ToString();
					break;
				case "yoffset" : 
					_ret = _yoffset.ToString();
					break;
				case "yrotationforleftmove" : 
					_ret = _yrotationforleftmove.ToString();
					break;
				case "yrotationforrightmove" : 
					_ret = _yrotationforrightmove.ToString();
					break;
			}
			return _ret;
		}

		/// <summary>
		/// Produces text like "{id : 3} {moveanimations : ...} ", with floats formatted in the
		/// current culture and a trailing space after the last pair.
		/// </summary>
		public override string ToString ()
		{
			string _ret = string.Empty;
			_ret += "{id : " + _id.ToString() + "} ";
			_ret += "{moveanimations : " + _moveanimations.ToString() + "} ";
			_ret += "{animtype : " + _animtype.ToString() + "} ";
			_ret += "{prefabname : " + _prefabname.ToString() + "} ";
			_ret += "{moveonseconds : " + _moveonseconds.ToString() + "} ";
			_ret += "{movementtype : " + _movementtype.ToString() + "} ";
			_ret += "{xoffset : " + _xoffset.ToString() + "} ";
			_ret += "{yoffset : " + _yoffset.ToString() + "} ";
			_ret += "{yrotationforleftmove : " + _yrotationforleftmove.ToString() + "} ";
			_ret += "{yrotationforrightmove : " + _yrotationforrightmove.ToString() + "} ";
			return _ret;
		}
	}
}
