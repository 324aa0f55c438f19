/*
 * Drives one monster slot button, both in the ranch view and in item-use lists. One init overload
 * fills the labels, tint, progress bar and flat texture from a monster, or shows a dark "Empty"
 * slot for null. The item overload also stores an inventory item, so that a click applies the item
 * instead of opening the manage screen. Name and HP follow the monster every frame. Level changes
 * arrive through the monster's LevelChanged event, whose handler also saves all monsters.
 */
using UnityEngine;

namespace Ranchview { 
public class RanchviewMonsterItem : MonoBehaviour {

		public UILabel monsterName; 
		public UILabel monsterLevel; 
		public UIProgressBar progress;
		public MonsterDataMain monster;
		
		//Unused Moves
		public GameObject unusedPoints;
		public UILabel unusedPointsLabel;
		
		/// <summary>
		/// Slot position passed in by the caller: battle slots get 0 to 2, and table slots get
		/// their running place number.
		/// </summary>
		public int index;
		
		/// <summary>
		/// Set only by the item overload of init; when it is non-null, onClick applies this item
		/// rather than opening the manage screen.
		/// </summary>
		private Items.InventoryItem _item;
		
		public void onClick()
		{
			if(_item != null)
			{
				Debug.Log("Using Item: " + _item.item.Name() + " On Monster: " + monster);
				
				
				// The returned usage type decides which alert, if any, is shown below.
				EItemUsageType result = monster.consumeItem(_item.item, true);
				
				if(result == EItemUsageType.UseFailed)
				{
					AlertWindowMain.NewAlertWindow("Failed to use " + _item.item.Name(), "The item " + _item.item.Name() + " could not be used on " + monster.name);
				}
				else
				{
				
					if(result == EItemUsageType.Equipped)
					{
						AlertWindowMain.NewAlertWindow(_item.item.Name() + " Equipped", "The item " + _item.item.Name() + " is now equipped to " + monster.name);
					}
					else if(result == EItemUsageType.Consumed)
					{
						AlertWindowMain.NewAlertWindow(_item.item.Name() + " Consumed", _item.item.Name() + " was eaten by: " + monster.name);
					}
					
					// Every result other than UseFailed removes the item, including results that
					// are neither Equipped nor Consumed, which show no alert. The move-point badge
					// is then redrawn to show the monster's current count.
					PlayerMain.REF.removeFromInventory(_item.item);
					initUnusedMovePointsLevel();
					
				}
			}
			else
			{
				Debug.Log ("Clicked");
				// The chosen monster reaches the next scene through this static field, which is
				// set before the scene load replaces this one.
				ManageMonster.ManageMonsterScreen.changeMoveMonster = monster;
				Application.LoadLevel("ManageMonster");
			}
			
		}
		
		public void init(MonsterDataMain aMonster, int aIndex)
		{
			index = aIndex;
			monster = aMonster;

			UIButton but = GetComponent<UIButton>();
			UISprite sprite = GetComponent<UISprite>();
			if(null != monster)
			{
				
				// Each call adds a handler; Destroy removes one.
				monster.LevelChanged += onMonsterChanged;
				
				initMonster();
				initUnusedMovePointsLevel();	
				but.defaultColor = aMonster.elementType.color;
				
				UITexture texture = GetComponentInChildren<UITexture>();
				texture.enabled = true;
				// The resource path is the breed name lowercased with spaces removed, so a breed
				// "Sea Drake" loads "FlatMonsters/seadrake".
				texture.mainTexture = (Texture)Resources.Load ("FlatMonsters/" + monster.monsterBreedRef.Name.ToLower().Replace(" ", string.Empty));
				sprite.color = aMonster.elementType.color;
			}
			else
			{
				progress.gameObject.SetActive(false);
				// Empty slots use the same dark grey for the button's default color and for the
				// sprite.
				but.defaultColor = new Color(0.11f,0.11f,0.11f);
				sprite.color = new Color(0.11f,0.11f,0.11f);
				monsterName.text = "Empty";
				monsterLevel.text = "";
				initUnusedMovePointsLevel();
				
				UITexture texture = GetComponentInChildren<UITexture>();
				texture.enabled = false;
				
			}
		}
		
		private void initMonster()
		{
			monsterName.text = monster.name;
			// Level is written only here, so it changes on screen when init or LevelChanged runs,
			// not in Update.
			monsterLevel.text = System.Convert.ToString(monster.level);
			progress.value = monster.HpAsPercentage;
		}
		
		private void onMonsterChanged(MonsterDataMain aMonster)
		{
			initMonster();
			// Every level change saves the whole monster list through the player singleton.
			PlayerMain.REF.saveMonsters();
		}
		
		private void initUnusedMovePointsLevel()
		{
			// The badge and its label appear only for a positive count; a null monster or zero
			// points hides both.
			if(null != monster && monster.movePointsAvailable > 0)
			{
				unusedPoints.SetActive(true);
				unusedPointsLabel.gameObject.SetActive (true);
				unusedPointsLabel.text = System.Convert.ToString(monster.movePointsAvailable);
			}
			else
			{
				unusedPoints.SetActive(false);
				unusedPointsLabel.gameObject.SetActive (false);
			}
		}
		
		/// <summary>
		/// Name and HP are refreshed each frame, so changes made elsewhere show up without an
		/// event. The label check lets a slot with no name label skip the Empty text.
		/// </summary>
		public void Update() { 
			if(null != monster)
			{
				
				monsterName.text = monster.name;
				progress.value = monster.HpAsPercentage;
				
			}
			else if(null != monsterName) 
			{
				monsterName.text = "Empty";
			}
			
		}
		
		public void init(MonsterDataMain aMonster, Items.InventoryItem aItem)
		{
			monster = aMonster;
			monster.LevelChanged += onMonsterChanged;

			_item = aItem;
			
			monsterName.text = aMonster.name;
			monsterLevel.text = System.Convert.ToString(aMonster.level);
			initUnusedMovePointsLevel();
			
			UIButton but = GetComponent<UIButton>();
			
			but.defaultColor = aMonster.elementType.color;
			
			UISprite sprite = GetComponent<UISprite>();
			
			sprite.color = aMonster.elementType.color;

			if(null != monster)
			{
				
				// Removing and then re-adding cancels one of the two subscriptions this call would
				// otherwise make, leaving one from this call.
				monster.LevelChanged -= onMonsterChanged;
				monster.LevelChanged += onMonsterChanged;
				
				initMonster();
				initUnusedMovePointsLevel();	
				but.defaultColor = aMonster.elementType.color;
				
				// Unlike the other overload, this one looks the texture up on a child named
				// "Sprite".
				UITexture texture = transform.Find("Sprite").GetComponent<UITexture>();
				texture.enabled = true;
				texture.mainTexture = (Texture)Resources.Load ("FlatMonsters/" + monster.monsterBreedRef.Name.ToLower().Replace(" ", ""));
				sprite.color = aMonster.elementType.color;
			}
			else
			{
				progress.gameObject.SetActive(false);
				but.defaultColor = new Color(0.11f,0.11f,0.11f);
				sprite.color = new Color(0.11f,0.11f,0.11f);
				monsterName.text = "Empty";
				monsterLevel.text = "";
				initUnusedMovePointsLevel();
				
				UITexture texture = GetComponentInChildren<UITexture>();
				texture.enabled = false;
				
			}
		}
		
		public void Destroy()
		{
			// Unhooks the handler that init added. Unity does not call a method with this name by
			// itself, so the owner must invoke it.
			monster.LevelChanged -= onMonsterChanged;
		}
		
		public void Start () {
			
		}
		
	}
}
