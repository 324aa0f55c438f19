/*
 * A battle boost row: the ten shared item cells, then the boost type text and its percent, twelve
 * string cells in all, matched by order.
 */
namespace GoogleFu
{
	[System.Serializable]

	public class ItemsBattleBoostsRow : ItemsRow
	{
		public string _boosttype;
		public float _boostpercent;
		public ItemsBattleBoostsRow(string __id,string __itemname,string __itemdescription,string __sprite,string __softcurrency,string __hardcurrency,string __spritetintr,string __spritetintg,string __spritetintb,string __spritetinta,string __boosttype,string __boostpercent)
			: base(__id,__itemname,__itemdescription,__sprite,__softcurrency,__hardcurrency,__spritetintr,__spritetintg,__spritetintb,__spritetinta)
		{
			_boosttype = __boosttype.Trim();
			// Parsed as written, so a cell of 25 gives 25, not 0.25; a non-number logs and gives
			// 0.
			_boostpercent = RowCells.parseFloat(__boostpercent, "boostpercent");
		}
	}
}
