/*
 * A recovery item row: after the ten shared item cells come two recoveries, A and B, each a target
 * text, a type text and a number, sixteen string cells in all, matched to the parameters by column
 * order.
 */
namespace GoogleFu
{
	[System.Serializable]

	public class ItemsRecoveryRow : ItemsRow
	{
		public string _torecovera;
		public string _recoveratype;
		public float _recoveravalue;
		public string _torecoverb;
		public string _recoverbtype;
		public float _recoverbvalue;
		public ItemsRecoveryRow(string __id,string __itemname,string __itemdescription,string __sprite,string __softcurrency,string __hardcurrency,string __spritetintr,string __spritetintg,string __spritetintb,string __spritetinta,string __torecovera,string __recoveratype,string __recoveravalue,string __torecoverb,string __recoverbtype,string __recoverbvalue)
			: base(__id,__itemname,__itemdescription,__sprite,__softcurrency,__hardcurrency,__spritetintr,__spritetintg,__spritetintb,__spritetinta)
		{
			// Text cells are only trimmed of spaces; nothing here checks them against a list of
			// known targets or types.
			_torecovera = __torecovera.Trim();
			_recoveratype = __recoveratype.Trim();
			// A value cell that is not a number, a blank one included, logs an error and reads 0.
			_recoveravalue = RowCells.parseFloat(__recoveravalue, "recoveravalue");
			_torecoverb = __torecoverb.Trim();
			_recoverbtype = __recoverbtype.Trim();
			_recoverbvalue = RowCells.parseFloat(__recoverbvalue, "recoverbvalue");
		}
	}
}
