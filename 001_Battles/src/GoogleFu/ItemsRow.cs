using UnityEngine;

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
		protected ItemsRow(string __id,string __itemname,string __itemdescription,string __sprite,string __softcurrency,string __hardcurrency,string __spritetintr,string __spritetintg,string __spritetintb,string __spritetinta)
		{
			_id = parseInt(__id, "id");
			_itemname = __itemname.Trim();
			_itemdescription = __itemdescription.Trim();
			_sprite = __sprite.Trim();
			_softcurrency = parseInt(__softcurrency, "softcurrency");
			_hardcurrency = parseInt(__hardcurrency, "hardcurrency");
			_spritetintr = parseInt(__spritetintr, "spritetintr");
			_spritetintg = parseInt(__spritetintg, "spritetintg");
			_spritetintb = parseInt(__spritetintb, "spritetintb");
			_spritetinta = parseInt(__spritetinta, "spritetinta");
		}

		protected static int parseInt(string aCell, string aColumn)
		{
			int parsed;
			if(!int.TryParse(aCell,out parsed))
			{
				Debug.LogError("Failed To Convert " + aColumn + " string: " + aCell + " to int");
			}
			return parsed;
		}

		protected static float parseFloat(string aCell, string aColumn)
		{
			float parsed;
			if(!float.TryParse(aCell,out parsed))
			{
				Debug.LogError("Failed To Convert " + aColumn + " string: " + aCell + " to float");
			}
			return parsed;
		}
	}
}
