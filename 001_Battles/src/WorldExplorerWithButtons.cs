/*
 * Runs the world-view HUD. Its button handlers open panels (Terrapedia, store, currency
 * purchasers, inventory, arena) through Utils.AlertGUI, hide the HUD with showInterface(false)
 * while a panel is up, and subscribe to the panel's close event to show the HUD again.
 * showInterface shows or hides the joystick, menu and map name, and sets each extra interface
 * button from a bit flag in the Dialogue System's Lua variable InterfaceButtonsEnabled. Some
 * handlers ignore clicks while clicksAllowedIn, which Update lowers once per frame, is still above
 * zero. The Terrapedia pauses the game through Time.timeScale until it closes.
 */
using UnityEngine;
using System.Collections;
using PixelCrushers.DialogueSystem;
using Items;
using MTX;
using QuestInterface;
using terrapedia;

public class WorldExplorerWithButtons : WorldExplorerBase
{
    public UIButton questLogButton;
    public InventoryDisplay inventory;
    public QuestLogByLocation questLog;
    public GameObject menuButtons;
    public GameObject worldStore;
    public GameObject mapNameObject;
    public GameObject terraDollarPurchaser;
    public BuyMoreTerraDollars buyMore;
    public BuyMoreTerraCoins buyMoreCoins;
    /// <summary>
    /// When true, closing the Terrapedia restarts the chat through the ProximitySelector on the
    /// object tagged Player.
    /// </summary>
    public bool openChatOnTerrapediaClose;
    /// <summary>
    /// Holds the open Terrapedia so its close handler can be detached; it is null when none is
    /// open.
    /// </summary>
    public TerrapediaMain terrapedia;
    public GameObject[] interfaceButtons;
    /// <summary>
    /// Click guard: Update lowers it by one per frame until it reaches zero. The ranch-view and
    /// currency-purchase handlers return early while it is positive, so with 4 they ignore clicks
    /// during the first four frames.
    /// </summary>
    public int clicksAllowedIn = 4;
    public void onLaunchInstaHeal()
    {
        BetterList<MonsterDataMain> m = PlayerMain.REF.monsters;
        // Checks only up to PlayerMain.BATTLE_SLOTS entries and the list size, and skips null
        // slots; any checked monster that is not Awake triggers the heal.
        bool anyUnhealed = false;
        for (int i = 0; i < m.size && i < PlayerMain.BATTLE_SLOTS; i++)
        { 
            if (m[i] != null && m[i].restingStatus != ERestingStatus.Awake)
            {
                anyUnhealed = true;
            }
        }

        // The full ranch heal runs once at most, and not at all when every checked monster is
        // Awake.
        if (anyUnhealed)
        {
            Utils.AlertGUI.REF.DoFullRanchHeal(string.Empty);
        }
    }
    public void onRanchviewClicked()
    {
        if (clicksAllowedIn > 0)
        {
            return;
        }
        // Clears the pending doorway target and NPC chat before RanchOverview loads, so no earlier
        // destination carries over.
        PlayerMain.REF.futureDoorway.targetXY = new Vector2();
        PlayerMain.REF.futureDoorway.futureNPCChat = string.Empty;
        Application.LoadLevel("RanchOverview");
    }
    public void onQuestLogClicked()
    {
        // Opens the log now and again after the frame has ended, via doOpenQuestLog.
        questLog.Open();
        StartCoroutine(doOpenQuestLog());
    }
    IEnumerator doOpenQuestLog()
    {
        yield return new WaitForEndOfFrame();
        questLog.Open();
    }
    public void onTerrapediaClicked()
    {
        showInterface(false);
        TerrapediaMain aRef = Utils.AlertGUI.REF.OpenTerrapedia();
        aRef.onTerrapediaClose += onTerrapediaCloseClicked;
        terrapedia = aRef;
        // Pauses time-scaled updates while the Terrapedia is open; onTerrapediaCloseClicked sets
        // the scale back to 1.
        Time.timeScale = 0f;
    }
    public override void Update()
    {
        // Stops at zero, so the guard stays open once it has run out.
        if (clicksAllowedIn > 0)
        {
            clicksAllowedIn--;
        }
        base.Update();
    }
    public void showInterface(bool aShow)
    {
        // aShow drives only the joystick, menu buttons and map name; the interfaceButtons below
        // follow the Lua flags alone.
        AvatarMover.setJoystickActive(aShow);
        menuButtons.gameObject.SetActive(aShow);
        Lua.Result interfaceButtonsEnabled = DialogueLua.GetVariable("InterfaceButtonsEnabled");
        mapNameObject.gameObject.SetActive(aShow);

        // Index j starting at 1 maps to bit 1<<(j-1). A value of 5 (binary 101) shows buttons 1
        // and 3 and hides 2 and 4 through 7. Index 0 and indexes above 7 are never changed, and a
        // shorter array ends the loop early.
        for (int j = 1; j < this.interfaceButtons.Length; j++)
        {
            

            switch (j)
            {
                case 1:
                    if (((interfaceButtonsEnabled.AsInt & 1) == 1))
                    {
                        this.interfaceButtons[1].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[1].gameObject.SetActive(false);
                    }
                    break;
                case 2:
                    if (((interfaceButtonsEnabled.AsInt & 2) == 2))
                    {
                        this.interfaceButtons[2].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[2].gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    if (((interfaceButtonsEnabled.AsInt & 4) == 4))
                    {
                        this.interfaceButtons[3].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[3].gameObject.SetActive(false);
                    }
                    break;
                case 4:
                    if (((interfaceButtonsEnabled.AsInt & 8) == 8))
                    {
                        this.interfaceButtons[4].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[4].gameObject.SetActive(false);
                    }
                    break;
                case 5:
                    if (((interfaceButtonsEnabled.AsInt & 16) == 16))
                    {
                        this.interfaceButtons[5].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[5].gameObject.SetActive(false);
                    }
                    break;
                case 6:
                    if (((interfaceButtonsEnabled.AsInt & 32) == 32))
                    {
                        this.interfaceButtons[6].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[6].gameObject.SetActive(false);
                    }
                    break;
                case 7:
                    if (((interfaceButtonsEnabled.AsInt & 64) == 64))
                    {
                        this.interfaceButtons[7].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.interfaceButtons[7].gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
    public void onTerrapediaCloseClicked()
    {
        showInterface(true);
        if (terrapedia != null)
        {
            // Detaching before dropping the reference keeps this handler from running again if the
            // same Terrapedia raises its close event later.
            terrapedia.onTerrapediaClose -= onTerrapediaCloseClicked;
            terrapedia = null;
        }
        Time.timeScale = 1f;
        if (openChatOnTerrapediaClose)
        {
            Debug.Log("Re opening chat please");
            // Needs an active object tagged Player that carries a ProximitySelector.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            ProximitySelector aSelector = player.GetComponent<ProximitySelector>();
            aSelector.restartChat();
        }
    }

    public void onTerraDollarsBuyOpen()
    {
        if (clicksAllowedIn > 0)
        {
            return;
        }
        showInterface(false);
        // Stores the purchaser so onTerraDollarsBuyExit can unsubscribe from the same instance.
        buyMore = Utils.AlertGUI.REF.BuyMoreTerraDollars(string.Empty, string.Empty);
        buyMore.onClosed += onTerraDollarsBuyExit;
    }
    
    public void onTerraDollarsBuyExit()
    {
        showInterface(true);
        buyMore.onClosed -= onTerraDollarsBuyExit;
        buyMore = null;
    }

    public void onTerraCoinsBuyOpen()
    {
        if (clicksAllowedIn > 0)
        {
            return;
        }
        showInterface(false);
        // Kept in a field so onTerraCoinsBuyExit can detach from this instance and then clear it.
        buyMoreCoins = Utils.AlertGUI.REF.BuyMoreTerraCoins();
        buyMoreCoins.onClosed += onTerraCoinsBuyExit;
    }

    public void onTerraCoinsBuyExit()
    {
        showInterface(true);
        buyMoreCoins.onClosed -= onTerraCoinsBuyExit;
        buyMoreCoins = null;
    }

    public void onWorldStoreCloseClicked()
    {
        // Hides the inspector-assigned worldStore object directly; stores opened through
        // onWorldStoreOpenClicked are closed through onWorldStoreClosed instead.
        showInterface(true);
        worldStore.gameObject.SetActive(false);
    }
    public void onWorldStoreOpenClicked()
    {
        showInterface(false);
        // No field is kept, because the close event passes the store back to onWorldStoreClosed,
        // which unsubscribes from it.
        worldstore.WorldStoreMain aWorldStore = Utils.AlertGUI.REF.LaunchStore();
        aWorldStore.onCloseWorldStore += onWorldStoreClosed;
    }
    void onWorldStoreClosed(worldstore.WorldStoreMain aStore)
    {
        aStore.onCloseWorldStore -= onWorldStoreClosed;
        showInterface(true);
    }
    public void onArenaOpen()
    {
        // Marks the Register_for_Multiplayer quest as a success. Non-cloud saves are then sent to
        // the cloud-link prompt, and cloud saves go to the lobby.
        QuestLog.SetQuestState("Register_for_Multiplayer", QuestState.Success);
        if (!utils.SaveGameUtils.REF.isCloudGame())
        {
            Utils.AlertGUI.REF.launchLinkToCloud();
        }
        else
        {
            Utils.AlertGUI.REF.launchMultiplayerLobby();
        }
    }
    public void onArenaClose()
    {
        showInterface(true);
        // GameObject.Find only returns active objects, so an already hidden connecting UI is
        // skipped.
        if (GameObject.Find("ConnectingToUI") != null)
        {
            GameObject.Find("ConnectingToUI").gameObject.SetActive(false);
        }

        GameObject multiplayerLobbyMain = GameObject.FindGameObjectWithTag("MultiplayerLobby");
        if (multiplayerLobbyMain != null)
        {
            Multiplayer.MultiplayerLobby ml = multiplayerLobbyMain.GetComponentInChildren<Multiplayer.MultiplayerLobby>();
            // Deactivates the lobby and, if a SmartFox handler exists, fully disconnects it.
            ml.active = false;
            if (Multiplayer.SmartfoxHandler.REF)
            {
                Multiplayer.SmartfoxHandler.REF.fullDisconnect();
            }
        }
    }
    public void onInventoryClicked()
    {
        showInterface(false);
        inventory = Utils.AlertGUI.REF.LaunchInventory(EInventoryType.Worldview);
        // targetMonster is static; clearing it opens the inventory with no monster selected.
        InventoryDisplay.targetMonster = null;
        inventory.onHideInventory += onInventoryHidden;
    }
    void onInventoryHidden()
    {
        inventory = null;
        showInterface(true);
    }
    public void Awake()
    {
        // Hides the HUD at start, and again half a second later through delayToShowInventory.
        showInterface(false);
        StartCoroutine(delayToShowInventory());
    }
    IEnumerator delayToShowInventory()
    {
        yield return new WaitForSeconds(.5f);
        showInterface(false);
    }
    public void onInventoryClosed()
    {
        showInterface(true);
    }
}
