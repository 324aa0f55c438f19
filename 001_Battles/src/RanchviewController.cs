/*
 * Runs the ranch screen, where the player's stored monsters are shown one box of eight at a time
 * beside three battle slots. Opening the screen, the element filters and the arrows all rebuild
 * the view through the spreadCreation coroutine. That coroutine clears the table, makes one
 * RanchviewMonsterItem per box entry and per battle position, and arms two frame counters. Over
 * the following frames, Update spends those counters, sizing the new items to the middle panel and
 * re-laying the table; it also shows or hides the tutorial arrow from a dialogue quest state. Drop
 * handlers move a monster to the front of the player's list and refresh the stats labels.
 */
using UnityEngine;
using System.Collections;
using PixelCrushers.DialogueSystem;
public class RanchviewController : MonoBehaviour 
{
	/// <summary>
	/// Box size; spreadCreation uses it to number a box's first slot.
	/// </summary>
	public const int MONSTERS_PER_PAGE = 8;
	/// <summary>
	/// Highest box index: pages run from 0 to MAX_PAGES inclusive, which makes 21 boxes, labelled 1
	/// to 21.
	/// </summary>
	public const int MAX_PAGES = 20;
	
	public CustomUIGridController leftGridController;
	public CustomUIGridController middleGridController;
	public CustomUIGridController rightGridController; 
	
	public UIGrid leftBattlePos;
	public UIGrid middleBattlePos;
	public UIGrid rightBattlePos;
	public UILabel boxLabel;

	public Ranchview.RanchviewMonsterItem monsterItemTemplate;
	public UITable table; 
	public UIScrollView scrollView;
	public UIWidget middlePanel;
	
	private int _lastTableCount = 0;
	
	/// <summary>
	/// Name prefix handed out by moveMonsterToStart; it counts down by one for each moved monster.
	/// </summary>
	private int _currentFront = 100093;

	private bool _rightBattlePos = false;
	private bool _middleBattlePos = false;
	private bool _leftBattlePos = false;

	/// <summary>
	/// Frames left in which Update re-lays the table; spreadCreation sets it.
	/// </summary>
	private int _tableUpdates = 2;
	/// <summary>
	/// Frames left in which Update resizes the new items to the middle panel.
	/// </summary>
	private int _startInit = 2;

	/// <summary>
	/// Current box index, wrapped by the arrow handlers.
	/// </summary>
	public int pageNumber;
	
	public GameObject arrowToRestMonster;
	
	public UILabel monstersCaught;
	public UILabel battlesWon;
	public UILabel multiplayerBattlesWon;
	
	public void OnDestroy()
	{
		// Awake may have left at once for the init scene, with no game to save.
		if(PlayerMain.REF != null)
		{
			PlayerMain.REF.saveMonsters();
		}
	}

	// Use this for initialization
	public void Awake () 
	{		
		// Without the player singleton there is nothing to show, so the init scene is loaded and
		// the rest of Awake is skipped.
		if(null == PlayerMain.REF)
		{
			Application.LoadLevel("InitGameScene");
			return;
		}
		
		UIButton btnRight = GameObject.Find("BoxGoRight").GetComponent<UIButton>();
		// The handlers are bound by method name string, so renaming onGoRightPage or onGoLeftPage
		// breaks these buttons without a compile error.
		btnRight.onClick.Add (new EventDelegate(this, "onGoRightPage"));
		
		UIButton btnLeft = GameObject.Find("BoxGoLeft").GetComponent<UIButton>();
		btnLeft.onClick.Add (new EventDelegate(this, "onGoLeftPage"));
		
		showMonsters(null);

		// Runs alongside the view build; it waits half a second first.
		StartCoroutine(startTutorialConversation());
		updateStats();
	}
	
	public void onFullHealUsed()
	{
		Utils.AlertGUI.REF.DoFullRanchHeal("");
	}
	
	protected IEnumerator startTutorialConversation()
	{
		yield return new WaitForSeconds(.5f);

		// Without a dialogue manager in the scene, the tutorial is skipped.
		if(GameObject.FindGameObjectWithTag("DialogueManager") != null)
		{

			ConversationTrigger conversation = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<ConversationTrigger>();
			conversation.conversation = "Resting Tutorial";
			// Starts the "Resting Tutorial" conversation through the trigger on the UI root, then
			// advances it once.
			conversation.OnUse();

			GameObject dialogueObject = GameObject.Find("NGUIDialogue 1");
			PixelCrushers.DialogueSystem.NGUI.NGUIDialogueUI dialogueUI = dialogueObject.GetComponent<PixelCrushers.DialogueSystem.NGUI.NGUIDialogueUI>();
			dialogueUI.OnContinue();
			dialogueUI.dialogue.npcSubtitle.panel.gameObject.SetActive(true);
			yield return new WaitForSeconds(.1f);


			GameObject npcPan = dialogueUI.dialogue.npcSubtitle.panel.gameObject;
			
			yield return new WaitForSeconds(.1f);
			
			
			// Forces the NPC subtitle panel active, along with its children and their children.
			// This reaches two levels deep, so deeper objects keep their current state.
			npcPan.gameObject.SetActive(true);
			int childCount = npcPan.transform.childCount;
			for (int i = 0; i < childCount; ++i)
			{
				GameObject thisChild = npcPan.transform.GetChild(i).gameObject;
				thisChild.SetActive(true);
				for(int x = 0; x < thisChild.transform.childCount; ++x)
				{
					thisChild.transform.GetChild(x).gameObject.SetActive(true);
				}
			}
		}
	}
	
