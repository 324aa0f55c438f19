using UnityEngine;
using Items;


namespace Items
{
	/// <summary>
	/// Inventory display. This is the top-level class of the inventory GUI space.
	/// It is responsible for all inventory GUI operations, including putting up
	/// the base information, as well as listening for item clicks.
	/// It also is responsible for knowing if we are in a bait view or a battle
	/// item view.
	/// </summary>
	public class InventoryDisplay : MonoBehaviour
	{
		// we have three delegates since we need to be able to specify
		// what type of return we need for each item in the event that
		// the user selects that item for use.
		public delegate void OnBaitSelected(ItemBait aItem);
		public delegate void OnItemSelected(ITMItem aItem);
		public delegate void OnInventoryHide();

		#region constants
		// we have to define the maximum number of items in the inventory
		// since Unity cannot handle asynch cal request without stalling.
		public const int MAX_ITEMS_PER_PAGE = 16;
		#endregion

		#region public member variables
		// whether this is active or not.
		public bool isActive;
		// the header displayed on the inventory that displays which category we are in
		public UILabel categoryDisplay;
		// prefab for individual items.
		public InventoryItemDisplay[] items;
		// full view display of the items
		public InventoryItemFullDisplay fullDisplay;
		// assignment screen when a user wants to use an item on a monster.
		public AssignItemToMonster assignItem;
		// the monster currently targeted for inventory usage. If null, we're in a
		// general inventory usage view.
		public static MonsterDataMain targetMonster;
		// the type of inventory we are looking at (i.e. the context).
		public static EInventoryType inventoryType;
		// button for exiting the inventory view.
		public UIButton exitBtn;
		#endregion


		#region private member variables
		// the current page we are on.
		private int _currentPage = 0;
		public bool listeningToFullItem = false;
		#endregion
		
		#region delegates and events
		
		/// <summary>
		/// Events for communicating with anything that has listened for an on Hide change
		/// </summary>
		public event OnBaitSelected onBaitSelected;
		public event OnItemSelected onItemSelected;
		public event OnInventoryHide onHideInventory;
		
		#endregion

		/// <summary>
		/// Sets the inventory target. This is an enum and does not take in additional information
		/// </summary>
		/// <param name="aInventoryType">A inventory type.</param>
		public static void setInventoryTarget(EInventoryType aInventoryType)
		{
			inventoryType = aInventoryType;
		}

		/// <summary>
		/// Sets the inventory target. This takes in a monster to assist the inventory class in knowing exactly
		/// what to do with daya. This should NOT be hidden behind a function and remane "setInventoryTarget" as this
		/// could lead to confusion.
		/// </summary>
		/// <param name="aMonster">A monster.</param>
		public static void setInventoryTarget(MonsterDataMain aMonster)
		{
			// Both fields are static, so every InventoryDisplay instance shares this target and
			// view type.
			targetMonster = aMonster;

			// Only a wild monster forces BaitView. For any other monster, inventoryType keeps
			// whatever was set before.
			if (aMonster.ownershipStatus == EOwnershipStatus.Wild)
			{
				inventoryType = EInventoryType.BaitView;
			}
		}

		/// <summary>
		/// Hides the detail panel, shows or hides this object to match isActive, and wires the exit
		/// button and every slot's click to this display.
		/// </summary>
		public void Awake()
		{
			fullDisplay.gameObject.SetActive (false);
			gameObject.SetActive (isActive);

			if (exitBtn != null)
			{
				UIEventListener.Get (exitBtn.gameObject).onClick += hideInventory2;
			}

			for (int q = 0; q < items.Length; q ++)
			{
				items[q].onClicked += onItemHasBeenClicked;
			}
		}

		private void OnDestroy()
		{
			for (int q = 0; q < items.Length; q++)
			{
				items[q].onClicked -= onItemHasBeenClicked;
			}

			if (fullDisplay != null)
			{
				listeningToFullItem = false;
				fullDisplay.onItemUsed -= onItemUsed;
			}

			// Clears the static target so a later inventory does not start with this monster
			// selected; inventoryType is left as it is.
			targetMonster = null;
		}
		
		
		private void onInventoryChanged(InventoryItem aItem)
		{
		}

		/// <summary>
		/// Takes a GameObject parameter to fit NGUI's UIEventListener click signature, which lets
		/// the exit button call it. It otherwise matches hideInventory.
		/// </summary>
		public void hideInventory2(GameObject go)
		{
			isActive = false;
			
			assignItem.gameObject.SetActive(false);
			this.gameObject.SetActive(isActive);
			
			AvatarMover.setJoystickActive(true);
			
			if (onHideInventory != null)
			{
				onHideInventory();
			}
			
			// Removing a handler that is not subscribed does nothing in C#, so hiding twice is
			// harmless.
			PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
		}
		
