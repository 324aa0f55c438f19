using UnityEngine;
using GoogleFu;
using utils;

namespace Items
{
	/// <summary>
	/// Catche-a-monster recovery item.
	/// </summary>
	public class ItemRecoveryItem : ItemGeneric
	{
		/// <summary>
		/// Holds one or two entries: the A entry is always added, and the B entry only when
		/// _torecoverb is non-null.
		/// </summary>
		private BetterList<RecoveryTriplet> _recoveryTypes = new BetterList<RecoveryTriplet>();
		
		/// <summary>
		/// takes in a single row of recovery item information from the recoveries GF
		/// spreadsheet and uses it to inintialize this item.
		/// </summary>
		/// <param name="aRecoveryRow">A recovery row.</param>
		public ItemRecoveryItem(ItemsRecoveryRow aRecoveryRow)
		{
			_name = aRecoveryRow._itemname;
			_id = aRecoveryRow._id;
			_description = aRecoveryRow._itemdescription;
			_tintColour = new Color(aRecoveryRow._spritetintr/255f, aRecoveryRow._spritetintg/255f, 
			                        aRecoveryRow._spritetintb/255f, aRecoveryRow._spritetinta/255f);
			_spritePrefab = aRecoveryRow._sprite;
			_hardCost = aRecoveryRow._hardcurrency;
			_softCost = aRecoveryRow._softcurrency;
			_itemType = EItemType.Recovery;

			// first add a recovery type
			_recoveryTypes.Add(new RecoveryTriplet(aRecoveryRow._torecovera, 
			                                       aRecoveryRow._recoveratype, 
			                                       aRecoveryRow._recoveravalue));
			
			
			// if we have another recovery type, add that as well.
			if (aRecoveryRow._torecoverb != null)
			{
				// Only null is checked here, so an empty _torecoverb string still adds a second
				// entry.
				_recoveryTypes.Add(new RecoveryTriplet(aRecoveryRow._torecoverb, 
				                                       aRecoveryRow._recoverbtype, 
				                                       aRecoveryRow._recoverbvalue));
			}
		}

		/// <summary>
		/// Does this item heal HP?
		/// </summary>
		/// <value>The heals HP.</value>
		public RecoveryTriplet healsHP
		{
			get
			{
				// Takes the first HP entry in list order, so the A entry wins when both match;
				// null means the item does not heal HP.
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.HP)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Does this item restore energy?
		/// </summary>
		/// <value>The restores energy.</value>
		public RecoveryTriplet restoresEnergy
		{
			get
			{
				// Takes the first energy entry in list order, or null. HealAllStatus does not
				// count as energy.
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.Energy)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
		/// <summary>
		/// Does this item heal burn?
		/// </summary>
		/// <value>The heals burn.</value>
		public RecoveryTriplet healsBurn
		{
			get
			{
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					// A HealAllStatus entry counts as healing burn. Confusion, freeze, paralysis
					// and poison follow the same rule, but HP and energy do not.
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.Burn 
					    || _recoveryTypes[q].recoveryArea == EItemRecoveryArea.HealAllStatus)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Does this item heal confusion?
		/// </summary>
		/// <value>The heals confusion.</value>
		public RecoveryTriplet healsConfusion
		{
			get
			{
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					// Takes the first Confusion or HealAllStatus entry in list order, or null.
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.Confusion
					    || _recoveryTypes[q].recoveryArea == EItemRecoveryArea.HealAllStatus)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
		
		
		/// <summary>
		/// Does ths item restore the booster to unfrozen status?
		/// </summary>
		/// <value>The heals freeze.</value>
		public RecoveryTriplet healsFreeze
		{
			get
			{
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					// Takes the first Freeze or HealAllStatus entry in list order, or null.
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.Freeze
					    || _recoveryTypes[q].recoveryArea == EItemRecoveryArea.HealAllStatus)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Does this item heal paralysis?
		/// </summary>
		/// <value>The heals paralysis.</value>
		public RecoveryTriplet healsParalysis
		{
			get
			{
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					// Takes the first Paralyzed or HealAllStatus entry in list order, or null.
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.Paralyzed
					    || _recoveryTypes[q].recoveryArea == EItemRecoveryArea.HealAllStatus)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Does this item heal poison?
		/// </summary>
		/// <value>The heals poison.</value>
		public RecoveryTriplet healsPoison
		{
			get
			{
				for (int q = 0; q < _recoveryTypes.size; q++)
				{
					// Takes the first Poison or HealAllStatus entry in list order, or null.
					if (_recoveryTypes[q].recoveryArea == EItemRecoveryArea.Poison
					    || _recoveryTypes[q].recoveryArea == EItemRecoveryArea.HealAllStatus)
					{
						return _recoveryTypes[q];
					}
				}
				
				return null;
			}
		}
	}
}
