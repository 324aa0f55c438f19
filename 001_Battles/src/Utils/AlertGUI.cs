using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Opens the game's windows, each from its prefab under Resources/GUI. Made once by the start
	/// and kept across scenes; a window belongs to the scene it opens in.
	/// </summary>
	public class AlertGUI : MonoBehaviour
	{
		public static AlertGUI REF;

		void Awake()
		{
			REF = this;
			DontDestroyOnLoad(gameObject);
		}

		// Null, with an error, when the window has no prefab.
		public GameObject openWindow(string aPrefab)
		{
			GameObject prefab = Resources.Load("GUI/" + aPrefab) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("No window " + aPrefab + " in this build");
				return null;
			}
			GameObject window = (GameObject)Instantiate(prefab);
			window.name = aPrefab;
			return window;
		}

		public void DoGeneralAlert(string aTitle, string aBody)
		{
			AlertWindowMain.NewAlertWindow(aTitle, aBody);
		}

		public AlertQuestionWindow DoQuestionAlert(string aTitle, string aBody, string aAnswer, string aLeftAnswer)
		{
			AlertQuestionWindow window = openWindow("AlertQuestionWindow").GetComponent<AlertQuestionWindow>();
			window.title.text = aTitle;
			window.body.text = aBody;
			window.answerButton.text = aAnswer;
			window.leftButton.text = aLeftAnswer;
			return window;
		}

		public void ShowSettingsScreen()
		{
			openWindow("SettingsScreen");
		}

		public MTX.UnlockFullGame LaunchUnlockFullGame()
		{
			return openWindow("UnlockFullGame").GetComponent<MTX.UnlockFullGame>();
		}

		public void switchOnMultiplayer()
		{
			WorldExplorerBase.DisableMultiplayer = false;
		}

		public void launchLinkToCloud()
		{
			openWindow("LinkToCloudAccount");
		}

		// Heals every monster of the player: HP, energy, status and rest.
		public void DoFullRanchHeal(string aMessage)
		{
			BetterList<MonsterDataMain> monsters = PlayerMain.REF.monsters;
			for (int i = 0; i < monsters.size; i++)
			{
				monsters[i].hp = monsters[i].MaxHP;
				monsters[i].energy = monsters[i].MaxEnergy;
				monsters[i].lingeringEffects.removePostBattleStatusEffects();
				monsters[i].restingStatus = ERestingStatus.Awake;
			}
			PlayerMain.REF.saveMonsters();
			DoGeneralAlert("Ranch Healed", aMessage.Length > 0 ? aMessage : "All your monsters are rested and healed.");
		}

		public Items.InventoryDisplay LaunchInventory(Items.EInventoryType aType)
		{
			Items.InventoryDisplay inventory = openWindow("InventoryDisplay").GetComponent<Items.InventoryDisplay>();
			Items.InventoryDisplay.setInventoryTarget(aType);
			inventory.Toggle(true);
			if (aType == Items.EInventoryType.Battleview)
				inventory.createBattleItemsTable();
			else if (aType == Items.EInventoryType.BaitView)
				inventory.createBaitsTable();
			return inventory;
		}

		public terrapedia.TerrapediaMain OpenTerrapedia()
		{
			return openWindow("Terrapedia").GetComponent<terrapedia.TerrapediaMain>();
		}

		public worldstore.WorldStoreMain LaunchStore()
		{
			return openWindow("WorldStore").GetComponent<worldstore.WorldStoreMain>();
		}

		public MTX.BuyMoreTerraDollars BuyMoreTerraDollars(string aTitle, string aMessage)
		{
			return openWindow("BuyMoreTerraDollars").GetComponent<MTX.BuyMoreTerraDollars>();
		}

		public MTX.BuyMoreTerraCoins BuyMoreTerraCoins()
		{
			return openWindow("BuyMoreTerraCoins").GetComponent<MTX.BuyMoreTerraCoins>();
		}

		public ManageMonsterRightInit ShowManageMonsterScreen(Battles.BattleMonster aMonster)
		{
			ManageMonsterRightInit screen = openWindow("ManageMonsterRightInit").GetComponent<ManageMonsterRightInit>();
			screen.init(aMonster.monster);
			return screen;
		}

		public void LaunchMonsterMoveTree(Battles.BattleMonster aMonster)
		{
			openWindow("MonsterTree").GetComponent<MonsterTrees.MonsterTreeBase>().initMonster(aMonster, 0);
		}

		/// <summary>
		/// The online lobby, with its pre-battle room and sign-up panel; it stays open into the
		/// online battle and back.
		/// </summary>
		public void launchMultiplayerLobby()
		{
			// A lobby closed with the arena is replaced, not kept beside the new one.
			GameObject old = GameObject.FindGameObjectWithTag("MultiplayerLobby");
			if (old != null)
			{
				old.tag = "Untagged";
				Destroy(old);
			}
			GameObject lobby = openWindow("MultiplayerLobby");
			lobby.tag = "MultiplayerLobby";
			lobby.GetComponentsInChildren<MultiplayerPregame>(true)[0].tag = "MultiplayerPreGame";
			lobby.GetComponentsInChildren<Multiplayer.NewMultiplayerAccount>(true)[0].tag = "MultiplayerNewAccount";
			DontDestroyOnLoad(lobby);
		}
	}
}
