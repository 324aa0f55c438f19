using UnityEngine;
using PixelCrushers.DialogueSystem;
using Items;
using worldstore;

namespace Battles
{
    public class BattleControllerWithInterface : BattleControllerWithParticleEngines
	{
		public GameObject movesBar;
		public GameObject worldStoreBtn;
		public UILabel topLabel;
		
		protected MovesBarController barController;  //controls the moves bar
		
		public GameObject baitButton;
		public GameObject escapeButton;
		
        protected string _battlesConversation = string.Empty;

		bool _conversationOpen = false;  //a flag that is set when the conversation is open or not
		
		protected bool _convertToWild = false;
		
		private WorldStoreMain _ws;
		
		/// <summary>
        /// Starts the battle conversation, if one is set
        /// </summary>
        protected void startConversation()
        {
			// A null or empty conversation name starts nothing.
			if (_battlesConversation != null && _battlesConversation.Length > 0)
			{
				Lua.Result vVal = DialogueLua.GetVariable("battleTurn");
				vVal = DialogueLua.GetVariable("moveQueueEntryVal");
				// Needs a MainCamera-tagged object with a ConversationTrigger and a UIRoot-tagged
				// object. The UIRoot transform is passed to OnUse.
				ConversationTrigger convoTrigger = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ConversationTrigger>();
				convoTrigger.conversation = _battlesConversation;
				convoTrigger.OnUse(GameObject.FindGameObjectWithTag("UIRoot").transform);
			}
        }
		
		
		
		/// <summary>
        /// Called when a conversation opens; hides the moves bar
        /// </summary>
		public void conversationOpen()
		{
			_conversationOpen = true;
			barController.show = false;
			
			
		}
		
        /// <summary>
        /// This function is called after a conversation closes. Its used to let the player select the next move!
        /// </summary>
		public void testHighlightButtons()
		{
			_conversationOpen = false;
			
			Lua.Result aItem = DialogueLua.GetVariable("itemToAward");
			
			// An empty string means there is nothing to award. Clearing the variable afterwards
			// stops the item being added again when the next conversation closes.
			if (aItem.AsString.Length > 0)
			{
				PlayerMain.REF.addToInventory(aItem.AsString);
				
				DialogueLua.SetVariable("itemToAward", string.Empty);
			}
			
			Lua.Result aAutoPlayMove = DialogueLua.GetVariable("AutoSelectMove");
			// -1 means no move is requested. Resetting to -1 stops the same move from being
			// auto-selected again.
			if (aAutoPlayMove.AsInt > -1)      
			{
				Debug.Log("testHighlightButtons: " + aAutoPlayMove.AsInt);
				AutoSelectMove(aAutoPlayMove.AsInt);
				DialogueLua.SetVariable("AutoSelectMove", -1);
				
			    // Value 6 also marks the battle for conversion to wild and brings back the bait
			    // button.
			    if (aAutoPlayMove.AsInt == 6) //convert to wild!
				{
					_convertToWild = true;
					baitButton.gameObject.SetActive(true);		
				}
			}
			
			// After the battle is complete, the bar stays hidden.
			if (!_battleComplete)
			{
				barController.show = true;				
			}
		}
		
        /// <summary>
        /// Selects the move in a programatic method... basically it forces a click on the button to run the move.
        /// </summary>
		void AutoSelectMove(int aMoveIndex)
		{
			barController.AutoSelectMove(aMoveIndex);
		}

        /// <summary>
        /// Returns the current battle turn
        /// </summary>
		protected int _battleTurn 
		{
			get { 
					return DialogueLua.GetVariable("battleTurn").AsInt;  
					
			}
			
			set {
					//reset the turn entry to 0
					_positionOfMoveQueueEntry = 0;
				
					DialogueLua.SetVariable("moveQueueEntryVal", 0);
					DialogueLua.SetVariable("battleTurn", value); 
					}
		}
		

