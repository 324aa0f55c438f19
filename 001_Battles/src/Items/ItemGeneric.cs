using GoogleFu;
using UnityEngine;

namespace Items
{
	/// <summary>
	/// Generic item class, used as the base class for any
	/// real type of item. This contains a lot of the core data that every
	/// item will require.
	/// </summary>
	public class ItemGeneric : ITMItem
	{
		/// <summary>
		/// The _name of this item
		/// </summary>
		protected string _name;

		/// <summary>
		/// Description of this item.
		/// </summary>
		protected string _description;

		/// <summary>
		/// The tint colour of this item
		/// </summary>
		protected Color _tintColour;
		/// <summary>
		/// The _sprite prefab name of this item.
		/// </summary>
		protected string _spritePrefab;

		/// <summary>
		/// The soft _cost of this instance.
		/// </summary>
		protected int _softCost;

		/// <summary>
		/// The real world _cost of this instance; i.e. the number of US Dollars
		/// this item will cost.
		/// </summary>
		protected int _hardCost;
		
		/// <summary>
		/// The enumerated type index of this item (i.e. whether it is a vitamin, or a recovery, etc).
		/// </summary>
		protected EItemType _itemType;
		
		/// <summary>
		/// The unique index of this item, 
		/// </summary>
		protected int _id;


		/// <summary>
		/// Subclass constructors fill every field. Until then the id is 0, the strings are null and
		/// the type holds the enum value 0, which InventoryItem reports as an error.
		/// </summary>
		public ItemGeneric()
		{
		}
		
		public int ID()
		{
			return _id;
		}
		
		public string Name()
		{
			return _name;
		}
		
		public EItemType Type()
		{
			return _itemType;
		}
		
		public Texture texture()
		{
			// The texture is loaded from Resources on every call. Resources.Load returns null for
			// a missing path, and "as Texture" returns null for an asset of another kind.
			return Resources.Load("Inventory/Items/ItemImages/" + _spritePrefab) as Texture;
		}
		
		public string Description()
		{
			return _description;
		}
		
		public int HardCost()
		{
			return _hardCost;
		}
		
		public int SoftCost()
		{
			return _softCost;
		}
	}
}
