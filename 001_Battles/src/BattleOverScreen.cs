/*
 * Shows the end-of-battle results and then runs any monster evolutions they trigger. On a win,
 * init builds one result panel per team monster, gives XP only to awake monsters, and awards the
 * items and money held by BattleInit.REF. After a delay it queues every monster whose panel
 * reports needsEvolve. consumeEvolves moves the head of that queue into _evolvingMonster and plays
 * its animation; four seconds later a stats screen opens, and closing it continues with the next
 * monster. pauseCurrentEvolution puts the current monster back at the front, and
 * cancelCurrentEvolve drops the queue head and raises onExitBattle once nothing is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Battles;
using Fabric;
using Multiplayer;
using utils;

public class BattleOverScreen : MonoBehaviour
{

    public delegate void OnExitBattle();
    public UILabel cashWon;
    public UIButton exitBattle;
    public GameObject victoryAnim;
    public GameObject lossAnim;
    public UIGrid itemsWon;
    public UISprite cashPotSprite;
    private BattleTeam _team;
    public UILabel itemsReceivedLabel;
    public ManageMonsterRightInit _monsterStats;
    public Audio.TMAudio audio;
    private BattleMonster _evolvingMonster;
    private BattleMonster _caughtMonster;
    private BetterList<BattleCompleteMonster> _completeMonsters = new BetterList<BattleCompleteMonster>();
    private BetterList<BattleMonster> _monstersToEvolve = new BetterList<BattleMonster>();
    public event OnExitBattle onExitBattle;
    public GameObject rewardItemPrefab;
    public bool debugEvolve;

    /// <summary>
    /// True while monsters wait in the queue or one is mid-evolution. _evolvingMonster is cleared
    /// once its stats screen opens, so this turns false while that screen shows the last evolution.
    /// </summary>
    public bool evolutionsToConsume
    {
        get
        {
            if ((_monstersToEvolve != null && _monstersToEvolve.size > 0) || _evolvingMonster != null)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Null after WaitForEvolutionToComplete has opened the stats screen, after a cancel, and
    /// before any evolution has started.
    /// </summary>
    public BattleMonster monsterEvolving
    {
        get
        {
            if (_evolvingMonster != null)
            {
                return _evolvingMonster;
            }

            return null;
        }
    }

    /// <summary>
    /// Handles both outcomes. Only a win builds panels, grants rewards and starts the evolution
    /// check. Both outcomes save the monsters and update the multiplayer pregame screen if it
    /// exists.
    /// </summary>
    public void init(BattleTeam aTeam, BattleTeam aOpponentTeam, bool aHasWon)
    {
        gameObject.SetActive(true);
        _team = aTeam;
        // Running total of XP earned by the whole team; it is added to the score only for a ranked
        // multiplayer win.
        double jerichoBits = 0;

        if (aHasWon)
        {
            audio.audioFilename = "Music/POL-dawn-of-time-short";
            audio.Play();

            lossAnim.gameObject.SetActive(false);

            BetterList<BattleMonster> monsters = aTeam.monstersAsBattleMonster;
            for (int i = 0; i < monsters.size; i++)
            {
                GameObject completeMonster = (GameObject)GameObject.Instantiate(Resources.Load("Battles/Interface/BattleCompleteMonster1"));
                GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
                Utils.SetNullAnchorsToGameObject setAnchorsScript = completeMonster.GetComponent<Utils.SetNullAnchorsToGameObject>();
                completeMonster.transform.parent = uiRoot.transform;

                // Each panel takes a third of the screen width: i=0 spans 0 to 0.33, i=1 spans
                // 0.33 to 0.66, and i=2 spans 0.66 to 0.99.
                setAnchorsScript.relativeLeft = 0.33f * i;
                setAnchorsScript.relativeRight = 0.33f + (0.33f * i);
                setAnchorsScript.OnEnableOverride();

                BattleCompleteMonster battleMonster = completeMonster.GetComponent<BattleCompleteMonster>();
                double monsterBits = 0;
                // Only awake monsters earn XP; resting ones get 0. The team's total goes to the
                // score.
                if(monsters[i].monster.restingStatus == ERestingStatus.Awake)
                {
                    monsterBits = aOpponentTeam.monstersXPForDefeatingTeam(monsters[i].monster) ;
                }
                jerichoBits += monsterBits;

                _completeMonsters.Add(battleMonster);

                // The delay i*0.5 staggers the panels, so the third one starts at 1.0s. The panel
                // shows the XP truncated to an int, while the double is what gets summed.
                battleMonster.init(monsters[i], (int)monsterBits, (i*0.5), aOpponentTeam.bestMeleeAtck, aOpponentTeam.bestMeleeDef, aOpponentTeam.bestRangeAtck, aOpponentTeam.bestRangeDef, aOpponentTeam.bestSpeed, aOpponentTeam.bestAccuracy, aOpponentTeam.bestAgility);
                completeMonster.transform.localScale = new Vector3(1, 1, 1);
                // The monster model is halved in scale, moved to the UI layer and parented to the
                // NGUI camera so it draws over the screen. It sits at its panel's x, with y fixed
                // at -160.
                monsters[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                monsters[i].ChangeLayerTo("UI");
                monsters[i].transform.parent = GameObject.FindGameObjectWithTag("NGUICamera").transform;
                Vector3 posToSet = completeMonster.transform.localPosition;
                monsters[i].gameObject.transform.localPosition = new Vector3(posToSet.x, -160, 0);
            }

            // Without BattleInit.REF no items or money are granted, and the item grid and cash
            // label stay as they were.
            if (BattleInit.REF != null)
            {
                if (BattleInit.REF.itemsToAward != string.Empty)
                {
                    // itemsToAward is a comma-separated list of item names, e.g. "A,B" gives two
                    // lookups. Names the library can't resolve are skipped without an icon.
                    string[] itemNames = BattleInit.REF.itemsToAward.Split(',');
                    for (int i = 0; i < itemNames.Length; i++)
                    {
                        Items.ITMItem recItemToAward = ItemLibrary.REF.getItemFromName(itemNames[i]);
                        if (recItemToAward != null)
                        {
                            //then add it to playermain and draw it locally

                            PlayerMain.REF.addToInventory(recItemToAward);

                            GameObject newItem = NGUITools.AddChild(itemsWon.gameObject, rewardItemPrefab);
                            UITexture slot = newItem.GetComponent<UITexture>();
                            slot.gameObject.name = recItemToAward.Name();
                            slot.mainTexture = recItemToAward.texture();

                        }

                    }


                }
                else
                {
                    itemsWon.gameObject.SetActive(false);
                }

                if (BattleInit.REF.money > 0)
                {
                    // Formats with group separators, e.g. 12500 becomes "12,500" in an English
                    // culture. The same amount is added to the player's soft currency.
                    cashWon.text = string.Format("{0:n0}", BattleInit.REF.money);
                    PlayerMain.REF.changeSoftCurrency(BattleInit.REF.money);

                }
                else
                {

                    cashWon.text = string.Format("{0:n0}", string.Empty);
                    cashPotSprite.gameObject.SetActive(false);
                }

            }

            // Waits until the last panel's staggered start plus 0.5s before checking evolutions,
            // e.g. 3 monsters give 3*0.5+0.5 = 2.0s.
            StartCoroutine(findMonstersForEvolve((monsters.size*0.5f) + 0.5f));
        }
        else
        {

            // On a loss the player's pending doorway is sent to its target map's default start,
            // and any queued NPC chat is cleared.
            audio.audioFilename = "Music/POL-war-victims-short";
            audio.Play();
            PlayerMain.REF.futureDoorway.targetXY = PlayerMain.REF.futureDoorway.targetMap.defaultStart;
            PlayerMain.REF.futureDoorway.futureNPCChat = string.Empty;
            victoryAnim.gameObject.SetActive(false);

            hidePrizes();
        }

        // Saved on both outcomes, so XP applied by the panels and losses alike persist.
        PlayerMain.REF.saveMonsters();

        GameObject mpBattleScreen = GameObject.FindGameObjectWithTag("MultiplayerPreGame");

        // A present pregame screen is reactivated in post-game mode. Score is added only when the
        // battle room's "rank" variable is above 0 and the battle was won.
        if (mpBattleScreen != null)
        {
            MultiplayerPregame mpBattle = mpBattleScreen.GetComponentInChildren<MultiplayerPregame>();
            mpBattle.active = true;
            mpBattle.isPostGame = true;
            Debug.Log("Battle room is: " + SmartfoxHandler.REF.battleRoom);
            if (SmartfoxHandler.REF.battleRoom != null)
            {
                Sfs2X.Entities.Variables.RoomVariable oldRank = SmartfoxHandler.REF.battleRoom.GetVariable("rank");
                Debug.Log("Rank is: " + oldRank.GetIntValue());
                if (oldRank.GetIntValue() > 0)
                {
                    Debug.Log("Has won is: " + aHasWon);
                    if (aHasWon)
                    {
                        // jerichoBits holds the XP of every monster of the team.
                        SaveGameUtils.REF.AddToScore(jerichoBits);
                    }
                }
            }



        }

    }

    private void hidePrizes()
    {
        cashWon.gameObject.SetActive(false);
        itemsWon.gameObject.SetActive(false);
        cashPotSprite.gameObject.SetActive(false);
        itemsReceivedLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Capture variant: it reuses the victory animation with a "Caught" caption, hides every prize
    /// widget and marks the NPC battle as won. It does not build panels or start the evolution
    /// queue.
    /// </summary>
    public void init(BattleMonster aCaughtMonster)
    {

        gameObject.SetActive(true);
        lossAnim.gameObject.SetActive(false);
        victoryAnim.gameObject.GetComponentInChildren<UILabel>().text = aCaughtMonster.name + " has been Caught!";
        _caughtMonster = aCaughtMonster;
        StartCoroutine(monsterCaughtRoutine());

        cashWon.gameObject.SetActive(false);
        itemsWon.gameObject.SetActive(false);
        cashPotSprite.gameObject.SetActive(false);
        itemsReceivedLabel.gameObject.SetActive(false);

        if (BattleInit.REF != null)
        {
            BattleInit.REF.setNPCBattleStatus((int)EBattleStatus.Won);
        }

    }

    /// <summary>
    /// Waits 0.5s, plays the caught monster's attack animation, then 2.1s later fades its stats
    /// screen in over 2s.
    /// </summary>
    IEnumerator monsterCaughtRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        _caughtMonster.doAttackAnimation();

        yield return new WaitForSeconds(2f);


        yield return new WaitForSeconds(0.1f);

        _monsterStats = Utils.AlertGUI.REF.ShowManageMonsterScreen(_caughtMonster);
        // The near-instant tween to 0 makes the following 2s tween fade in from fully transparent.
        TweenAlpha.Begin(_monsterStats.gameObject, 0.01f, 0);
        TweenAlpha.Begin(_monsterStats.gameObject, 2f, 1);
    }

    /// <summary>
    /// Matches panels to monsters by index, so it relies on _completeMonsters and
    /// _team.monstersAsBattleMonster having the same order. init builds both from that list in
    /// order.
    /// </summary>
    IEnumerator findMonstersForEvolve(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        BetterList<BattleMonster> monsters = _team.monstersAsBattleMonster;
        for (int i = 0; i < _completeMonsters.size; i++)
        {
            if (_completeMonsters[i].needsEvolve)
            {
                _monstersToEvolve.Add(monsters[i]);
            }
        }

        consumeEvolves();
    }

    void fadeCompleteMonsters(float aAlpha)
    {
        for (int i = 0; i < _completeMonsters.size; i++)
        {
            if (_completeMonsters[i] != null && _completeMonsters[i].gameObject != null)
            {
                TweenAlpha.Begin(_completeMonsters[i].gameObject, 0.25f, aAlpha);
            }
        }
    }

    /// <summary>
    /// Passing null matches no monster, so every team monster fades; continueToNextEvo uses this to
    /// restore them all.
    /// </summary>
    void fadeMonstersApartFrom(BattleMonster aMonsterToIgnore, float aAlpha)
    {
        BetterList<BattleMonster> monsters = _team.monstersAsBattleMonster;
        for (int i = 0; i < monsters.size; i++)
        {
            if (monsters[i] == aMonsterToIgnore)
            {
                continue;
            }

            iTween.FadeTo(monsters[i].gameObject, aAlpha, 0.25f);
        }
    }

    void prepareAllForEvolves()
    {
        for (int i = 0; i < _completeMonsters.size; i++)
        {
            _completeMonsters[i].prepareForEvolve();
        }
    }

    /// <summary>
    /// Restores the panels and pauses the animation, then puts the monster back at the front so the
    /// next consumeEvolves resumes it. StopAllCoroutines stops the pending
    /// WaitForEvolutionToComplete, so no stats screen opens. _evolvingMonster is left set.
    /// </summary>
    public void pauseCurrentEvolution()
    {
        fadeCompleteMonsters(1);
        _evolvingMonster.pauseEvolution();
        _monstersToEvolve.Insert(0, _evolvingMonster);
        BattleControllerWithParticleEngines.putParticlesInfront();
        StopAllCoroutines();

    }

    /// <summary>
    /// Removes the queue head, which after pauseCurrentEvolution is the paused monster. It then
    /// continues with the next monster, or raises onExitBattle when the queue is empty.
    /// </summary>
    public void cancelCurrentEvolve()
    {
        StopAllCoroutines();
        _monstersToEvolve.RemoveAt(0);
        _evolvingMonster = null;
        if (_monstersToEvolve != null && _monstersToEvolve.size > 0)
        {
            StartCoroutine(continueToNextEvo());
        }

        else
        {
            if (onExitBattle != null)
            {
                onExitBattle();
            }
        }

    }

    /// <summary>
    /// Does nothing on an empty queue. Otherwise it fades out every other monster, prepares all
    /// panels, starts the animation and dequeues the monster before starting the wait.
    /// </summary>
    public void consumeEvolves()
    {
        if (_monstersToEvolve.size > 0)
        {

            BattleMonster monsterToEvolve = _monstersToEvolve[0];
            fadeMonstersApartFrom(monsterToEvolve, 0);
            prepareAllForEvolves();
            monsterToEvolve.showEvolveAnim();
            _evolvingMonster = monsterToEvolve;
            _monstersToEvolve.RemoveAt(0);
            BattleControllerWithParticleEngines.putParticlesInfront();
            StartCoroutine(WaitForEvolutionToComplete());
        }

    }

    /// <summary>
    /// The 4s wait covers the evolve animation. Subscribing onContinueEvolutions to onClose is what
    /// chains to the next evolution once the player closes the screen.
    /// </summary>
    IEnumerator WaitForEvolutionToComplete()
    {

        yield return new WaitForSeconds(4f);
        _monsterStats = Utils.AlertGUI.REF.ShowManageMonsterScreen(_evolvingMonster);
        _monsterStats.onClose += onContinueEvolutions;
        TweenAlpha.Begin(_monsterStats.gameObject, 0.01f, 0);
        TweenAlpha.Begin(_monsterStats.gameObject, 2f, 1);

        PlayerMain.REF.saveMonsters();
        _evolvingMonster = null;


    }

    /// <summary>
    /// _team is set only by the win/loss init, so after the capture variant this raises
    /// onExitBattle instead of continuing.
    /// </summary>
    public void onContinueEvolutions()
    {
        if (_team != null)
        {
            StartCoroutine(continueToNextEvo());

        }
        else
        {
            if (onExitBattle != null)
            {
                onExitBattle();
            }
        }
    }

    /// <summary>
    /// Destroys the open stats screen and restores all panels and monsters. The 0.25s wait matches
    /// the fade duration before the next evolution starts; on an empty queue consumeEvolves does
    /// nothing.
    /// </summary>
    public IEnumerator continueToNextEvo()
    {


        if (_monsterStats != null)
        {
            Destroy(_monsterStats.gameObject);
        }
   
        _monsterStats = null;
        fadeCompleteMonsters(1);
        fadeMonstersApartFrom(null, 1);

        yield return new WaitForSeconds(0.25f);

        consumeEvolves();
    }

    /// <summary>
    /// Pins each panel every frame at x = -300 + 300*i, so at -300, 0 and 300, with y 50. The
    /// localPosition assignment comes second and decides the final placement.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < _completeMonsters.size; i++)
        {
            if (_completeMonsters[i] != null && _completeMonsters[i].gameObject != null)
            {
                _completeMonsters[i].gameObject.transform.position = new Vector3(-300f + i * 300f, 50);
                _completeMonsters[i].gameObject.transform.localPosition = new Vector3(-300f + i * 300f, 50);
            }
        }


    }

}
