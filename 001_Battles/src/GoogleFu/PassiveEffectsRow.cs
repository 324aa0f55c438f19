using UnityEngine;

namespace GoogleFu
{
	[System.Serializable]

	public class PassiveEffectsRow : IGoogleFuRow 
	{
		public int _id;
		public string _effectname;
		public string _effecttype;
		public string _description;
		public string _effectclass;
		public int _weighting;
		public string _applywhen;
		public string _moveelementtype;
		public string _moverangetype;
		public int _statuseffectsuffered;
		public float _hppercentage;
		public string _takeeffectsfrommove;
		public PassiveEffectsRow(string __id,string __effectname,string __effecttype,string __description,string __effectclass,string __weighting,string __applywhen,string __moveelementtype,string __moverangetype,string __statuseffectsuffered,string __hppercentage,string __takeeffectsfrommove)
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
			_effectname = __effectname.Trim();
			_effecttype = __effecttype.Trim();
			_description = __description.Trim();
			_effectclass = __effectclass.Trim();
			int _weightingParsed;
			if(int.TryParse(__weighting,out _weightingParsed))
			{
				_weighting = _weightingParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert weighting string: " + __weighting + " to int");
			}
			_applywhen = __applywhen.Trim();
			_moveelementtype = __moveelementtype.Trim();
			_moverangetype = __moverangetype.Trim();
			int _statuseffectsufferedParsed;
			if(int.TryParse(__statuseffectsuffered,out _statuseffectsufferedParsed))
			{
				_statuseffectsuffered = _statuseffectsufferedParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert statuseffectsuffered string: " + __statuseffectsuffered + " to int");
			}
			float _hppercentageParsed;
			if(float.TryParse(__hppercentage,out _hppercentageParsed))
			{
				_hppercentage = _hppercentageParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert hppercentage string: " + __hppercentage + " to float");
			}
			_takeeffectsfrommove = __takeeffectsfrommove.Trim();
		}

		public int Length
		{
			get
			{
				return 12;
			}
		}
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}

		public string GetStringDataByIndex(int index)
		{
			string _ret = string.Empty;
			switch(index)
			{
				case 0 : 
					_ret = _id.ToString();
					break;
				case 1 : 
					_ret = _effectname.ToString();
					break;
				case 2 : 
					_ret = _effecttype.ToString();
					break;
				case 3 : 
					_ret = _description.ToString();
					break;
				case 4 : 
					_ret = _effectclass.ToString();
					break;
				case 5 : 
					_ret = _weighting.ToString();
					break;
				case 6 : 
					_ret = _applywhen.ToString();
					break;
				case 7 : 
					_ret = _moveelementtype.ToString();
					break;
				case 8 : 
					_ret = _moverangetype.ToString();
					break;
				case 9 : 
					_ret = _statuseffectsuffered.ToString();
					break;
				case 10 : 
					_ret = _hppercentage.ToString();
					break;
				case 11 : 
					_ret = _takeeffectsfrommove.ToString();
					break;
			}
			return _ret;
		}

		public string GetStringData(string colID)
		{
			string _ret = string.Empty;
			switch(colID.ToLower())
			{
				case "id" : 
					_ret = _id.ToString();
					break;
				case "effectname" : 
					_ret = _effectname.ToString();
					break;
				case "effecttype" : 
					_ret = _effecttype.ToString();
					break;
				case "description" : 
					_ret = _description.ToString();
					break;
				case "effectclass" : 
					_ret = _effectclass.ToString();
					break;
				case "weighting" : 
					_ret = _weighting.ToString();
					break;
				case "applywhen" : 
					_ret = _applywhen.ToString();
					break;
				case "moveelementtype" : 
					_ret = _moveelementtype.ToString();
					break;
				case "moverangetype" : 
					_ret = _moverangetype.ToString();
					break;
				case "statuseffectsuffered" : 
					_ret = _statuseffectsuffered.ToString();
					break;
				case "hppercentage" : 
					_ret = _hppercentage.ToString();
					break;
				case "takeeffectsfrommove" : 
					_ret = _takeeffectsfrommove.ToString();
					break;
			}
			return _ret;
		}

		public override string ToString ()
		{
			string _ret = string.Empty;
			_ret += "{id : " + _id.ToString() + "} ";
			_ret += "{effectname : " + _effectname.ToString() + "} ";
			_ret += "{effecttype : " + _effecttype.ToString() + "} ";
			_ret += "{description : " + _description.ToString() + "} ";
			_ret += "{effectclass : " + _effectclass.ToString() + "} ";
			_ret += "{weighting : " + _weighting.ToString() + "} ";
			_ret += "{applywhen : " + _applywhen.ToString() + "} ";
			_ret += "{moveelementtype : " + _moveelementtype.ToString() + "} ";
			_ret += "{moverangetype : " + _moverangetype.ToString() + "} ";
			_ret += "{statuseffectsuffered : " + _statuseffectsuffered.ToString() + "} ";
			_ret += "{hppercentage : " + _hppercentage.ToString() + "} ";
			_ret += "{takeeffectsfrommove : " + _takeeffectsfrommove.ToString() + "} ";
			return _ret;
		}
	}
}
