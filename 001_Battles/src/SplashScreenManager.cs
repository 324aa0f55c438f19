using System.Collections;
using UnityEngine;
using utils;
using Utils;
using Battles; 

/// <summary>
/// Splash screen manager.
/// 
/// Manages the transition between the Splash screen (Home Screen) and the Loading Level (Inits game). It may be necessay
/// at a later date to extend this to work at other loading screens. 
/// 
/// It also co-ordinates ad loading.
/// 
/// The flow is
/// 1. init game object and wait for it to give the OK
/// 2. load the level that was doing the putting on
/// 3. if we came from a level and the player can move, put on the splash screen.
/// </summary>
public class SplashScreenManager : MonoBehaviour
{
    #region Public Variables

    public ManageAds adManager;
    public UILabel loadingText;
    public static int TIME_UNTIL_REMIND = 20;

    // For removing ads in a quick manner
    public static ManageAdsPackage.EAdTime ADTIME;

    // Unlock full game
    public MTX.UnlockFullGame ufg;

    // Image to loading text mappings
    public LoadingTextureToUse[] loadingTextures; 
    /// <summary>
    /// The background image.
    /// This is a sprite queried from the LoadingTextureToUse list
    /// </summary>
    public SpriteRenderer bgSprite; 
    #endregion

    #region private Variable 

    private Map _mapToLoad;
    private bool _adAllowsContinue;
    private Utils.AlertQuestionWindow _questionWindow;
    AsyncOperation _AO;
    string nextLevelToLoad = string.Empty; 

    #endregion
    /// <summary>
    /// Called when the player chooses to upgrade
    /// </summary>
    void onUpgrade()
    {
        if (ufg == null)
        {
            ufg = AlertGUI.REF.LaunchUnlockFullGame();
            ufg.onClosedUnlock += onUnlockClosed;
        }
        cleanQuestionWindow();
    }
    /// <summary>
    /// Called when the player has closed the unlock window 
    /// </summary>
    void onUnlockClosed()
    {
        // Unsubscribe and clear so the next upgrade opens a fresh window with a single handler.
        ufg.onClosedUnlock -= onUnlockClosed;
        ufg = null;        
        handleSplashScreen();
    }
    #region Level Loading Stuff
    /// <summary>
    /// Initiates loading the next level
    /// </summary>
    /// <returns>Asyncinstance</returns>
    /// <param name="aLevelToLoad">Name of the level to load</param>
    public IEnumerator loadLevelWithProgress(string aLevelToLoad)
    {
        if (_AO == null)
        {
            // Only one load is ever started; once _AO is set, later calls just wait on the same
            // operation.
            _AO = Application.LoadLevelAsync(aLevelToLoad);
        }

        yield return _AO;   
    }
    #endregion

    #region Beginning and ending converstaions
    /// <summary>
    /// Callback called when the start converastion occurs. Currently deprecated.
    /// </summary>
    public void conversationOpen()
    {
    }
    /// <summary>
    /// Called in response to the stop conversation function -> intialises level loading for a chracter returning to their ranch
    /// </summary>
    public void conversationClose()
    {       
        Debug.Log("onConversationClose");
        StartCoroutine(startLoadingRanch()); 
    }
    #endregion

    /// <summary>
    /// Callback when the player fails to upgrade now, continue on their way. 
    /// </summary>
    void onContinueNoBuy()
    {
        cleanQuestionWindow();
        handleSplashScreen();
    }
    /// <summary>
    /// Cleans up the referneces to the question window and destroys the object in the scene 
    /// </summary>
    void cleanQuestionWindow()
    {
        // Handlers are removed before destroying so a late answer cannot re-enter the flow. This
        // needs _questionWindow to have been set by the no-internet prompt.
        _questionWindow.onLeftAnswer -= onContinueNoBuy;
        _questionWindow.onAnswered -= onUpgrade;
        Destroy(_questionWindow);
    }
    /// <summary>
    /// Start this instance
    /// </summary>
    void Start() 
    {      
        // With one texture or none, nothing is picked and the label and backdrop set in the scene
        // stay as they are.
        if(loadingTextures.Length > 1)
        {
            // The int overload of Random.Range never returns the max, so toUse is always a valid
            // index from 0 to Length - 1.
            int toUse = UnityEngine.Random.Range(0, loadingTextures.Length) ;
            LoadingTextureToUse chosen = loadingTextures[toUse];
            loadingText = chosen.GetComponent<UILabel>();
            loadingText.enabled = true;
            loadingText.gameObject.SetActive(true);
            bgSprite.sprite = chosen.associatedSprite;

            // Every label except the chosen one is destroyed, so only one loading text can show
            // over the chosen backdrop.
            for ( int i = 0 ; i < loadingTextures.Length ; ++i )
            {
                if (loadingTextures[i] != chosen)
                {
                    Destroy(loadingTextures[i].gameObject);
                }
            }
        }
        // This runs again after the no-internet prompt and after the unlock window closes, so each
        // answer re-checks connection and ads from scratch.
        handleSplashScreen();
    }

