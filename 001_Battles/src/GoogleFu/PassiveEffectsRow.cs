/*
 * One passive effect: its name, type, description, class and weighting, when it applies, the move
 * element and range it applies to, a suffered status number, an HP percentage and a take-from-move
 * text, from twelve string cells in column order.
 */
namespace GoogleFu
{
	[System.Serializable]

	public class PassiveEffectsRow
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
		/// <summary>
		/// Read as a whole number; a blank cell logs an error and reads 0, which in EStatusEffects'
		/// numbering is no effect.
		/// </summary>
		public int _statuseffectsuffered;
		public float _hppercentage;
		public string _takeeffectsfrommove;
		public PassiveEffectsRow(string __id,string __effectname,string __effecttype,string __description,string __effectclass,string __weighting,string __applywhen,string __moveelementtype,string __moverangetype,string __statuseffectsuffered,string __hppercentage,string __takeeffectsfrommove)
		{
			_id = RowCells.parseInt(__id, "id");
			_effectname = __effectname.Trim();
			_effecttype = __effecttype.Trim();
			_description = __description.Trim();
			_effectclass = __effectclass.Trim();
			// Must be a whole number; a cell like 1.5 logs an error and reads 0.
			_weighting = RowCells.parseInt(__weighting, "weighting");
			_applywhen = __applywhen.Trim();
			_moveelementtype = __moveelementtype.Trim();
			_moverangetype = __moverangetype.Trim();
			_statuseffectsuffered = RowCells.parseInt(__statuseffectsuffered, "statuseffectsuffered");
			// Kept as written, so a cell of 50 gives 50, not 0.5.
			_hppercentage = RowCells.parseFloat(__hppercentage, "hppercentage");
			_takeeffectsfrommove = __takeeffectsfrommove.Trim();
		}
	}
}