		public void hideInventory()
		{
			isActive = false;
			
			assignItem.gameObject.SetActive(false);
			this.gameObject.SetActive(isActive);
			
			AvatarMover.setJoystickActive(true);
			
			if (onHideInventory != null)
			{
				onHideInventory();
			}
			
			PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
		}
		
		
		/// <summary>
		/// Destroy takes effect at the end of the frame, and OnDestroy then detaches the slot and
		/// detail-panel handlers.
		/// </summary>
		public void hideInventoryAndDestroy()
		{
			isActive = false;
			
			AvatarMover.setJoystickActive(true);
			
			if (onHideInventory != null)
			{
				onHideInventory();
			}
			
			PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
			
			Destroy (gameObject);
		}
		
		/// <summary>
		/// Subscribes to inventory changes, rebuilds the whole-inventory table and locks the
		/// joystick only when opening; closing reverses the subscription and the lock.
		/// </summary>
		public void Toggle()
		{
			isActive = !isActive;
			
			assignItem.gameObject.SetActive(false);
			this.gameObject.SetActive(isActive);
			
			if (isActive)
			{
				PlayerMain.REF.onInventoryChanged += onInventoryChanged;
				createTableItems();

				AvatarMover.setJoystickActive(false);
			}
			else
			{
				PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
				
				AvatarMover.setJoystickActive(true);
				
			}
		}
		
		/// <summary>
		/// Passing false closes the inventory the same way Toggle does; passing true opens it with
		/// the whole inventory shown.
		/// </summary>
		public void Toggle(bool aShowAll)
		{
			isActive = aShowAll;
			
			assignItem.gameObject.SetActive(false);
			this.gameObject.SetActive(aShowAll);
			
			
			if (isActive)
			{
				PlayerMain.REF.onInventoryChanged += onInventoryChanged;
				
				if (aShowAll == true)
				{
					createTableItems();
				}

				AvatarMover.setJoystickActive(false);
			}
			else
			{
				AvatarMover.setJoystickActive(true);
				
				PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
			}
		}
		
		private void hideAllItems()
		{
			for (int q = 0; q < items.Length; q ++)
			{
				items[q].gameObject.SetActive (false);
			}
		}


		/// <summary>
		/// Raises the item has been clicked event.
		/// This is relevant for battle types/full types. (not standard views)
		/// </summary>
		/// <param name="aItem">A item.</param>
		public void onItemHasBeenClicked(InventoryItem aItem)
		{
			Debug.Log ("Item has been clicked: " + aItem.item.Name ());

			fullDisplay.gameObject.SetActive(true);

			fullDisplay.initItem(aItem, assignItem);

			// Without this guard, each click would add another handler to the detail panel, and
			// one use would run onItemUsed several times.
			if (!listeningToFullItem)
			{
                fullDisplay.onItemUsed += onItemUsed;
				listeningToFullItem = true;
			}

		}

		/// <summary>
		/// Raises the item used event.
		/// </summary>
		/// <param name="aItem">A item.</param>
		private void onItemUsed(ITMItem aItem)
		{
            // The player's inventory is updated before onItemSelected listeners run, so they
            // already see the new state.
            PlayerMain.REF.removeFromInventory(aItem);

			if (onItemSelected != null)
			{
				onItemSelected(aItem);
			}

			// if we're in a context where we immediately want to hide the
			// inventory upon item use, then do so.
			if (InventoryDisplay.inventoryType == EInventoryType.BaitView ||
			    InventoryDisplay.inventoryType == EInventoryType.Battleview)
			{
				// Closes after use in bait and battle views; in every other view the inventory
				// stays open.
				Toggle(false);
			}
		}
		
		
		public void createBattleItemsTable()
		{
			// get all of the recovery, boost and vitamin items
			BetterList<InventoryItem> items = PlayerMain.REF.itemsOfType(EItemType.Vitamin
			                                                             | EItemType.Recovery | EItemType.BattleBoost);

			
			displayItems(items);
			
			categoryDisplay.text = "Battle Items";
		}

		
		private void displayItems(BetterList<InventoryItem> aItems)
		{
			// Counts the slots filled so far, starting at slot 0 for each page.
			int itemCounter = 0;

			// Covers entries _currentPage*16 through _currentPage*16+15; for example page 1 covers
			// 16 to 31, in slots 0 to 15. Slots past the end of aItems are hidden.
			for (int q = _currentPage*MAX_ITEMS_PER_PAGE; q < (_currentPage*MAX_ITEMS_PER_PAGE)+MAX_ITEMS_PER_PAGE; q ++)
			{
				InventoryItemDisplay disp = items[itemCounter];
				itemCounter++;
				if (q >= aItems.size)
				{
					disp.gameObject.SetActive (false);
				}
				else
				{
					disp.initItem (aItems[q]);
					
					disp.gameObject.SetActive (true);
				}
			}
		}

		public void createBaitsTable()
		{
			BetterList<InventoryItem> items = PlayerMain.REF.itemsOfType(EItemType.Bait);

			displayItems(items);

			categoryDisplay.text = "All Baits";
		}

		
		/// <summary>
		/// This is the table Toggle builds on opening: every owned item, whatever its type.
		/// </summary>
		private void createTableItems()
		{
			BetterList<InventoryItem> items = PlayerMain.REF.allItems;
			
			displayItems(items);
			
			categoryDisplay.text = "Whole Inventory";
		}
	}
}