        /// <summary>
        /// Tracks the position of the current move queue item based on the battle turn
        /// </summary>
		protected int _positionOfMoveQueueEntry
		{
			get { 
				
				Lua.Result vResult = DialogueLua.GetVariable("moveQueueEntryVal");
				
				// 100 is how 0 is stored. Set 0 stores 100 and reads back 0, while set 3 stores
				// and reads 3.
				if (vResult.AsInt == 100)
				{
					return 0;
				} else {
					return vResult.AsInt;
				}
					
					
					}
			
			set { 
					if (value == 0)
					{
				value = 100;
					}
				
				DialogueLua.SetVariable("moveQueueEntryVal", value); 
					
					}
		}
		
		
        /// <summary>
        /// Unpacks the battle init data for the required fields
        /// </summary>
        protected override void unpackInitData()
		{
		   base.unpackInitData();
			
			// Fades the black screen fully transparent over 0.1 seconds.
			FadeBlackScreen(0, 0.1f);
		}
		
        /// <summary>
        /// Hides the extra buttons from view
        /// </summary>
		protected void hideExtraButtons()
		{
			// Only baitButton is null-checked. The escape and store buttons are expected to be
			// assigned whenever it is.
			if (baitButton != null)
			{
				baitButton.gameObject.SetActive(false);
				escapeButton.gameObject.SetActive(false);
				worldStoreBtn.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
        /// Fades the black screen up or down over time
        /// </summary>
		protected void FadeBlackScreen(float aEndLevel, float aTime)
		{
		   iTween.FadeTo(blackScreen, aEndLevel, aTime);
		}
		
		/// <summary>
        /// Called when the scene is finished loading
        /// </summary>
        void Awake()
        {
            // The bar starts hidden and inactive until showMovesForMonster activates it.
            barController = movesBar.GetComponent(typeof(MovesBarController)) as MovesBarController;
			
			barController.show = false;

            barController.gameObject.SetActive(false);
        }
		
		
		/// <summary>
        /// When the player hits the store button, launch the world store!
        /// </summary>
		public void onWorldStore()
		{
			WorldStoreMain ws = Utils.AlertGUI.REF.LaunchStore();
			// The store reference is kept on this controller.
			_ws = ws;
			ws.initForBattle();
		}
		
		/// <summary>
        /// When the user is finished using the inventory
        /// </summary>
		protected void onHideInventory()
		{
			if (_inventory != null)
			{
				_inventory.onHideInventory -= new Items.InventoryDisplay.OnInventoryHide(onHideInventory);
				
				barController.show = true;
				
				cleanInventoryListeners();
				
				_inventory = null;
			}
		}
		
		/// <summary>
        /// Removes the inventory listeners
        /// </summary>
		protected virtual void cleanInventoryListeners()
		{
			if (_inventory != null)
			{
				// Both handlers are removed before the display is destroyed.
				_inventory.onBaitSelected -= new InventoryDisplay.OnBaitSelected(onBaitUsed);
				_inventory.onHideInventory -= new InventoryDisplay.OnInventoryHide(onHideInventory);
				
				Destroy(_inventory);
			}
		}
		
		/// <summary>
        /// When the player hits the bait button and is in the middle of a battle (normal also)
        /// </summary>
		protected void onBaitUsed(ItemBait aBaitItem)
		{
		}
		

        /// <summary>
        /// This method is used to show the moves for a certain monster.
        /// </summary>
		protected void showMovesForMonster(GameObject aMonster)
		{
			showMovesForMonster(BattleConstants.gameObjectToBattleMonster(aMonster));
		}
		
		/// <summary>
        /// This method uses the battle move bar controller and sets the monster moves
        /// </summary>
		protected void showMovesForMonster(BattleMonster aMonster)
		{
			// The conversation starts before the bar is shown. If it opens, conversationOpen hides
			// the bar again.
			startConversation();
			
			barController.gameObject.SetActive(true);
			barController.show = true;
			
			barController.setMonsterMoves(aMonster);
			
			// Darkens the background to 0.8 behind the moves bar.
			FadeBlackScreen(0.8f, 0.1f);
	
			topLabel.text = string.Empty;
			topLabel.gameObject.SetActive(true);
		}
		
		/// <summary>
        /// Changes the sorting layer of the monster to the given layer
        /// </summary>
		protected void moveMonsterToLayer(BattleMonster aMonster, string aLayer)
		{
			aMonster.sortingLayer = aLayer;
		}
		
		
	}
}
