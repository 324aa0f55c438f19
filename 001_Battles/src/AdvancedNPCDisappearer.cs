/*
 * Decides whether an NPC is shown, hidden, walking, animating or has colliders switched, by
 * polling an ordered list of NPCSetVisible triggers. Start prepares colliders and sprite layers,
 * subscribes onConversationEnded to the NPCManager event and runs it once as the first turn. Each
 * later conversation end reruns it. onConversationEnded walks the order list until an entry's
 * response differs from its own type, applying matched entries as it goes, then acts on the final
 * response through appearObject, disappearObject, activateMover or an animation coroutine. While
 * awaitingTagIn is set, appearObject does nothing and several responses hide the NPC instead;
 * getTaggedIn clears the flag and re-evaluates.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using System.Collections;
using System.Collections.Generic;

public class AdvancedNPCDisappearer : MonoBehaviour {
    /// <summary>
    /// Evaluated front to back by onConversationEnded; the walk stops at the first entry whose
    /// triggerResponse differs from its own triggerType.
    /// </summary>
    public NPCSetVisible[] order;
    /// <summary>
    /// While true, appearObject does nothing, the Appear, DoNothing and DisableBoxCollider2D
    /// outcomes hide the object, and the ActivateMover and SetAnimationValue outcomes are skipped.
    /// </summary>
    public bool awaitingTagIn;
    public NPCMover mover;

    /// <summary>
    /// Set by disappearObject and cleared at the start of every onConversationEnded, so it tells
    /// getTaggedIn whether the latest evaluation hid the NPC.
    /// </summary>
    private bool _disappearing = false;
    public string disappearReason;
    private NPCManager _npcManager;
    /// <summary>
    /// Forces the fade time passed to disappearObject to 0.
    /// </summary>
    public bool immediateDisappear = false;

    /// <summary>
    /// Once activateMover has set this, appearObject stops re-enabling box colliders, so a walking
    /// NPC keeps them off.
    /// </summary>
    public bool moverHasBeenActivated = false;

    public string defaultLayer = "MainPlayer";
    /// <summary>
    /// Used as the color in the rich-text tags of every log line.
    /// </summary>
    public string color = "white";

    /// <summary>
    /// Shared by all instances: a log line is written only when this is empty or equals the
    /// object's name.
    /// </summary>
    public static string debugOnlyGameObject = "SolidBlockOff";

    //==================================================

    public void Start() {
        tag = "NPC";

        //Handle the box colliders
        BoxCollider2D[] bCollider2Ds = GetComponents<BoxCollider2D>();
        // Picks the box collider with the largest bounds diagonal and makes only that one a
        // trigger; with no box colliders nothing changes.
        BoxCollider2D theBigOne = null;

        for (int i = 0; i < bCollider2Ds.Length; i++) {
            if (theBigOne == null || bCollider2Ds[i].bounds.size.magnitude > theBigOne.bounds.size.magnitude) {
                theBigOne = bCollider2Ds[i];
            }
        }

        if (theBigOne != null) {
            theBigOne.isTrigger = true;
        }

        //Reset all of their sorting layers to a custom one
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++) {
            // The prefix match ignores case, so a child named "Shadow_Feet" goes under buildings
            // while every other sprite takes defaultLayer.
            if (sprites[i].gameObject.name.ToLower().StartsWith("shadow")) {
                sprites[i].sortingLayerName = "UnderneathBuildings";
            } else {
                sprites[i].sortingLayerName = defaultLayer;
            }
        }

        // Without an object tagged NPCManager there is no subscription and no first-turn
        // evaluation.
        if (GameObject.FindGameObjectWithTag("NPCManager") != null) {
            _npcManager = GameObject.FindGameObjectWithTag("NPCManager").GetComponent<NPCManager>();
            _npcManager.onConversationEnded += onConversationEnded;
            // The first-turn pass uses fade time 0 and lets activateMover run the mover's
            // first-turn handling.
            onConversationEnded(true);

            // This runs after the first-turn pass, in which activateMover may have set firstUpdate
            // to true, so the flag is cleared once that pass has used it.
            if (mover != null) {
                mover.firstUpdate = false;
            }
        }
    }

    //===========================================

    public void getTaggedIn() {
        // Clearing the flag first is what lets appearObject and the re-evaluation below show the
        // NPC.
        awaitingTagIn = false;
        gameObject.SetActive(true);

        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">Tag, I'm IT: " + gameObject.name + "</color>");

        appearObject(1);
        onConversationEnded(false);
        // disappearObject leaves the object active when it keeps a ParticleSystem, so this makes
        // sure the NPC is hidden whenever the re-evaluation ended in a disappear.
        if (_disappearing) {
            gameObject.SetActive(false);
        }
    }

    //===============================================

    public void OnDisable() {
        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">" + gameObject.name + " - OnDisable</color>");
    }

    //===============================================

    public void OnDestroy() {
        if (_npcManager != null) {
            // Unsubscribing keeps the manager's event from calling into a destroyed component.
            _npcManager.onConversationEnded -= onConversationEnded;
        }
        _npcManager = null;
    }

    //================================================

    private void activateBoxColliders() {
        // Only box colliders on this object are touched, not those on children.
        BoxCollider2D[] boxColliders = GetComponents<BoxCollider2D>();
        for (int i = 0; i < boxColliders.Length; i++) {
            boxColliders[i].enabled = true;
        }
    }

    //================================================

    private void disableBoxColliders() {
        BoxCollider2D[] boxColliders = GetComponents<BoxCollider2D>();
        for (int i = 0; i < boxColliders.Length; i++) {
            boxColliders[i].enabled = false;
        }
    }

    //================================================

    public void OnEnable() {
        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">Enable Object in AdvancedNPC Disappearer</color>");
    }


    //================================================

    private void disappearObject(float aFadeTime, string aReason) {
        // Marks the hide so getTaggedIn can see it after the evaluation returns.
        _disappearing = true;
        disappearReason = aReason;
        if (immediateDisappear) {
            aFadeTime = 0;
        }

        // With box colliders and a ParticleSystem the object stays active with colliders off and
        // emission stopped; every other case deactivates it.
        if (GetComponents<BoxCollider2D>().Length > 0) {
            if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                UnityEngine.Debug.Log("<color=" + color + ">disappearObject (I had box colliders) " + aFadeTime + "</color>");
            disableBoxColliders();
            if (GetComponent<ParticleSystem>() != null) {
                GetComponent<ParticleSystem>().enableEmission = false;

                if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                    UnityEngine.Debug.Log("<color=" + color + ">I had particle systems</color>");


            } else {
                if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                    UnityEngine.Debug.Log("<color=" + color + ">Fading to 0, fade time is: " + aFadeTime + "</color>");
                gameObject.SetActive(false);
            }
        } else {
            if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                UnityEngine.Debug.Log("<color=" + color + ">disappearObject " + aFadeTime + "</color>");
            gameObject.SetActive(false);
        }
        // Requires an object tagged Player that carries a ProximitySelector; the hidden object is
        // passed to its CheckTriggerExit.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        ProximitySelector playersProximitySelector = player.GetComponent<ProximitySelector>();
        playersProximitySelector.CheckTriggerExit(gameObject);
    }

    //==================================================

    private void appearObject(float aFadeTime) {
        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">appearObject " + aFadeTime + "</color>");

        // Does nothing while awaiting tag-in, so callers can ask for appearance without checking
        // the flag themselves.
        if (!awaitingTagIn) {
            if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                UnityEngine.Debug.Log("<color=" + color + ">Box Collider Components: " + GetComponents<BoxCollider2D>().Length + "</color>");
            if (GetComponents<BoxCollider2D>().Length > 0) {
                // Once a mover has run, the colliders stay off as activateMover left them.
                if (!moverHasBeenActivated) {
                    activateBoxColliders();
                }
                gameObject.SetActive(true);
            } else {
                gameObject.SetActive(true);
            }
        }
    }

    //=====================================

    private void activateMover(bool aFirstTurn) {
        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">Trying to activate mover on: " + gameObject.name + "</color>");

        // Set before the mover lookup, so even an object without an NPCMover no longer gets its
        // colliders re-enabled by appearObject.
        moverHasBeenActivated = true;

        if (mover == null) {
            // Falls back to an NPCMover on this object; with none, the method returns before
            // touching colliders or the player.
            mover = GetComponent<NPCMover>();
            if (mover == null) {
                return;
            }
        }

        mover.enabled = true;
        if (!aFirstTurn) {
            mover.firstUpdate = false;
        }

        // appearObject below will not turn these back on, because moverHasBeenActivated is already
        // true.
        disableBoxColliders();

        if (aFirstTurn) {
            if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                UnityEngine.Debug.Log("<color=" + color + ">Mover is on First Turn</color>");

            // On the first turn the mover's first-turn handler and one FixedUpdate run immediately
            // instead of appearObject; Start clears firstUpdate afterwards.
            mover.firstUpdate = aFirstTurn;
            if (aFirstTurn) {
                mover.FirstTurnWalkerHandler();
            }
            mover.FixedUpdate();
        } else {
            appearObject(0.01f);
        }

        //Telling the player to filter for events
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        ProximitySelector playersProximitySelector = player.GetComponent<ProximitySelector>();
        playersProximitySelector.CheckTriggerExit(gameObject);
    }

    //==================================================

    private IEnumerator delayToStartAnim(Animator aAnimator, int aAnimState) {
        // The caller has already switched off every child animator's object, so after half a
        // second only this animator comes back, with its AnimState set.
        yield return new WaitForSeconds(0.5f);

        aAnimator.gameObject.SetActive(true);
        aAnimator.SetInteger("AnimState", aAnimState);
    }

    //==================================================

    private void onConversationEnded(bool aFirstTurn = false) {
        // Reset here so it is left true only if disappearObject runs during this pass.
        _disappearing = false;

        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">onConversationEnded: " + debugOnlyGameObject + " / " + gameObject.name + "</color>");

        float fadeTime = 1; //The time it has to take to disappear or appear
        // The first turn at startup passes fade time 0; later conversation ends pass 1.
        if (aFirstTurn) {
            fadeTime = 0;
        }

        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">Advanced NPC Disappearer onConversationEnded - " + gameObject.name + "</color>");

        // Example: order is [Appear entry answering Appear, Disappear entry answering DoNothing].
        // The first entry makes the NPC appear inside the loop, the second breaks without changing
        // response, so the switch runs Appear again. With an empty order, response stays
        // DoNothing.
        ENPCTriggerType response = ENPCTriggerType.DoNothing;
        //Variables for triggers
        BoxCollider2D colliderToEnable = null;
        NPCSetVisible theNpcTrigger = null;

        //Loop through the ordered behaviors
        for (int i = 0; i < order.Length; i++) {
            //Get Response
            ENPCTriggerType answer = order[i].triggerResponse();
            if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                UnityEngine.Debug.Log("<color=" + color + ">Advanced NPC Disappearer response from trigger " + i + " is " + answer + "</color>");

            //Preset the trigger variables
            colliderToEnable = order[i].colliderToEnable;
            // These keep the last entry visited, including the one that broke the loop, and feed
            // the EnableComponent, DisableComponent and SetAnimationValue cases below.
            theNpcTrigger = order[i];

            //Check if the answer matches what this type is responding to
            if (answer == order[i].triggerType) {
                // A match acts at once and the loop continues; the switch below may repeat the
                // same action for the final response.
                response = answer;

                //Execute the identified NPC trigger order item
                if (response == ENPCTriggerType.EnableComponent && colliderToEnable != null) {
                    colliderToEnable.enabled = true;
                }

                if (response == ENPCTriggerType.Appear) {
                    appearObject(fadeTime);
                }

                if (response == ENPCTriggerType.DisableBoxCollider2D) {
                    disableBoxColliders();
                }

                if (answer == ENPCTriggerType.ActivateMover) {
                    activateMover(aFirstTurn);
                }
            } else //However if it doesn't match but the current answer works, keep the current answer
              {
                // A mismatching answer other than DoNothing becomes the final response, for
                // example Disappear from an Appear entry. A DoNothing answer keeps the previous
                // response.
                if (answer != ENPCTriggerType.DoNothing) {
                    response = answer;
                }

                break;
            }
        }

        if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
            UnityEngine.Debug.Log("<color=" + color + ">Advanced NPC Disappearer - Ending is: " + response.ToString() + "</color>");

        //Execute the identified NPC trigger order item
        switch (response) {
            case ENPCTriggerType.Appear: {
                //For situations where the player takes too long to press a button
                if (!awaitingTagIn) {
                    appearObject(fadeTime);
                } else {
                    // An Appear while still awaiting tag-in turns into a hide.
                    disappearObject(fadeTime, "Antagonistic of appearobject (because I'm still awaiting tagin)");
                }


            }
            break;
            case ENPCTriggerType.Disappear: {
                disappearObject(fadeTime, "result was disappear");
            }
            break;
            case ENPCTriggerType.ActivateMover: {
                if (!awaitingTagIn) {
                    activateMover(aFirstTurn);
                }
            }
            break;
            case ENPCTriggerType.SetAnimationValue: {
                if (!awaitingTagIn) {
                    // Every child animator's object is switched off first; only the triggering
                    // entry's animator is turned back on by the coroutine.
                    Animator[] animators = GetComponentsInChildren<Animator>();
                    for (int i = 0; i < animators.Length; i++) {
                        animators[i].gameObject.SetActive(false);
                    }

                    if (theNpcTrigger != null) {
                        //Turn off their walk scripts
                        if (GetComponent<NPCMover>() != null) {
                            Destroy(GetComponent<NPCMover>());
                        }

                        StartCoroutine(delayToStartAnim(theNpcTrigger.animationOnAnimationEnable, theNpcTrigger.animationValueToSet));
                    }
                }
            }
            break;
            case ENPCTriggerType.DoNothing: {
                if (debugOnlyGameObject.Length == 0 || debugOnlyGameObject == gameObject.name)
                    UnityEngine.Debug.Log("<color=" + color + ">Do nothing and awaitingTagIn is:" + awaitingTagIn + "</color>");
                // Plain visibility by tag-in state: hidden while awaiting, shown otherwise.
                if (awaitingTagIn) {
                    disappearObject(fadeTime, "Do nothing and was awaiting tag in");
                } else {
                    appearObject(fadeTime);
                }
            }
            break;

            case ENPCTriggerType.EnableComponent: {
                if (colliderToEnable != null) { colliderToEnable.enabled = true; }
            }
            break;
            case ENPCTriggerType.DisableComponent: {
                if (colliderToEnable != null) { colliderToEnable.enabled = false; }
            }
            break;

            case ENPCTriggerType.EnableBoxCollider2D: {
                // Any Collider2D passes this check, but only box colliders are switched on.
                if (GetComponent<Collider2D>() != null) {
                    activateBoxColliders();
                }
            }
            break;

            case ENPCTriggerType.DisableBoxCollider2D: {
                // The appear or hide comes first because appearObject may switch box colliders
                // back on, and the disable below must win.
                if (awaitingTagIn) {
                    disappearObject(fadeTime, "waitingTagIn");

                } else {
                    appearObject(fadeTime);
                }
                if (GetComponent<Collider2D>() != null) {
                    disableBoxColliders();
                }

            }
            break;
        }
    }
}
