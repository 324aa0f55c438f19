using UnityEngine;
using GoogleFu;
using Items;

using Utils;


namespace Items
{
	/// <summary>
	/// Full inventory item display. This will be the master display of the item, and can be
	/// used in a number of different cases.
	/// </summary>
	public class InventoryItemFullDisplay : MonoBehaviour
	{
		public delegate void OnItemUsed(ITMItem aItem);

		/// <summary>
		/// Occurs when item used.
		/// </summary>
		public event OnItemUsed onItemUsed;

		/// <summary>
		/// The title of this full item display
		/// </summary>
		public UILabel title;
		/// <summary>
		/// The description of this item. This gives an in depth view on how the item works.
		/// </summary>
		public UILabel description;
		/// <summary>
		/// The cost of this item in soft currency.
		/// </summary>
		public UILabel softCost;
		/// <summary>
		/// The cost of this item in hard currency.
		/// </summary>
		public UILabel hardCost;
		/// <summary>
		/// The number of this type of item we currently have.
		/// </summary>
		public UILabel itemCount;
		/// <summary>
		/// The button representing sending this item away to sell.
		/// </summary>
		public UIButton btnSell;
		/// <summary>
		/// Button to instruct the system to use this item.
		/// </summary>
		public UIButton btnUse;
		/// <summary>
		/// The image of this item.
		/// </summary>
		public UITexture textureImage;

		// we need access to our assign item 
		private AssignItemToMonster _assignScreen;
		// an item to display.
		private InventoryItem _item;
		
		public bool listening = false;
		
		/// <summary>
		/// Also runs from onInventoryChanged to refresh the panel; the listening flag stops that
		/// second call from subscribing again.
		/// </summary>
		public void initItem(InventoryItem aItem, AssignItemToMonster aAssignScreen)
		{
			title.text = aItem.item.Name();
			
			_item = aItem;
			
			if (!listening)
			{
				PlayerMain.REF.onInventoryChanged += onInventoryChanged;
				listening = true;
			}
			
			
			// set the description to the description
			description.text = aItem.item.Description();
			
			// set the soft cost to the soft cost of the item.
			softCost.text = aItem.item.SoftCost().ToString();
			
			// set the hard cost to the hard cost of the item
			hardCost.text = aItem.item.HardCost().ToString();
			
			
			// set the item count to the inventories count for this item.
			itemCount.text = aItem.count.ToString();
			
			// assignment screen (used for picking what monster receives this item)
			_assignScreen = aAssignScreen;
			
			// if we're in bait view, and we can sell, then hide the button
			if (InventoryDisplay.inventoryType == EInventoryType.BaitView && btnSell != null)
			{
				btnSell.gameObject.SetActive (false);
			}
			
			
			// set the image on the texture
			textureImage.mainTexture = aItem.item.texture();
			
		}
		
		
		// A destroyed panel stops listening, so a later change refreshes nothing.
		private void OnDestroy()
		{
			if (listening && PlayerMain.REF != null)
			{
				PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
			}
		}
		
		private void onInventoryChanged(InventoryItem aItem)
		{
			// Reference comparison: the panel refreshes only when the changed entry is the very
			// InventoryItem object on display.
			if (aItem == _item)
			{
				initItem(aItem, _assignScreen);
			}
		}
		
		
		
		/// <summary>
		/// Deal with the use button being pressed, where we determine
		/// if we're in a general use-case, or a specific one, and then execute
		/// the proper logic based on this information
		/// </summary>
		public void onUseItem()
		{
			// With a count of zero or less, only an alert is shown; no monster or player state is
			// touched.
			if (_item.count <= 0)
			{
				// alert to the fact we cannot use the item since we have none left
				// in our inventory
				AlertGUI.REF.DoGeneralAlert("Cannot Use Item", "You have no " + _item.item.Name() + "'s left!");
				return;
			}
			
			if (InventoryDisplay.targetMonster != null)
			{
				Debug.Log ("Inventory display target monster is not null");

				if (InventoryDisplay.inventoryType == EInventoryType.BaitView)
				{
					Debug.Log ("Inventory type is bait view");
					// in a bait view context
					if (InventoryDisplay.targetMonster.ownershipStatus == EOwnershipStatus.Wild)
					{
						// for catching monsters
						MonsterDataMain monData = InventoryDisplay.targetMonster;
						if (monData.useBaitOnMonster(_item.item, true) == EItemUsageType.Consumed)
						{
							if (onItemUsed != null)
							{
								onItemUsed(_item.item);
							}
						}
					}
				}
				else if (InventoryDisplay.inventoryType == EInventoryType.Battleview)
				{
					// for in battle items
					MonsterDataMain monData = InventoryDisplay.targetMonster;
					
					// if we can use it, just return that we can use it.
					if (monData.consumeItem(_item.item, false) == EItemUsageType.CouldUse)
					{
						if (onItemUsed != null)
						{
							onItemUsed(_item.item);
						}
					}
					else
					{
						AlertGUI.REF.DoGeneralAlert("Cannot Use Item", monData.name + " cannot currently consume " + _item.item.Name());
					}
				}
				else // monster view
				{
					// Covers every view other than bait and battle. Every result except UseFailed
					// raises onItemUsed; only Equipped and Consumed also show a message.
					MonsterDataMain monData = InventoryDisplay.targetMonster;
					
					EItemUsageType itemUsageType = monData.consumeItem(_item.item, true);
					
					if (itemUsageType == EItemUsageType.UseFailed)
					{
						AlertWindowMain.NewAlertWindow("Failed to use "  + _item.item.Name(), "The item " + _item.item.Name() + " could not be used on " + monData.name);
					}
					else 
					{
						if (itemUsageType == EItemUsageType.Equipped)
						{
							AlertWindowMain.NewAlertWindow(_item.item.Name() + " Equipped", "The item " + _item.item.Name() + " is now equipped to " + monData.name);
						}
						else if (itemUsageType == EItemUsageType.Consumed)
						{
							AlertWindowMain.NewAlertWindow(_item.item.Name() + " Consumed", _item.item.Name() + " was eaten by: " + monData.name);
						}
						
						if (onItemUsed != null)
						{
							onItemUsed(_item.item);
						}
					}
				}
			}
			// if our target monster is null, 
			// that signifies that this view is being used for player
			// items.
			else
			{
                // With no target monster, player boosts go straight to the player. onItemUsed is
                // not raised on this path, and a false result shows nothing.
                if (_item.item.Type() == EItemType.PlayerBoost)
                {
                    bool buffApplied = PlayerMain.REF.consumeItem(_item.item);

                    if (buffApplied == true)
                    {
                        AlertGUI.REF.DoGeneralAlert ("Consumed: " + _item.item.Name(),  _item.item.Name() + " is now in effect!");
                    }
                }

                else
                {
				    // Any other item type opens the assignment screen, listing the player's battle
				    // monsters together with this inventory entry.
				    _assignScreen.initFromList(PlayerMain.REF.battleMonsters, _item);

                }
				
				 
			}
			
		}
		
		public void onSellItem()
		{
			
		}
	}
}
