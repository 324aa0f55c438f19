using UnityEngine;


namespace Items
{
	/// <summary>
	/// Generifc inventory library.
	/// </summary>
	public class GenericLibrary : ITMItemLibrary
	{
		#region MemberVariables
		// name of this inventory library.
		protected string _name;
		/// <summary>
		/// allItems hands out this same list, so anything a caller adds or removes changes the
		/// library itself.
		/// </summary>
		protected BetterList<ITMItem> _items = new BetterList<ITMItem>();
		#endregion

		public GenericLibrary(){}

		public string Name()
		{
			return _name;
		}

		public BetterList<ITMItem> allItems()
		{
			return _items;
		}

		public void addItemsTo(BetterList<ITMItem> aItems)
		{
			for(int q = 0; q < _items.size; q ++)
			{
				aItems.Add(_items[q]);
			}
		}

		/// <summary>
		/// Linear search. With duplicate IDs the first match wins, and null comes back when nothing
		/// matches.
		/// </summary>
		public ITMItem itemByID(int aID)
		{
			for(int q = 0; q < _items.size; q ++)
			{
				if (_items[q].ID() == aID)
				{
					return _items[q];
				}
			}

			return null;
		}

		public ITMItem itemByName(string aName)
		{
			for(int q = 0; q < _items.size; q ++)
			{
				// The name comparison is exact and case-sensitive. The first match wins, otherwise
				// null.
				if (_items[q].Name() == aName)
				{
					return _items[q];
				}
			}

			return null;
		}

		/// <summary>
		/// Return a bettter list of all items not costing real world money & is costing soft coins
		/// </summary>
		/// <returns>The premium items.</returns>
		public BetterList<ITMItem> nonPremiumItems()
		{
			BetterList<ITMItem> returnList = new BetterList<ITMItem>();


			for(int q = 0; q < _items.size; q ++)
			{
				// An item with both costs at zero passes neither this filter nor paidItems, so
				// free items appear in neither list.
				if (_items[q].HardCost() == 0 && _items[q].SoftCost() > 0)
				{
					returnList.Add (_items[q]);
				}
			}

			return returnList;

		}

		/// <summary>
		/// Get a returned list of all premium items which cost real world money
		/// </summary>
		/// <returns>The paid items.</returns>
		public BetterList<ITMItem> paidItems()
		{
			BetterList<ITMItem> returnList = new BetterList<ITMItem>();
			
			
			for(int q = 0; q < _items.size; q ++)
			{
				if (_items[q].HardCost() > 0)
				{
					returnList.Add (_items[q]);
				}
			}
			
			return returnList;
		}

		/// <summary>
		/// Returns a random item from the list.
		/// </summary>
		/// <returns>The item.</returns>
		public ITMItem randomItem()
		{
			// The integer overload of Random.Range excludes the maximum, so the index falls in
			// 0..size-1. The library must hold at least one item.
			int randIndex = Random.Range(0, _items.size);

			return _items[randIndex];
		}
	}
}
