/*
 * Runs a monster's move-tree screen. initMonster stores the monster and the chosen tree index,
 * then draws that tree's branches as MoveTreeLine rows, along with the equipped-move buttons, the
 * per-tree buttons and the move-point labels, all read from _monsterRef. Picking a tree item opens
 * MoveInformationPopup and removes the rows, and closing the popup redraws every panel from the
 * same monster. A preview BattleMonster plays the equipped moves' attack animations on request.
 * Start and onExit link the screen to the ManageMonster scene through
 * ManageMonsterScreen.changeMoveMonster, or to a post-battle screen when the screen is spawned
 * inside another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using Sfs2X.Entities;
using Sfs2X.Logging;
using Sfs2X.Entities.Data;
using Battles;

namespace MonsterTrees
{
    public class MonsterTreeBase : MonoBehaviour
    {
        

        public UIPanel treeViewPanel;
        public UILabel movePointsRemaining;
        public UILabel noMovePointsRemaining;
        public UISprite blackBackground;

        public UILabel currentSelectedHeader;
        public UIButton[] currentSelectedMoves ;
        /// <summary>
        /// One button per tree slot. showAvailableMoveTrees fills slot i from the monster's tree i,
        /// or with null when the monster has fewer trees.
        /// </summary>
        public TreeOptionButton[] treeButtons; 
        public UILabel levelText;

        /// <summary>
        /// Set only by initMonster. Every show method reads it, so none of them may run before
        /// initMonster.
        /// </summary>
        protected MonsterDataMain _monsterRef;
        /// <summary>
        /// Rows currently on screen. showMoveTreeItems only appends to this list, so callers empty
        /// it first through deleteLines or hideMoveTreeItems; otherwise the old rows would stay
        /// next to the new ones.
        /// </summary>
        protected BetterList<MoveTreeLine> _lines = new BetterList<MoveTreeLine>();
        public MoveInformationPopup moveInformationPopup;

        /// <summary>
        /// Index into _monsterRef.moveTrees. showMoveTreeItems indexes that list directly, so the
        /// value must be below the monster's tree count.
        /// </summary>
        private int _moveTree;

        public Color selectedButtonColour;
        public Color normalButtonColour;
        public Color hoverButtonColour;
        public Color downButtonColour;
        public Color disabledButtonColour;
        public GameObject treeItemPrefab;

        private bool _updateButtons;
        public UIScrollBar scrollBar;
        public BattleMonster previewMonster;

        /// <summary>
        /// Inside the MoveAssignMoveTree scene, the monster is handed back through the static field
        /// before ManageMonster loads. In any other scene the screen removes its own object and, if
        /// a post-battle screen exists, tells it to go on with its evolutions. Unity applies
        /// Destroy at the end of the frame, so the lookup after it still runs.
        /// </summary>
        public void onExit()
        {
            if (Application.loadedLevelName == "MoveAssignMoveTree")
            {
                ManageMonster.ManageMonsterScreen.changeMoveMonster = _monsterRef;

                Application.LoadLevel("ManageMonster");
                
            }
            else
            {
                Destroy(this.gameObject);
                if (GameObject.Find("PostBattleScreenPrefab") != null)
                {
                    BattleOverScreen battleOverScreen = GameObject.Find("PostBattleScreenPrefab").GetComponent<BattleOverScreen>();
                    battleOverScreen.onContinueEvolutions();
                }
            }
        }
        /// <summary>
        /// Waits for the end of the frame, after the new rows have been built, then sets the
        /// scrollbar just above zero and forces an update.
        /// </summary>
        System.Collections.IEnumerator doInitScrollbar()
        {
            yield return new WaitForEndOfFrame();
            if (scrollBar != null)
            {
                scrollBar.value = 0.001f;
                scrollBar.ForceUpdate();
            }
        }
        /// <summary>
        /// Awake runs before Start and before any initMonster call, so the tutorial starts as soon
        /// as the screen exists.
        /// </summary>
        public void Awake()
        {
            
            startManageMonsterConversation();
        }

        protected void startManageMonsterConversation()
        {
            // Runs only when a DialogueManager-tagged object exists. The trigger is then read from
            // the UIRoot-tagged object, which must be present in that case.
            if (GameObject.FindGameObjectWithTag("DialogueManager") != null)
            {
                ConversationTrigger tutorialTrigger = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<ConversationTrigger>();
                if (tutorialTrigger != null)
                {
                    tutorialTrigger.conversation = "Assign Moves Tutorial";
                    tutorialTrigger.OnUse();

                }
            }
        }
        /// <summary>
        /// Overload for a monster already in a battle. Its BattleMonster is reused as the preview
        /// instead of instantiating a prefab. The draw order matches the other overload: rows,
        /// points, equipped moves, tree buttons.
        /// </summary>
        public void initMonster(BattleMonster aMonster, int aMoveTree)
        {
            if (moveInformationPopup != null)
            {
                moveInformationPopup.gameObject.SetActive(false);
            }

            this._monsterRef = aMonster.monster;
            currentSelectedHeader.text = _monsterRef.name + "'s Equipped Moves";
            this._moveTree = aMoveTree;

            showMoveTreeItems();
            showAvailableMovePoints();
            showSelectedMoves();
            showAvailableMoveTrees();
            levelText.text = "LVL: " + aMonster.monster.level.ToString();
            if (blackBackground != null)
            {
                blackBackground.gameObject.SetActive(false);
            }
            GameObject background = BattleBGLibrary.getBGForMonsterType(aMonster.monster.elementType);
            if (background != null)
            {
                // The element-type background is moved to a fixed world position behind the
                // preview.
                background.transform.position = new Vector3(0f, 2f, 0f);
            }
            this.previewMonster = aMonster;
            StartCoroutine(doInitScrollbar());
        }

        /// <summary>
        /// Overload for bare monster data. It instantiates the monster's prefab and builds a
        /// preview BattleMonster from it in initBattleMonsterGameObject.
        /// </summary>
        public void initMonster(MonsterDataMain aMonster, int aMoveTree)
        {
            if (moveInformationPopup != null)
            {
                moveInformationPopup.gameObject.SetActive(false);
            }

            this._monsterRef = aMonster;
            currentSelectedHeader.text = _monsterRef.name + "'s Equipped Moves";
            this._moveTree = aMoveTree;

            showMoveTreeItems();
            showAvailableMovePoints();
            showSelectedMoves();
            showAvailableMoveTrees();
            levelText.text = "LVL: " + aMonster.level.ToString();
            if (blackBackground != null)
            {
                blackBackground.gameObject.SetActive(false);
            }
            GameObject background = BattleBGLibrary.getBGForMonsterType(aMonster.elementType);
            if (background != null)
            {
                background.transform.position = new Vector3(0f, 2f, 0f);
            }

            GameObject monsterPrefab = (GameObject)GameObject.Instantiate(aMonster.prefab);
            initBattleMonsterGameObject(monsterPrefab, aMonster, 1, EMonsterPos.Front);
            StartCoroutine(doInitScrollbar());
            
        }
        

        /// <summary>
        /// Pops and cleans up every row until the list is empty. The same loop opens
        /// hideMoveTreeItems.
        /// </summary>
        public void deleteLines()
        { 
            while(_lines.size > 0)
            {
                MoveTreeLine toClear = _lines.Pop();
                toClear.cleanUp();
            }
        }

        /// <summary>
        /// Each of the three tree buttons clears the current rows before switching to tree index 0,
        /// 1 or 2 and redrawing.
        /// </summary>
        public void showTree1()
        {
            deleteLines();
            _moveTree = 0;
            showMoveTreeItems();
        }
        public void showTree2()
        {
            deleteLines();
            _moveTree = 1;
            showMoveTreeItems();
        }
        public void showTree3()
        {
            deleteLines();
            _moveTree = 2;
            showMoveTreeItems();
        }

        

        

        /// <summary>
        /// Gets or adds the BattleMonster component. The preview position is set only when the
        /// component has to be added, so a prefab that already carries one keeps its own position.
        /// The component is always initialised, put on MonsterLayer3 and stored as previewMonster.
        /// </summary>
        private void initBattleMonsterGameObject(GameObject aMonster, MonsterDataMain aMonsterData, int aLayerOffset, EMonsterPos aPosition)
        {
            BattleMonster battleMonster = aMonster.GetComponent("BattleMonster") as BattleMonster;
            if (battleMonster == null)
            {
                aMonster.AddComponent("BattleMonster");
                BattleConstants.positionMonster(aMonster, ETeamPosition.MonsterPreviewRight, EMonsterPos.Front);
                battleMonster = aMonster.GetComponent("BattleMonster") as BattleMonster;
            }

            battleMonster.initMonster(aMonsterData, aPosition);
            battleMonster.sortingLayer = "MonsterLayer3";
            previewMonster = battleMonster;
            if (battleMonster.monster == null)
            {
                Debug.LogError("Monster is null");
            }
        }

        /// <summary>
        /// The four equipped-move buttons map to move indices 0 to 3.
        /// </summary>
        public void performMove1()
        {
            doMove(0);
        }
        public void performMove2()
        {
            doMove(1);
        }
        public void performMove3()
        {
            doMove(2);
        }
        public void performMove4()
        {
            doMove(3);
        }
        /// <summary>
        /// Does nothing when the preview has fewer moves than the index. For example, with two
        /// moves, indices 2 and 3 are ignored. previewMonster must already be set by an initMonster
        /// overload.
        /// </summary>
        private void doMove(int aIndex)
        {
           if (previewMonster.moves.size > aIndex)
                {
                    previewMonster.doAttackAnimation();
                    SelectedMoveData selectedMove = previewMonster.moves[aIndex];
                    StartCoroutine(doAttackAnimation(selectedMove.moveData));
                }
        }
        /// <summary>
        /// The only target is the preview monster itself. After a 0.45 second delay the move's
        /// prefab is tagged so putParticlesInfront can find it. With "Normal" movement the prefab
        /// is placed at the target's spawn point. Any other movement type starts it at the
        /// preview's spawn point and tweens it toward (10, 0, 0) over the animation's seconds,
        /// calling AttackAnimationFinish on this object with the prefab when the tween ends.
        /// </summary>
        protected IEnumerator doAttackAnimation(MoveLibItem aMoveItem)
        {
            BetterList<BattleMonster> allTargets = new BetterList<BattleMonster>();
            allTargets.Add(previewMonster);
            yield return new WaitForSeconds(0.45f);

            for (int iLoop = 0; iLoop < allTargets.size; iLoop++)
            {
                GameObject animPrefab = aMoveItem.attackAnimationPrefab;
                    if (animPrefab != null)
                    {
                        animPrefab.tag = "ParticleSystems";
                    }
                MoveAnimationLibItem anim = aMoveItem.attackAnimation;
                if (anim.movementType == "Normal" && animPrefab != null)
                {
                    animPrefab.transform.position = allTargets[iLoop].SpawnPosition;
                }
                else if(animPrefab != null)
                {
                    animPrefab.transform.position = previewMonster.SpawnPosition;
                    Hashtable ht = new Hashtable();
                    ht.Add("position", new Vector3(10, 0, 0));
                    ht.Add("time", aMoveItem.attackAnimation.seconds);
                    ht.Add("oncompletetarget", gameObject);
                    ht.Add("oncomplete", "AttackAnimationFinish");
                    ht.Add("oncompleteparams", animPrefab);
                    ht.Add("easetype", iTween.EaseType.easeInQuad);
                    iTween.MoveTo(animPrefab, ht);
                }
            }
            putParticlesInfront();
        }
       
        /// <summary>
        /// Every ParticleSystems-tagged object must have a ParticleSystem on its root. Unity's
        /// GetComponentsInChildren includes the root, so the root's layer is set twice.
        /// </summary>
        protected void putParticlesInfront()
        {
            GameObject[] allPS = GameObject.FindGameObjectsWithTag("ParticleSystems");
            for (int i = 0; i < allPS.Length; i++)
            {
                allPS[i].GetComponent<ParticleSystem>().renderer.sortingLayerName = "ParticleLayer";
                ParticleSystem[] allChildren = allPS[i].GetComponentsInChildren<ParticleSystem>();
                for (int j = 0; j < allChildren.Length; j++)
                {
                    allChildren[j].renderer.sortingLayerName = "ParticleLayer";
                }
            }

        }

        
        
        private void showAvailableMoveTrees()
        {
            // The counter is a byte, so this relies on there being fewer than 256 tree buttons.
            for (byte iLoop = 0 ; iLoop < treeButtons.Length; iLoop ++)
            {
                if (iLoop < _monsterRef.moveTrees.size)
                {
                    MoveTreeCompletionData tree = _monsterRef.moveTrees[iLoop];
                    treeButtons[iLoop].initFromMoveTree(tree);
                }
                else
                {
                    treeButtons[iLoop].initFromMoveTree(null);
                }
            }
        }

        /// <summary>
        /// Places every MoveTreeButtons-tagged object at the same fixed world position.
        /// </summary>
        private void sortMoveButtons()
        {
            GameObject[] moveTreeButtons = GameObject.FindGameObjectsWithTag("MoveTreeButtons");
            for (int iLoop = 0; iLoop < moveTreeButtons.Length; iLoop++)
            {
                moveTreeButtons[iLoop].transform.position = new Vector3(-125f, 10f, 0f);
            }
        }

        #region Methods for treeview logic.

        /// <summary>
        /// Builds rows in a fixed order: AttackingBranch1, AttackingBranch2, StatusEffectBranch. An
        /// empty branch is skipped and does not use up a row index. For example, if
        /// AttackingBranch2 is empty, the status branch is drawn on row 1. Every row forwards its
        /// item clicks to onMoveSelected.
        /// </summary>
        private void showMoveTreeItems()
        {
            MoveTreeCompletionData tree = _monsterRef.moveTrees[_moveTree];

            BetterList<MoveTreeCompletionDataRow> branchMoves = tree.getBranch(EMoveBranch.AttackingBranch1);
            int currentLine = 0;
            if (branchMoves.size > 0)
            {
                MoveTreeLine line = new MoveTreeLine(currentLine, branchMoves, treeViewPanel, _monsterRef, treeItemPrefab);
                line.onMoveSelected += new MoveTreeLine.OnMoveSelected(onMoveSelected);
                _lines.Add(line);
                currentLine++;
            }
            branchMoves = tree.getBranch(EMoveBranch.AttackingBranch2);
            if (branchMoves.size > 0)
            {
                MoveTreeLine line = new MoveTreeLine(currentLine, branchMoves, treeViewPanel, _monsterRef, treeItemPrefab);
                line.onMoveSelected += new MoveTreeLine.OnMoveSelected(onMoveSelected);
                _lines.Add(line);
                currentLine++;
            }
            branchMoves = tree.getBranch(EMoveBranch.StatusEffectBranch);
            if (branchMoves.size > 0)
            {
                MoveTreeLine line = new MoveTreeLine(currentLine, branchMoves, treeViewPanel, _monsterRef, treeItemPrefab);
                line.onMoveSelected += new MoveTreeLine.OnMoveSelected(onMoveSelected);
                _lines.Add(line);
                currentLine++;
            }
        }

        /// <summary>
        /// Subscribes onClosePopup each time the popup opens, and onClosePopup removes that
        /// subscription, so one open adds exactly one handler. The background tween is reset to
        /// fade from 0 to 1. The rows are then destroyed and the tree buttons hidden until
        /// onClosePopup rebuilds them.
        /// </summary>
        private void onMoveSelected(MoveTreeCompletionDataRow aData)
        {
            moveInformationPopup.gameObject.SetActive(true);
            if (blackBackground != null)
            {
                blackBackground.gameObject.SetActive(true);
            }
            moveInformationPopup.initMove(aData, _monsterRef);
            moveInformationPopup.onClosePopup += new MoveInformationPopup.OnClosePopUp(onClosePopup);
            if (blackBackground != null)
            {
                blackBackground.gameObject.GetComponent<TweenAlpha>().from = 0f;
            }

            if (blackBackground != null)
            {
                blackBackground.gameObject.GetComponent<TweenAlpha>().to = 1f;
            }
            if (blackBackground != null)
            {
                blackBackground.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            }
            if (blackBackground != null)
            {
                blackBackground.gameObject.GetComponent<TweenAlpha>().Toggle();
            }
            moveInformationPopup.alphaTweener.Toggle();
            hideMoveTreeItems();
        }
        /// <summary>
        /// Unlike onMoveSelected, this does not check blackBackground for null.
        /// </summary>
        public void DeActivatePopup()
        {
            blackBackground.gameObject.GetComponent<TweenAlpha>().enabled = false;
        }
        /// <summary>
        /// Redraws rows, equipped moves, tree buttons and points from _monsterRef, then detaches
        /// itself and runs the fade in reverse, from 1 to 0. C# delegate removal matches on target
        /// and method, so the new delegate instance removes the one added in onMoveSelected.
        /// blackBackground must be set here.
        /// </summary>
        private void onClosePopup()
        {
            showMoveTreeItems();
            showSelectedMoves();
            showAvailableMoveTrees();
            showAvailableMovePoints();
            moveInformationPopup.onClosePopup -= new MoveInformationPopup.OnClosePopUp(onClosePopup);
            moveInformationPopup.alphaTweener.Toggle();
            blackBackground.gameObject.GetComponent<TweenAlpha>().from = 1f;
            blackBackground.gameObject.GetComponent<TweenAlpha>().to = 0f;
            blackBackground.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            blackBackground.gameObject.GetComponent<TweenAlpha>().Toggle();

        }
        private void hideMoveTreeItems()
        {
            while (_lines.size > 0)
            {
                MoveTreeLine toClear = _lines.Pop();
                toClear.cleanUp();
            }
            for (int iLoop = 0; iLoop < treeButtons.Length; iLoop++)
            {
                treeButtons[iLoop].gameObject.SetActive(false);
            }
        }
        #endregion

        #region UI Methods
        /// <summary>
        /// Three cases: more than one point gives "N Move Points Available" (3 gives "3 Move Points
        /// Available"), exactly one uses the singular wording, and zero or less shows the no-points
        /// label instead.
        /// </summary>
        protected void showAvailableMovePoints()
        {
            if (_monsterRef.movePointsAvailable > 0)
            {
                movePointsRemaining.gameObject.SetActive(true);
                noMovePointsRemaining.gameObject.SetActive(false);
                if (_monsterRef.movePointsAvailable > 1)
                {
                    movePointsRemaining.text = _monsterRef.movePointsAvailable + " Move Points Available";
                }
                else
                {
                    movePointsRemaining.text = "1 Move Point Available";
                }
            }
            else
            {
                movePointsRemaining.gameObject.SetActive(false);
                noMovePointsRemaining.gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// Equipped slot i drives button i, so currentSelectedMoves must be at least as long as the
        /// monster's selected-move list. Buttons past that length are left as they are. The first
        /// UILabel found under a button gets the move name in upper case, and a slot without move
        /// data has its button hidden.
        /// </summary>
        public void showSelectedMoves()
        {
            BetterList<SelectedMoveData> selectedMoves = _monsterRef.selectedMoves;
            for (int iLoop = 0; iLoop < selectedMoves.size; iLoop++)
            {
                if (selectedMoves[iLoop].moveData != null)
                {
                    if (currentSelectedMoves != null)
                    {
                        currentSelectedMoves[iLoop].gameObject.SetActive(true);
                        UILabel[] allLabels = currentSelectedMoves[iLoop].GetComponentsInChildren<UILabel>();
                        if (allLabels.Length > 0)
                        {
                            allLabels[0].text = selectedMoves[iLoop].moveData.Name.ToUpper();
                        }
                    }
                    
                }
                else
                {
                    currentSelectedMoves[iLoop].gameObject.SetActive(false);
                }
            }

        }

        #endregion

        
        private void Update()
        {
        }

        /// <summary>
        /// Without PlayerMain.REF the game is sent back to InitGameScene. In the MoveAssignMoveTree
        /// scene, the monster handed over by ManageMonster is shown on tree 0. In other scenes
        /// nothing is initialised here, so an initMonster call has to come from elsewhere.
        /// </summary>
        private void Start()
        {
            if (PlayerMain.REF == null)
            {
                Application.LoadLevel("InitGameScene");
            }
            else
            {
                if (Application.loadedLevelName == "MoveAssignMoveTree")
                {
                    initMonster(ManageMonster.ManageMonsterScreen.changeMoveMonster, 0);
                }
            }
        }
    }
}
