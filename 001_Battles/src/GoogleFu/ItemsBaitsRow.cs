/*
 * A bait row: the ten shared item cells, then a strength cell; eleven string cells in all, matched
 * to the parameters by order.
 */
namespace GoogleFu
{
	[System.Serializable]

	public class ItemsBaitsRow : ItemsRow
	{
		public float _strength;
		public ItemsBaitsRow(string __id,string __itemname,string __itemdescription,string __sprite,string __softcurrency,string __hardcurrency,string __spritetintr,string __spritetintg,string __spritetintb,string __spritetinta,string __strength)
			: base(__id,__itemname,__itemdescription,__sprite,__softcurrency,__hardcurrency,__spritetintr,__spritetintg,__spritetintb,__spritetinta)
		{
			// A cell that is not a number logs an error and leaves strength 0.
			_strength = RowCells.parseFloat(__strength, "strength");
		}
	}
}