	public void onGoLeftPage ()
	{
		pageNumber--;
		
		// Wraps from box 0 to MAX_PAGES.
		if(pageNumber < 0) 
		{
			pageNumber = MAX_PAGES;
		}
		
		StartCoroutine(spreadCreation(pageNumber));
	}
	
	public void onGoRightPage ()
	{
		pageNumber++;
		
		// Wraps from MAX_PAGES back to box 0.
		if(pageNumber > MAX_PAGES) 
		{
			pageNumber = 0;
		}
		
		StartCoroutine(spreadCreation(pageNumber));
	}
	
	public void onExitToWorld()
	{		
		Application.LoadLevel ("MapChangeSplashScreen");
	}
	
	public void onAllElements()
	{
		showMonsters(null);
	}
	
	public void onAirElements()
	{
		showMonsters(ElementalLibrary.REF.getElement("Air"));
	}
	
	public void onEarthElements()
	{
		showMonsters(ElementalLibrary.REF.getElement("Earth"));
	}
	
	public void onElectricElements()
	{
		showMonsters(ElementalLibrary.REF.getElement("Electric"));
	}
	
	public void onFireElements()
	{		
		showMonsters(ElementalLibrary.REF.getElement("Fire"));
	}

	public void onArcaneElements()
	{
		showMonsters(ElementalLibrary.REF.getElement("Arcane"));
	}
	
	public void onIceElements()
	{
		showMonsters(ElementalLibrary.REF.getElement("Ice"));
	}
	
	public void onWaterElements()
	{
		showMonsters(ElementalLibrary.REF.getElement("Water"));
	}

	private void clearTable()
	{
		
			for(int i = 0; i < table.GetChildList().Count; ++i)
			{
				// Destroy is deferred to the end of the frame, so the child list is emptied by
				// hand below. Otherwise Update would count new items together with the old ones.
				Object.Destroy(table.GetChildList()[i].gameObject);
			}
			
			// Also destroys every object carrying this tag, wherever it is parented.
			GameObject[] monstersItems = GameObject.FindGameObjectsWithTag("RanchviewMonsterItem");
			for(int i = 0; i < monstersItems.Length; ++i)
			{
				Object.Destroy(monstersItems[i]);
			}
			
			table.GetChildList().RemoveRange(0,table.GetChildList().Count);
			table.GetChildList().Clear ();
	}

	private void showMonsters(ElementalType aElementType)
	{
		// Every filter shows box 0.
		StartCoroutine(spreadCreation(0));
	}

