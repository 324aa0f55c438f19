using UnityEngine;


namespace Items
{
	/// <summary>
	/// Single inventory item display.
	/// Shows a single inventory item which comprises of a title, description, and item count.
	/// If that item is clicked then the element firies an event up to any listeners.
	/// </summary>
	public class InventoryItemDisplay : MonoBehaviour
	{

		#region Delegates And Events
		public delegate void OnItemClicked(InventoryItem aItem);

		/// <summary>
		/// Occurs when we are clicked.
		/// </summary>
		public event OnItemClicked onClicked;

		#endregion

		// the title label of this item.
		public UILabel itemTitle;
		// a label containing the count of this item we have in our inventory.
		public UILabel itemCount;
		// the actual item being displayed by this display.
		public InventoryItem item;
		//The item image texture
		public UITexture texture;

		//Whether we're currently listening to the player's inventory
		public bool listening = false;

		/// <summary>
		/// Fills the slot from the entry and subscribes once to inventory changes so the count
		/// label stays current.
		/// </summary>
		public void initItem(InventoryItem aItem)
		{
			// set the title to the name
			itemTitle.text = aItem.item.Name();
			
			// The child named "Texture" is looked up on every call, so it replaces whatever was
			// assigned to texture in the inspector.
			texture = transform.FindChild ("Texture").gameObject.GetComponent<UITexture>();
			texture.mainTexture = aItem.item.texture();
			
			// set the item count to the inventories count for this item.
			itemCount.text = aItem.count.ToString();
			
			UIButton btn = this.GetComponent<UIButton>();
			// NGUI calls onItemClicked by name through this string, so renaming the method breaks
			// the click without any compile error. Added once, however often the slot is filled.
			EventDelegate.Add (btn.onClick, new EventDelegate(this, "onItemClicked"));
			
			item = aItem;
			
			// Keeps a single subscription; OnDisable clears the flag so the next initItem
			// subscribes again.
			if (!listening)
			{
				listening = true;
				
				PlayerMain.REF.onInventoryChanged += onInventoryChanged;
			}
			
		}
		
		
		public void OnDisable()
		{
			listening = false;
			
			PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
		}
		
		
		/// <summary>
		/// Raises the inventory changed event.
		/// </summary>
		/// <param name="aItem">A item.</param>
		private void onInventoryChanged(InventoryItem aItem)
		{
			// Refreshes from this slot's own entry whatever item changed, so any inventory change
			// rewrites the count.
			itemCount.text = item.count.ToString();
		}
		
		/// <summary>
		/// This is lowercase, so Unity does not call it as a frame update; the parameter is
		/// ignored.
		/// </summary>
		public void update(InventoryItem aItem)
		{
			itemCount.text = item.count.ToString();
		}
		
		
		public void onItemClicked()
		{
			if (onClicked != null)
			{
				onClicked(item);
			}
		}
	}
}