    /// <summary>
    /// First determines if we can show our ad, then if we are able to initialiase any loading so our level can continue
    /// </summary>
	void handleSplashScreen() 
    {
        Debug.Log("SplashScreenManager");
        Debug.Log("BattleInit is: " + BattleInit.REF);

        // unload any assets laying about that aren't in use. This is sort of clean up 
        // since we can't work out where things aren't being discarded in memory
        // this is run on app start. 
        Debug.Log("About to unload unused assets");
        Resources.UnloadUnusedAssets();

        // load the ad manager
        GameObject adObj = GameObject.FindGameObjectWithTag("AdManager");
        // With no AdManager-tagged object the ad step is skipped entirely, so Update may start
        // loading straight away.
        if (adObj == null)
        {
            _adAllowsContinue = true;
        }
        else
        {
            adManager = adObj.GetComponent<ManageAds>();
            Debug.Log("Ad Manager retrieved and is: " + adManager);
        }

        // bit of a hack. Since is loading is called via a message we have to ensure the player manager is there, otherwise
        // we won't be able to allow the proper level to load

        if(PlayerMain.REF == null)
        {

            // Without a PlayerMain, _mapToLoad stays null and the ad and offline checks never run;
            // loading only proceeds if the flag was already set above.
            return; 
        }
        
        Debug.Log("Future Doorway is: " + (PlayerMain.REF.futureDoorway != null && PlayerMain.REF.futureDoorway.targetMap != null ? PlayerMain.REF.futureDoorway.targetMap.name : "none"));
        // A pending battle wins over the doorway: _mapToLoad stays null, so Update loads the
        // battle scene instead of the world.
        if (PlayerMain.REF.futureDoorway != null  && BattleInit.REF == null)
        {
            _mapToLoad = PlayerMain.REF.futureDoorway.targetMap;
        }
        
        Debug.Log("Ad Manager is: " + adManager);

        // not null and isn't pay to remove ads until fatigue problem fix - then remove the otherwise

        // and it's not offline unlocked (or the sku is present)
        if (adManager != null && !SaveGameUtils.REF.offlineUnlocked && !MTX.MTXManager.REF.ownsOffline())
        {
            // _adAllowsContinue stays false here, so nothing loads until the player answers; both
            // answers lead back to handleSplashScreen with a fresh connection test.
            if (!InternetReachability.instance.hasConnection)
            {
                Debug.Log("We didn't have internet!");
                InternetReachability.instance.testInternet();
                AlertQuestionWindow window = AlertGUI.REF.DoQuestionAlert("No Internet Connection",
                                                                          "To play Terra Monsters without an internet connection, please upgrade. Alternatively if you now have a connection, tap below",
                                                                          "Upgrade",
                                                                          "Continue");
                window.onLeftAnswer += onContinueNoBuy;
                window.onAnswered += onUpgrade;
                _questionWindow = window;
            }

            // ad allows playthrough, AND we are going to play
            else if(adManager.hasAd && adManager.shouldShowAd(ADTIME))
            {
                Debug.Log("I have an ad, showing");
                // Music is muted while the interstitial shows; loading is unblocked only in
                // HandleAdClosed.
                adManager.interstitial.Show();
                if(Jukebox.REF.isPlaying)
                {
                    Jukebox.REF.volume = 0; 
                }

                adManager.interstitial.AdClosed += HandleAdClosed;
            }
            else 
            {
                _adAllowsContinue = true;
                Debug.Log("I have no ad, not showing, my ad id is: " + adManager.adID);
                if (!adManager.hasAd)
                {
                    Debug.Log("I had no ad and I'm now looking for a new one");
                    adManager.tryGetAd();
                }
                else
                {
                    Debug.Log("I had an ad, now is not the time to show it though");
                    Debug.Log("Reason for no Ad:");
                    adManager.shouldShowAdText(ADTIME);
                }
                // A countdown is only taken when no ad was shown this pass.
                countDownRateReminder();
            }
        }
        else
        {
            _adAllowsContinue = true;
            countDownRateReminder();
        }
    }
    void countDownRateReminder()
    {        
        // Static, so the count carries across scene loads for the session; it starts at 20 and is
        // never reset here.
        TIME_UNTIL_REMIND--;
    }
    void HandleAdClosed (object sender, System.EventArgs e)
    {
        _adAllowsContinue = true;
        if (Jukebox.REF.isPlaying)
        {
            // Volume is restored to full, not to whatever it was before the ad.
            Jukebox.REF.volume = 1; 
        }
    }