	private IEnumerator spreadCreation(int aBox)
	{
		_tableUpdates = 2;
		_startInit = 2;
		boxLabel.text = System.Convert.ToString(aBox+1);
		// Monsters are reorganized before the box is read, so the entries follow the player's
		// current order.
		PlayerMain.REF.reorganizeMonsters();
		BetterList<MonsterDataMain> allMonsters = PlayerMain.REF.monstersForBox(aBox);
		BetterList<MonsterDataMain> battleMonsters = PlayerMain.REF.battlePositions;
		clearTable();
		
		int countToMake = 0;
		
		
		// Table place numbers start after the battle slots. Box 2, for example, starts at 16 +
		// BATTLE_SLOTS, and each entry adds one.
		int startPlace = (MONSTERS_PER_PAGE*aBox) + PlayerMain.BATTLE_SLOTS;
		
		for(int i = 0; i < allMonsters.size; i++)
		{


			if(null != allMonsters[i])
			{
				GameObject go = NGUITools.AddChild(table.gameObject, monsterItemTemplate.gameObject);

				
				UIDragDropItem item = go.GetComponent<UIDragDropItem>();				
				UISprite s = go.GetComponent<UISprite>();
				s.depth = 1;

				UIDragDropContainer container = go.GetComponent<UIDragDropContainer>(); 
				container.reparentTarget = table.gameObject.transform;
				
				item.gameObject.transform.parent = table.gameObject.transform;
				
				// A name is the running index plus 100100, a percent sign and the monster name, so
				// entry 3 becomes "100103%" followed by the name. moveMonsterToStart later swaps
				// the part before the percent sign.
				go.name = (i + 100100) +"%" + allMonsters[i].name;
				Ranchview.RanchviewMonsterItem m = go.GetComponent<Ranchview.RanchviewMonsterItem>();
				m.init (allMonsters[i], startPlace); 
			}
			else
			{
				GameObject go = NGUITools.AddChild(table.gameObject, monsterItemTemplate.gameObject);

				UIDragDropItem item = go.GetComponent<UIDragDropItem>();
				
				UIDragDropContainer container = go.GetComponent<UIDragDropContainer>(); 
				container.reparentTarget = table.gameObject.transform;
				
				UISprite s = go.GetComponent<UISprite>();
				s.depth = 1;
				item.gameObject.transform.parent = table.gameObject.transform;
				
				go.name = (i + 100100) +"%EmptySpace" + startPlace;
				Ranchview.RanchviewMonsterItem m = go.GetComponent<Ranchview.RanchviewMonsterItem>();
				// A null entry still gets an item; init then turns it into a dark Empty slot.
				m.init (allMonsters[i], startPlace);
			}
			startPlace++;
		
		}
		
		 
		
		for(int i = 0; i < battleMonsters.size; i++)
		{
			// Battle index 1 goes to the left grid, index 0 to the middle and index 2 to the
			// right. Any higher index gets no item.
			if(i == 1)
			{
				_leftBattlePos = true;
				
				GameObject go = NGUITools.AddChild(leftBattlePos.gameObject, monsterItemTemplate.gameObject);
				
				UISprite s = go.GetComponent<UISprite>();
				s.depth = 1;
				
				UIDragDropContainer container = go.GetComponent<UIDragDropContainer>(); 
				container.reparentTarget = leftBattlePos.gameObject.transform;
				
				// The prefixes come out as 10097 for left, 10095 for middle and 10096 for right.
				// nameFromMonster gives Empty for a vacant position.
				go.name = (i + 10096) +"%" + nameFromMonster(battleMonsters[i]);
				Ranchview.RanchviewMonsterItem m = go.GetComponent<Ranchview.RanchviewMonsterItem>();
				m.init (battleMonsters[i], i);
			}
			
			if(i == 0)
			{
				
				_middleBattlePos = true;
				
				GameObject go = NGUITools.AddChild(middleBattlePos.gameObject, monsterItemTemplate.gameObject);
				
				UISprite s = go.GetComponent<UISprite>();
				
				UIDragDropContainer container = go.GetComponent<UIDragDropContainer>(); 
				container.reparentTarget = middleBattlePos.gameObject.transform;
				
				s.depth = 1;
				
				go.name = (i + 10095) +"%" + nameFromMonster(battleMonsters[i]);
				Ranchview.RanchviewMonsterItem m = go.GetComponent<Ranchview.RanchviewMonsterItem>();
				m.init (battleMonsters[i], i);
			}
			
			if(i == 2)
			{
				
				_rightBattlePos = true;
				
				GameObject go = NGUITools.AddChild(rightBattlePos.gameObject, monsterItemTemplate.gameObject);
				
				UISprite s = go.GetComponent<UISprite>();
				
				UIDragDropContainer container = go.GetComponent<UIDragDropContainer>(); 
				container.reparentTarget = rightBattlePos.gameObject.transform;
				s.depth = 1;
				
				go.name = (i + 10094) +"%" + nameFromMonster(battleMonsters[i]);
				Ranchview.RanchviewMonsterItem m = go.GetComponent<Ranchview.RanchviewMonsterItem>();
				m.init (battleMonsters[i], i);
			}
		}

		
		// Four columns for the first layout; Update then recomputes the column count over the next
		// three frames.
		table.columns = 4;
		table.Reposition ();
		
		_lastTableCount = -1000;
		_tableUpdates = 3;
		// Puts the scroll view back at a fixed offset, so each box opens at the same place.
		scrollView.transform.localPosition = new Vector3(0, 10, 0);
		// Fix for UITable Bug.  (Commented on forums: http://www.tasharen.com/forum/index.php?topic=1848.0 )
		yield return new WaitForEndOfFrame();
	}
	
	private string nameFromMonster(MonsterDataMain aMonster)
	{
		if(null == aMonster)
		{
			return "Empty";
		}
		else
		{
			return aMonster.name;
		}
	}


