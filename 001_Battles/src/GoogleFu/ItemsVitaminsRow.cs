/*
 * A vitamin row: the ten shared item cells, then the boost area text and a whole-number boost,
 * twelve string cells in all.
 */
namespace GoogleFu
{
	[System.Serializable]

	public class ItemsVitaminsRow : ItemsRow
	{
		public string _boostarea;
		public int _boostvalue;
		public ItemsVitaminsRow(string __id,string __itemname,string __itemdescription,string __sprite,string __softcurrency,string __hardcurrency,string __spritetintr,string __spritetintg,string __spritetintb,string __spritetinta,string __boostarea,string __boostvalue)
			: base(__id,__itemname,__itemdescription,__sprite,__softcurrency,__hardcurrency,__spritetintr,__spritetintg,__spritetintb,__spritetinta)
		{
			_boostarea = __boostarea.Trim();
			// A fractional cell such as 1.5 fails int parsing, logs and reads 0.
			_boostvalue = RowCells.parseInt(__boostvalue, "boostvalue");
		}
	}
}
