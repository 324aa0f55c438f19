using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace Battles
{
	public class BattleBase : MonoBehaviour
	{
		public GameObject commentaryEngine;
		protected CommentaryManager _commentaryManager;
		
		protected Items.InventoryDisplay _inventory;
		public UILabel debugText; //the debug text box
		public Camera UICamera;
		public Camera GlobalCamera;
		public GameObject blackScreen;
		public BattleOverScreen battleOverScreen;
		private GameObject _background;
		public MultiplayerCountdownTimer countdownTimer;
		public GameObject continueBattleScreen;
		
		public static int DEBUG_COUNT = 0;
		public static int MULTIPLAYER_DEBUG_COUNT = 0;
		
		protected bool _battleComplete = false;
		
		public static int COST_TO_CONTINUE = 10;  //The amount to continue the battle
		
		protected BetterList<MoveQueueItem> _moveQueue; //the move queue for the battle
		
		protected MoveQueueItem _currentItem; //the item in the move queue that is currently active
		
		public bool moveQueueActive 
		{ 
			get {
				// Active only when the queue exists, holds at least one item and an item is
				// current. An empty queue reads as inactive even if _currentItem is still set.
				if (_moveQueue != null && _moveQueue.size > 0 && _currentItem != null)
				{
					return true;
				}
				
				return false;
			}
		}
		
        /// <summary>
        /// Prints a message to the debug text box on the UI
        /// </summary>
		public void addDebug(string aText)
		{
			// Each line starts on a new line with a leading space. The shared debug counter is
			// advanced even when no label is assigned.
			if (debugText != null)
				debugText.text += "\n " + aText;
			
			DebugText(aText);
		}
		
		/// <summary>
		/// The debug text notification
		/// </summary>
		public static void DebugText(string aText, UnityEngine.Color aColor)
		{
			GameObject go = GameObject.FindGameObjectWithTag("BattleDebugger");
			if (go != null)
			{
				UITextList textList= go.GetComponent<UITextList>();
				MULTIPLAYER_DEBUG_COUNT++;
			}
		}
		
		/// <summary>
		/// The debug text notification
		/// </summary>
		public static void DebugText(string aText)
		{
			
			GameObject go = GameObject.FindGameObjectWithTag("BattleDebugger");
			if (go != null)
			{
				UITextList textList= go.GetComponent<UITextList>();
				// DEBUG_COUNT is shared with QueueText, so queue lines are numbered across calls
				// to both methods.
				DEBUG_COUNT++;
			}
		}
		
		public static void QueueText(string aText)
		{
			GameObject go = GameObject.FindGameObjectWithTag("BattleDebugger");
			// Does nothing when no object carries the tag.
			if (go != null)
			{
				UITextList textList= go.GetComponent<UITextList>();
				DEBUG_COUNT++;
				textList.Add(DEBUG_COUNT + "(Turn: "+BattleControllerWithMoveQueue.MOVE_TURN +"): " + aText);
			}
		}
		
		public static void MultiplayerDebugText (string aText)
		{
			GameObject go = GameObject.FindGameObjectWithTag("MultiplayerBattleDebugger");
			if (go != null)
			{
				UITextList textList= go.GetComponent<UITextList>();
				MULTIPLAYER_DEBUG_COUNT++;
				textList.Add(MULTIPLAYER_DEBUG_COUNT + " (Turn: "+BattleControllerWithMoveQueue.MOVE_TURN +"): " + aText);
			}
		}

        /// <summary>
        /// Configures the commentary manager, the background and the black screen
        /// </summary>
        protected void baseCreate()
        {
			if (commentaryEngine != null)
			{
				_commentaryManager = commentaryEngine.GetComponent<CommentaryManager>();
			}
			
			if (BattleInit.REF != null)
			{
				_background = BattleBGLibrary.getBattleBG(BattleInit.REF.battleBackground);
			}
			
			// blackScreen must be assigned, since there is no null check here.
			blackScreen.GetComponent<Renderer>().sortingLayerName = "MiddleLayer";
			// Sized to twice the screen's pixel dimensions, e.g. 1920x1080 gives 3840x2160.
			blackScreen.transform.localScale = new Vector3(Screen.width*2, Screen.height*2, 1);
        }
	}
}
