/*
 * Shared base of the bait, boost, recovery and vitamin rows: each of their constructors passes its
 * first ten cells here, so each of those tables starts with id, name, description, sprite, two
 * prices and four tint parts, in that order, before its own columns.
 */
namespace GoogleFu
{
	/// <summary>
	/// The columns every item table starts with: the item's id, name, description, image, prices and tint.
	/// </summary>
	public abstract class ItemsRow
	{
		public int _id;
		public string _itemname;
		public string _itemdescription;
		public string _sprite;
		public int _softcurrency;
		public int _hardcurrency;
		public int _spritetintr;
		public int _spritetintg;
		public int _spritetintb;
		public int _spritetinta;
		/// <summary>
		/// Protected, so only a subclass builds one; GoogleFuTable calls the subclass's all-string
		/// constructor, which chains here.
		/// </summary>
		protected ItemsRow(string __id,string __itemname,string __itemdescription,string __sprite,string __softcurrency,string __hardcurrency,string __spritetintr,string __spritetintg,string __spritetintb,string __spritetinta)
		{
			// An id cell that is not a whole number logs an error and reads 0.
			_id = RowCells.parseInt(__id, "id");
			_itemname = __itemname.Trim();
			_itemdescription = __itemdescription.Trim();
			_sprite = __sprite.Trim();
			_softcurrency = RowCells.parseInt(__softcurrency, "softcurrency");
			_hardcurrency = RowCells.parseInt(__hardcurrency, "hardcurrency");
			// Tint parts are whole numbers: a cell like 0.5 fails int parsing, logs an error and
			// reads 0.
			_spritetintr = RowCells.parseInt(__spritetintr, "spritetintr");
			_spritetintg = RowCells.parseInt(__spritetintg, "spritetintg");
			_spritetintb = RowCells.parseInt(__spritetintb, "spritetintb");
			_spritetinta = RowCells.parseInt(__spritetinta, "spritetinta");
		}
	}
}
