/*
 * ManageAds survives scene loads and holds one interstitial ad at a time. tryGetAd builds that ad
 * once loadAd has allowed loading. ManageAds also decides, from config flags and a minimum
 * interval, whether a given moment may show an ad. MenuMain resets dialogue and save state when
 * the menu opens. One frame later it fetches a JSON config, walks it recursively to push values
 * into ManageAds and static game settings, and then calls loadAd. Save slot buttons raise
 * buttonClicked, and MenuMain handles it by loading a saved game, asking before deleting one, or
 * sending an empty slot to the username screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using mainmenu;
using PixelCrushers.DialogueSystem;
using Parse;

public class ManageAds : MonoBehaviour {
	/// <summary>
	/// Set when an interstitial finishes loading; cleared when loading fails or the ad closes.
	/// </summary>
	public bool hasAd;
	public GoogleMobileAds.Api.InterstitialAd interstitial;
	
	public string adID;
	public string androidADID;
	public string iOSADID;
	public string windowsAdID;
	
	public string testDeviceID = "TEST_DEVICE_ID";
	
	public bool showAdsAtBattleEnd;
	public bool showAdsAtBattleStart;
	public bool showAdsOnMapChange;
	
	/// <summary>
	/// Static, so the config can set it without an instance; at the default of 0, every interval
	/// check in shouldShowAd passes.
	/// </summary>
	public static int minSecondsBetweenAds;
	public float lastShownAd = 0f;
	
	public int showUnlockScreenEveryXAdRequests = 0;
	
	public bool checkAdNextFrame;
	
	/// <summary>
	/// Set in Start to the instance kept alive by DontDestroyOnLoad; MenuMain reaches the ad
	/// instance through this field.
	/// </summary>
	public static    ManageAds REF;

	/// <summary>
	/// Stays false until loadAd runs; tryGetAd builds an ad only while it is true.
	/// </summary>
	private bool _allowLoad = false;
	

	private void Start() {
		DontDestroyOnLoad(gameObject);
		
		REF = this;
		
		// Counting from startup means the first ad also waits the full minSecondsBetweenAds.
		lastShownAd = Time.time;
		
		adID = androidADID;
	}
	
	public void loadAd () {
		_allowLoad = true;
		// Copied again here because the remote config may have replaced androidADID after Start;
		// applyRemoteConfigAfter1Frame calls this only after applying the config.
		adID = androidADID;
		if (InternetReachability.instance != null) {
			InternetReachability.instance.testInternet();		
		}
	}
	
	private GoogleMobileAds.Api.AdRequest createAdRequest () {
		return new GoogleMobileAds.Api.AdRequest.Builder().Build();
	}
	
	private void OnInterstisialsLoaded () {
		InternetReachability.instance.testInternet();
		
		
		hasAd = true;
		
		Debug.Log("Has AD");
	}
	
	public void Update () {
		// checkAdNextFrame is raised by HandleInterstitialClosed and stays true only until the
		// next Update clears it.
		if (checkAdNextFrame) {
			checkAdNextFrame = false;
		}
	}
	
	/// <summary>
	/// Logs the time since the last ad and the interval, without changing any state.
	/// </summary>
	public void shouldShowAdText(ManageAdsPackage.EAdTime aTime) {
		Debug.Log("Show Ad time? " + aTime.ToString());
		
		float timeDiff = Time.time - lastShownAd;
		
		Debug.Log("TimeDiff is: " + timeDiff + " - " + minSecondsBetweenAds);		
	}
	
	/// <summary>
	/// Returns the config flag for aTime only once minSecondsBetweenAds has passed, and restarts
	/// the interval only on a true result. With an interval of 60 and the last ad at 100, a check
	/// at 150 gives 50 &lt; 60 and returns false. A BattleEnd check at 170, with showAdsAtBattleEnd
	/// true, returns true and sets lastShownAd to 170.
	/// </summary>
	public bool shouldShowAd(ManageAdsPackage.EAdTime aTime) {
		bool showAds = false;
		
		float timeDiff = Time.time - lastShownAd;
		
		if (timeDiff >= minSecondsBetweenAds) {
			switch (aTime) {
				case ManageAdsPackage.EAdTime.BattleEnd:
				showAds = showAdsAtBattleEnd;
				break;
				
				case ManageAdsPackage.EAdTime.BattleStart:
				showAds = showAdsAtBattleStart;
				break;
				
				case ManageAdsPackage.EAdTime.MapChange:
				showAds = showAdsOnMapChange;
				break;
			}			
			
			if (showAds) {
				lastShownAd = Time.time;
			}
		}
		
		return showAds;
	}
	
	public void tryGetAd () {

		if (_allowLoad) {
			// An earlier ad that never closed (one that failed to load) is released first.
			if (interstitial != null) {
				HandleInterstitialClosed(interstitial, System.EventArgs.Empty);
			}
			// Each call makes a fresh ad and subscribes six handlers; HandleInterstitialClosed
			// removes all six first, so a reload doesn't leave the old ad's handlers attached.
			interstitial = new GoogleMobileAds.Api.InterstitialAd(adID);
			interstitial.AdLoaded += HandleInterstitialLoaded;
			interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.AdOpened += HandleInterstitialOpened;
			interstitial.AdClosing += HandleInterstitialClosing;
			interstitial.AdClosed += HandleInterstitialClosed;
			interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
			
			interstitial.LoadAd(createAdRequest());
		} else {
			// No ad is requested on this call; loadAd sets _allowLoad, so the next tryGetAd call
			// builds one.
			Debug.Log("In tryGetAd() " + _allowLoad);
			
			loadAd();
		}
	}
	
	#region Interstitial callback handlers
	
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialLoaded event received.");
		hasAd = true;
	}
	
	public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		
		hasAd = false;
	}
	
	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialClosing event received");
	}
	
	/// <summary>
	/// tryGetAd also calls this to dispose of a previous ad. Every handler is detached before
	/// Destroy, so the released ad's events no longer call into this object, and hasAd is cleared.
	/// </summary>
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialClosed event received");
		
		if (interstitial != null) {
			interstitial.AdLoaded -= HandleInterstitialLoaded;
			interstitial.AdFailedToLoad -= HandleInterstitialFailedToLoad;
			interstitial.AdOpened -= HandleInterstitialOpened;
			interstitial.AdClosing -= HandleInterstitialClosing;
			interstitial.AdClosed -= HandleInterstitialClosed;
			interstitial.AdLeftApplication -= HandleInterstitialLeftApplication;
			
			interstitial.Destroy();
			interstitial = null;
		}
		
		hasAd = false;
		
		checkAdNextFrame = true;
	}
	
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialLeftApplication event received");
	}
	
	#endregion
}

namespace mainmenu {
	public class MenuMain : MonoBehaviour {
		public UIGrid itemsGrid;
		
		/// <summary>
		/// _toDelete holds the slot index while the delete question is open; _questionWindow keeps
		/// that window so its handlers can be detached later.
		/// </summary>
		private int _toDelete;
		private Utils.AlertQuestionWindow _questionWindow;
		/// <summary>
		/// Set only when at least one save button was found, so a call that finds none leaves
		/// initButtons free to retry.
		/// </summary>
		private bool _buttonsInited;
		
		public GameObject getUsernameScreen;
		public GameObject playGameScreen;
		public GameObject mainMenuScreen;
		
		/// <summary>
		/// Once true, buttonClicked is not subscribed again, so re-running initButtons after a
		/// delete adds no duplicate handlers.
		/// </summary>
		public bool listeningToDelete;
		
		/// <summary>
		/// Overwritten by the config key startTDs.
		/// </summary>
		public static int START_TDS = 100;
		// Where the remote config is asked for: a setting, this machine by default.
		public static string CONFIG_ADDRESS = "http://127.0.0.1:8099/tm.json";
		
		public void onFacebook () {
			Application.OpenURL("https://www.facebook.com/ExampleGame");
		}
		
		public void onTwitter () {
			Application.OpenURL("https://twitter.com/examplegame");
		}
		
		public void onSupport () {
			Application.OpenURL("http://www.game.example/support/re");
		}
		
		public void Awake () {
			// Without a GameTimer, the menu sends control to InitGameScene and skips the rest of
			// its setup.
			if (GameTimer.REF == null) {
				Application.LoadLevel("InitGameScene");
				return;
			}
			
			DialogueManager.ResetDatabase(DatabaseResetOptions.KeepAllLoaded);
			utils.SaveGameUtils.REF.reset();
			GameTimer.MONSTERS_LISTENING = false;
			
			// The config fetch runs as a coroutine, so Awake continues without waiting for it.
			StartCoroutine(applyRemoteConfigAfter1Frame());
			
			// Requires a scene object named ParseInit that carries ParseInitializeBehaviour; that
			// component's Awake is invoked again by hand here.
			GameObject parseInit = GameObject.Find("ParseInit");
			ParseInitializeBehaviour initializer = parseInit.GetComponent<ParseInitializeBehaviour>();
			initializer.Awake();
		}
		
		public void onPlayGameClicked () {
			allScreensSetToInvisible();
			// GetComponentsInChildren skips inactive objects, so this first call on the hidden
			// screen may find no buttons and leave _buttonsInited false. The second call, made
			// after activation, then finds and wires them.
			initButtons();
			playGameScreen.gameObject.SetActive(true);
			initButtons();
		}
		
		public void onGoCreditsScreen () {
			Application.LoadLevel("ClosingCredits");
			// LoadLevel takes effect at the end of the frame, so setting the flag after the call
			// still reaches the credits scene.
			CreditsManager.FROM_MAIN_MENU = true;
		}
		
		public void allScreensSetToInvisible () {
			getUsernameScreen.gameObject.SetActive(false);
			playGameScreen.gameObject.SetActive(false);
			mainMenuScreen.gameObject.SetActive(false);
		}
		
		public void onReturnToMainMenu () {
			allScreensSetToInvisible();
			mainMenuScreen.gameObject.SetActive(true);
		}
		
		private void initButtons () {
			if (_buttonsInited) {
				return;
			}
			
			SaveGameButton[] saveButtons = GameObject.FindGameObjectWithTag("UIRoot").GetComponentsInChildren<SaveGameButton>();
			for (int i = 0; i < saveButtons.Length; i ++) {
				_buttonsInited = true;
				if (!listeningToDelete) {
					saveButtons[i].buttonClicked += onBtnClicked;
				}
				// Awake is called by hand to refresh each slot label from the current save data.
				saveButtons[i].Awake();
			}
			
			if (saveButtons.Length > 0) {
				listeningToDelete = true;
			}
		}
		
		public void openSettings () {
			Utils.AlertGUI.REF.ShowSettingsScreen();
		}
		
		private IEnumerator applyRemoteConfigAfter1Frame () {
			// Waits one frame so objects finish their Start calls before the config is applied to
			// them.
			yield return null;
			
			// The random r value, from 0 to 999999, makes each request URL differ, so a cached
			// copy isn't returned.
			WWW configRequest = new WWW(CONFIG_ADDRESS + "?r=" + UnityEngine.Random.Range(0, 1000000));
			// Polls every 0.1 seconds until the download ends; the following yield then returns at
			// once.
			while (!configRequest.isDone) {
				yield return new WaitForSeconds(0.1f);
			}
			yield return configRequest;
			
			JSONObject config = new JSONObject(configRequest.text, false);
			accessJSONData(config);
			
			// These steps come after accessJSONData, so loadAd copies the configured androidADID
			// into adID.
			WorldExplorerBase.CHECKED_MULTIPLAYER_ACCOUNT = false;
			ManageAds.REF.loadAd();
		}
		
		/// <summary>
		/// Walks the JSON tree recursively. For each object entry it applies the key if known, then
		/// descends into the value, so a key nested at any depth still applies. Arrays descend into
		/// each element, and other types are ignored. A key that appears twice takes the last value
		/// visited.
		/// </summary>
		private void accessJSONData (JSONObject obj) {
			switch (obj.type) {
				case JSONObject.Type.OBJECT:
				for (int i = 0; i < obj.list.Count; i ++) {
					string key = obj.keys[i];
					JSONObject value = obj.list[i];
					
					switch (key) {
						case "androidAdID":
						ManageAds.REF.androidADID = value.str;
						break;
						
						case "appleAdID":
						ManageAds.REF.iOSADID = value.str;
						break;
						
						case "windowsAdID":
						ManageAds.REF.windowsAdID = value.str;
						break;
						
						case "showAdsAtBattleEnd":
						ManageAds.REF.showAdsAtBattleEnd = value.b;
						break;
						
						case "showAdsAtBattleStart":
						ManageAds.REF.showAdsAtBattleStart = value.b;
						break;
						
						case "showAdsOnMapChange":
						ManageAds.REF.showAdsOnMapChange = value.b;
						break;
						
						case "showUnlockScreenEveryXAdRequests":
						// Convert.ToInt32 rounds to the nearest integer, with ties going to even:
						// 2.5 becomes 2 and 3.5 becomes 4.
						ManageAds.REF.showUnlockScreenEveryXAdRequests = Convert.ToInt32(value.n);
						break;
						
						case "disableMultiplayer":
						WorldExplorerBase.DisableMultiplayer = value.b;
						break;
						
						case "spawnsMultiplier":
						SpawnArea.SPAWN_MULTIPLIER = value.f;
						break;
						
						case "costOfContinueBattle":
						Battles.BattleBase.COST_TO_CONTINUE = Convert.ToInt32(value.n);
						break;
						
						case "globalMovesEnergyMultiplier":
						MovesLib.REF.energyMultiplier = value.n;
						break;
						
						case "globalMovesPowerMultiplier":
						MovesLib.REF.powerMultiplier = value.n;
						break;
						
						case "xpMultiplier":
						Battles.BattleCompleteMonster.XP_MULTIPLIER = value.n;
						break;
						
						case "healRate":
						MonsterWithClock.HEAL_RATE = value.n;
						break;
						
						case "startTDs":
						START_TDS = Convert.ToInt32(value.n);
						break;
						
						case "minSecondsBetweenAds":
						ManageAds.minSecondsBetweenAds = Convert.ToInt32(value.n);
						break;
						
						case "multiplayerOn":
						// Only true switches multiplayer on, for this key and for
						// overrideMultiplayerOn alike; false leaves it as it was.
						if (value.b) {
							Utils.AlertGUI.REF.switchOnMultiplayer();
						}
						break;
						
						case "overrideMultiplayerOn":
						if (value.b) {
							Utils.AlertGUI.REF.switchOnMultiplayer();
						}
						break;
					}
					
					accessJSONData(value);
				}
				break;
				
				case JSONObject.Type.ARRAY:
				foreach (JSONObject child in obj.list) {
					accessJSONData(child);
				}
				break;
			}
		}
		
		public void onCloseNewGameOpen () {
			getUsernameScreen.gameObject.SetActive(false);
			mainMenuScreen.gameObject.SetActive(true);
		}
		
		public void onUnlockGame () {
			Utils.AlertGUI.REF.LaunchUnlockFullGame();
		}
		
		/// <summary>
		/// After removal, _buttonsInited is cleared so initButtons runs again and relabels the
		/// slots; listeningToDelete keeps it from subscribing twice.
		/// </summary>
		private void onDoDelete () {
			utils.SaveGameUtils.REF.removePlayerDataFromIndex(_toDelete);
			onCleanDelete();
			_buttonsInited = false;
			initButtons();
		}
		
		private void onCleanDelete () {
			// Detaches both handlers so a later answer on this window can't trigger another
			// deletion.
			if (_questionWindow != null) {
				_questionWindow.onAnswered -= onDoDelete;
				_questionWindow.onLeftAnswer -= onCleanDelete;
				_questionWindow = null;
			}
		}
		
		/// <summary>
		/// An existing slot with aIsDelete asks before deleting, and an existing slot without it
		/// loads through the splash scene. An empty slot records the index and shows the username
		/// screen.
		/// </summary>
		public void onBtnClicked (int aIndex, bool aCloud, bool aIsDelete) {
			if (utils.SaveGameUtils.REF.SavedGameExists(aIndex)) {
				if (aIsDelete) {
					Utils.AlertQuestionWindow question = Utils.AlertGUI.REF.DoQuestionAlert("Are You Sure?", "This will completely remove the saved game from your device and cannot be undone, are you sure you want to continue?", "Yes", "No");
					question.onAnswered += onDoDelete;
					question.onLeftAnswer += onCleanDelete;
					_questionWindow = question;
					// Stored so onDoDelete knows which slot to remove once the question is
					// answered.
					_toDelete = aIndex;
				} else {
					LoadingGameScreen.GAME_TO_LOAD = aIndex;
					Application.LoadLevel("LoadAGameSplashScreen");
				}
			} else {
				utils.SaveGameUtils.REF.USING_SAVE_GAME_INDEX = aIndex;
				allScreensSetToInvisible();
				getUsernameScreen.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Represents one save slot; its label shows the saved player's name and monster count, and
	/// delete-mode buttons appear only for occupied slots.
	/// </summary>
	public class SaveGameButton : MonoBehaviour {
		public bool isCloud;
		public int saveGameIndex;
		public bool isDelete;
		
		private UILabel _buttonLabel;
		
		public delegate void OnSavedGameClicked(int aSaveIndex, bool isCloud, bool isDelete);
		
		public event OnSavedGameClicked buttonClicked;
		
		public void Awake () {
			_buttonLabel = GetComponentInChildren<UILabel>();
			showSlotContents();
		}
		
		private void showSlotContents () {
			bool isEmpty = true;
			
			if (utils.SaveGameUtils.REF.SavedGameExists(saveGameIndex)) {
				List<string> playerData = utils.SaveGameUtils.REF.getPlayerDataFromIndex(saveGameIndex);
				// Only data with exactly 14 entries counts as a save; index 0 is used as the name
				// and index 9 as the monster count. For a name of Player, a count of 1 shows
				// "Player: 1 Monster" and a count of 3 shows "Player: 3 Monsters". An empty count
				// shows "Player: Start of Game".
				if (playerData.Count == 14) {
					if (playerData[9] != null && playerData[9] != string.Empty) {
						if (Convert.ToInt32(playerData[9]) != 1) {
							if (!isDelete) {
								_buttonLabel.text = playerData[0].ToString() + ": " + playerData[9].ToString() + " Monsters";
							}
						} else if (!isDelete) {
							_buttonLabel.text = playerData[0].ToString() + ": " + playerData[9].ToString() + " Monster";
						}
					} else if (!isDelete) {
						_buttonLabel.text = playerData[0].ToString() + ": Start of Game";
					}
					
					isEmpty = false;
					
					// Delete buttons keep their label and are only made visible.
					if (!isEmpty && isDelete) {
						gameObject.SetActive(true);
					}
				}
			}
			
			// Missing data, or data without 14 entries, shows EMPTY GAME on a normal button and
			// hides a delete button.
			if (isEmpty) {
				if (!isDelete) {
					_buttonLabel.text = "EMPTY GAME";
				} else {
					gameObject.SetActive(false);
				}
			}
		}
		
		public void onSaveGameButtonClick () {
			// With no subscriber, the click does nothing.
			if (buttonClicked != null) {
				buttonClicked(saveGameIndex, isCloud, isDelete);
			}
		}
	}
}