    void OnInterstisialsClosed()
    {
        _adAllowsContinue = true;
    }

    void OnInterstisialsFailedLoading()
    {
        _adAllowsContinue = true; 
    }

    #region Level Loading
    /// <summary>
    /// Starts a coroutine to init loading the ranch 
    /// </summary>
    /// <returns>The for for the function</returns>
    IEnumerator startLoadingRanch() 
    {
        loadingText.text = "Loading Ranch";
        yield return new WaitForEndOfFrame();
        // This ends the other coroutines on this object, so a pending world or battle coroutine
        // cannot overwrite the scene name set below.
        StopAllCoroutines();
        nextLevelToLoad = "RanchOverview";
    }
    /// <summary>
    /// Starts a coroutine to init loading  Euro World
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator startLoadingWorld()
    {
        loadingText.text = "Loading " + _mapToLoad.name;
        yield return new WaitForEndOfFrame();
        nextLevelToLoad = "WorldViewer";
    }
    /// <summary>
    /// Starts a coroutine to init battle scene.
    /// </summary>
    /// <returns>Ienuerator</returns>
    IEnumerator startLoadingBattle()
    {
        loadingText.text = "Prepare to Fight!";
        yield return new WaitForEndOfFrame();
        nextLevelToLoad = "BattleSceneA";
    }

    /// <summary>
    /// Update this instance.
    /// Handles fiddle loading of next levels
    /// </summary>
    void Update()
    {
        // Cleared straight after, so each request is handled once; if a load is already running,
        // the request is dropped.
        if (nextLevelToLoad != null && nextLevelToLoad.Length > 0)
        {
            if (_AO == null)
            {
                StartCoroutine(loadLevelWithProgress(nextLevelToLoad));           
            }
            nextLevelToLoad = string.Empty;            
        }
        

        // We can start a new level
        if (_adAllowsContinue)
        {
            if (PlayerMain.REF != null)
            {
                PlayerMain.REF.battleRestToForcedRest();

                // No creature can battle, but the player does own some?
                if (PlayerMain.REF.getCreaturesCountForBattle(true) == 0 && PlayerMain.REF.monsterCount > 0 )
                {
                    // doingConvo stops the trigger from firing again on every later frame.
                    if (!doingConvo)
                    {
                        doingConvo = true; 
                        Debug.Log("They didn't, load ranch");
                        // The destination and NPC chat, if a doorway is pending, are cleared so
                        // arriving at the ranch does not reuse the doorway's target.
                        if (PlayerMain.REF.futureDoorway != null)
                        {
                            PlayerMain.REF.futureDoorway.targetXY = new Vector2(0f, 0f);
                            PlayerMain.REF.futureDoorway.futureNPCChat = string.Empty;
                        }
                        PixelCrushers.DialogueSystem.ConversationTrigger trigger = GetComponent<PixelCrushers.DialogueSystem.ConversationTrigger>();
                        trigger.OnUse();
                    }
                    // This return holds back the world or battle load while the ranch conversation
                    // runs.
                    return;
                }
            }

            // ok just load the level then 
            if (_mapToLoad != null)
            {
                StartCoroutine(startLoadingWorld());
            }
            else
            {
                StartCoroutine(startLoadingBattle());
            }
        }
	}
    bool doingConvo;

    #endregion
}