	private void Update()
	{
		Lua.Result fieldResult = DialogueLua.GetQuestField("Resting_your_Monsters","State");

		
		// The arrow stays visible until the quest state reads success or done.
		if (fieldResult.AsString == "success" || fieldResult.AsString == "done") {
			
			arrowToRestMonster.gameObject.SetActive(false);
			
		} else {
			
			arrowToRestMonster.gameObject.SetActive (true);
			
		}
		
		
		if(_startInit > 0)
		{
			--_startInit;
			// For the two frames after a rebuild, each table item and the first child of each
			// battle grid are set to the middle panel's size.
			for(int i = 0; i < table.GetChildList().Count; ++i)
			{
				GameObject go = table.GetChildList()[i].gameObject;
				UIWidget widget = go.GetComponent<UIWidget>();
				widget.width = middlePanel.width;
				widget.height = middlePanel.height;
			}
			
			if(leftBattlePos.GetChildList().Count > 0)
			{
				GameObject go = leftBattlePos.GetChild (0).gameObject;
				UIWidget widget = go.GetComponent<UIWidget>();
				widget.width = middlePanel.width;
				widget.height = middlePanel.height;
			}
			
			if(rightBattlePos.GetChildList().Count > 0)
			{
				GameObject go = rightBattlePos.GetChild (0).gameObject;
				UIWidget widget = go.GetComponent<UIWidget>();
				widget.width = middlePanel.width;
				widget.height = middlePanel.height;
			}
			
			if(middleBattlePos.GetChildList().Count > 0)
			{
				GameObject go = middleBattlePos.GetChild (0).gameObject;
				UIWidget widget = go.GetComponent<UIWidget>();
				widget.width = middlePanel.width;
				widget.height = middlePanel.height;
			}
		}
		
		if(_tableUpdates > 0)
		{
			// The column count is half the child count, rounded up: 8 items give 4 columns, and 7
			// items also give 4.
			table.columns = (int)System.Math.Ceiling(table.GetChildList().Count/2.0);
			table.Reposition ();
			--_tableUpdates;
		}
	}
	
	void updateTable()
	{
		table.Reposition ();
		updateStats();
	}
	
	void updateStats()
	{
		monstersCaught.text = System.Convert.ToString(PlayerMain.REF.caughtMonsters);
		
		Lua.Result wBattles = PixelCrushers.DialogueSystem.DialogueLua.GetVariable ("WildBattlesWon");
		Lua.Result nBattles = PixelCrushers.DialogueSystem.DialogueLua.GetVariable ("NPCBattlesWon");

		// Battles won shows wild and NPC wins added together.
		battlesWon.text = System.Convert.ToString(wBattles.AsInt + nBattles.AsInt);
		
		
		Lua.Result mBattles = PixelCrushers.DialogueSystem.DialogueLua.GetVariable ("MultiplayerBattlesWon");
		
		multiplayerBattlesWon.text = System.Convert.ToString(mBattles.AsInt); 
	}
	
	void moveMonsterToStart(GameObject aGameObject, MonsterDataMain aMonster)
	{
		string name = aGameObject.name;		
		// If the name has no percent sign, IndexOf gives -1, and Substring(0) keeps the whole name
		// after the new prefix.
		int idx = name.IndexOf("%");
		
		PlayerMain.REF.moveMonsterToFront(aMonster);
		
		string restOfName = aGameObject.name.Substring(idx+1);

		// The first move gets 100093, the next 100092, and so on, so later moves get smaller
		// prefixes.
		aGameObject.name = _currentFront + "%" + restOfName;
		
		_currentFront--;
	}
	
	void onLeftMonsterChanged(GameObject aGameObject)
	{
		Debug.Log ("Left Monster Changed: " + aGameObject);
		
		// The dropped object's item component supplies the monster that is moved to the front.
		moveMonsterToStart(aGameObject, aGameObject.GetComponent<Ranchview.RanchviewMonsterItem>().monster);
		
		
		updateTable();
	}
	
	void onMiddleMonsterChanged(GameObject aGameObject)
	{
		Debug.Log ("Middle Monster Changed: " + aGameObject);
		
		moveMonsterToStart(aGameObject, aGameObject.GetComponent<Ranchview.RanchviewMonsterItem>().monster);
		
		updateTable();
	}
	
	void onRightMonsterChanged(GameObject aGameObject)
	{
		Debug.Log ("Right Monster Changed: " + aGameObject);
		
		moveMonsterToStart(aGameObject, aGameObject.GetComponent<Ranchview.RanchviewMonsterItem>().monster);

		updateTable();
	}
	
	/// <summary>
	/// A slot losing its monster only re-lays the table and refreshes the stats.
	/// </summary>
	void onLeftMonsterLost(GameObject aGameObject)
	{
		Debug.Log ("Left Monster Lost: " + aGameObject);
		
		updateTable();
	}
	
	void onMiddleMonsterLost(GameObject aGameObject)
	{
		Debug.Log ("Middle Monster Lost: " + aGameObject);
		
		updateTable();
	}
	
	void onRightMonsterLost(GameObject aGameObject)
	{
		Debug.Log ("Right Monster Lost: " + aGameObject);
		
		updateTable();
	}
	
}
