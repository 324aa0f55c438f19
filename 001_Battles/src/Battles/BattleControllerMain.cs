using Items;
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace Battles
{
	/// <summary>
	/// The battle scene's controller, on the object tagged "MainCamera": sets the pending
	/// BattleInit's teams on the field, lets the player choose a move and target (or an item or a
	/// bait) for each awake monster, has the opponent choose, runs the queue, and ends the battle
	/// on the end-of-battle screen.
	/// </summary>
	public class BattleControllerMain : BattleControllerWithMoveQueue
	{
		public const int MAX_ON_FIELD = 3;

		public static BattleControllerMain REF;

		public EasyTarget targetPicker;

		private BetterList<BattleMonster> _toChoose = new BetterList<BattleMonster>();
		private BattleMonster _choosing;

		void Start()
		{
			REF = this;
			Multiplayer.SmartfoxHandler online = Multiplayer.SmartfoxHandler.REF;
			// An online battle starts once the server has both teams; without a player or a
			// battle to fight the game goes through the start first.
			if (PlayerMain.REF != null && BattleInit.REF == null && online != null && online.isConnected)
			{
				online.listenForBattles();
				online.sendMyTeamToOpponent();
				topLabel.text = "Waiting for Opponent";
				return;
			}
			if (PlayerMain.REF == null || BattleInit.REF == null)
			{
				Application.LoadLevel("InitGameScene");
				return;
			}
			setUp();
		}

		// The handler outlives the battle scene, so the next online battle listens afresh.
		void OnDestroy()
		{
			Multiplayer.SmartfoxHandler online = Multiplayer.SmartfoxHandler.REF;
			if (online != null)
			{
				online.stopListeningForBattles();
				online.onMoveQueuePrepared -= onOpponentQueue;
			}
		}

		// The server's battle data has come: each side's moves will come from its own player.
		public void goMultiplayerBattle()
		{
			Multiplayer.SmartfoxHandler.REF.onMoveQueuePrepared += onOpponentQueue;
			setUp();
		}

		private void setUp()
		{
			baseCreate();
			unpackInitData();
			BattleInit init = BattleInit.REF;
			int mine = init.teams[0].controlType == ETeamControllerType.SinglePlayerUser ? 0 : 1;
			_playerTeam = makeTeam(init.teams[mine], ETeamPosition.LeftTeam, BattleTeam.POSITIONS);
			// An online opponent's side is seen mirrored, Top and Bottom swapped, as it sees ours.
			_opponentTeam = makeTeam(init.teams[1 - mine], ETeamPosition.RightTeam, init.isOnline ? BattleTeam.MIRRORED_POSITIONS : BattleTeam.POSITIONS);
			_battlesConversation = init.teams[1 - mine].battlesConversation;
			hideExtraButtons();
			if (init.isWild)
			{
				convertOpponentsToWild();
				baitButton.SetActive(true);
				escapeButton.SetActive(true);
			}
			worldStoreBtn.SetActive(true);
			targetPicker.onClicked += onTargetChosen;
			targetPicker.gameObject.SetActive(false);
			barController.onMoveChosen += onMoveChosen;
			battleOverScreen.onExitBattle += exitBattle;
			UIEventListener.Get(battleOverScreen.exitBattle.gameObject).onClick += exitBattle;
			battleOverScreen.gameObject.SetActive(false);
			MOVE_TURN = 0;
			startTurn();
		}

		// Up to three monsters of the team, in the order of the places given.
		private BattleTeam makeTeam(BattleInitTeam aInitTeam, ETeamPosition aPosition, EMonsterPos[] aPlaces)
		{
			BattleTeam team = new BattleTeam(aInitTeam, aPosition);
			BetterList<MonsterDataMain> monsters = aInitTeam.monsters;
			for (int i = 0; i < monsters.size && team.monstersAsBattleMonster.size < MAX_ON_FIELD; i++)
			{
				if (monsters[i] == null)
					continue;
				EMonsterPos place = aPlaces[team.monstersAsBattleMonster.size];
				GameObject go = (GameObject)Instantiate(monsters[i].prefab);
				BattleConstants.positionMonster(go, aPosition, place);
				BattleMonster monster = go.GetComponent<BattleMonster>();
				monster.initMonster(monsters[i], place);
				monster.team = team;
				team.monstersAsBattleMonster.Add(monster);
			}
			return team;
		}

		private void startTurn()
		{
			MOVE_TURN++;
			_battleTurn = MOVE_TURN;
			_moveQueue = new BetterList<MoveQueueItem>();
			_toChoose.Clear();
			for (int i = 0; i < _playerTeam.monstersAsBattleMonster.size; i++)
			{
				if (_playerTeam.monstersAsBattleMonster[i].isAwake)
					_toChoose.Add(_playerTeam.monstersAsBattleMonster[i]);
			}
			nextChooser();
		}

		// The next of the player's awake monsters chooses; once all have, the opponent does and
		// the queue runs.
		private void nextChooser()
		{
			if (_toChoose.size > 0)
			{
				_choosing = _toChoose[0];
				_toChoose.RemoveAt(0);
				// The bar is ready before the battle's conversation, which may choose a move.
				barController.setMonsterMoves(_choosing);
				showMovesForMonster(_choosing);
				if (!targetPicker.gameObject.activeSelf)
					topLabel.text = _choosing.name + ": Choose a Move";
				else
					topLabel.text = _choosing.name + ": Choose a Target";
				return;
			}
			_choosing = null;
			barController.show = false;
			topLabel.text = string.Empty;
			if (BattleInit.REF.isOnline)
			{
				Multiplayer.SmartfoxHandler.REF.sendMyMoveQueue(_moveQueue);
				_myQueueSent = true;
				topLabel.text = "Waiting for Opponent";
				runOnlineTurn();
				return;
			}
			opponentChooses();
			runMoveQueue();
		}

		private bool _myQueueSent;
		private BetterList<MoveQueueItem> _opponentQueue;

		private void onOpponentQueue(BetterList<MoveQueueItem> aQueue)
		{
			_opponentQueue = aQueue;
			runOnlineTurn();
		}

		/// <summary>
		/// Once both sides' moves are in, the opponent's are read as this side sees them (their
		/// places mirrored, their side and ours swapped) and the turn runs.
		/// </summary>
		private void runOnlineTurn()
		{
			if (!_myQueueSent || _opponentQueue == null)
				return;
			for (int i = 0; i < _opponentQueue.size; i++)
			{
				MoveQueueItem item = _opponentQueue[i];
				item.actioningMonster = _opponentTeam.monsterAt(item.actionPosition);
				item.targetTeam = item.targetTeam == ETeamPosition.RightTeam ? ETeamPosition.LeftTeam : ETeamPosition.RightTeam;
				item.targetMonster = item.targetMonster == EMonsterPos.Top ? EMonsterPos.Bottom : item.targetMonster == EMonsterPos.Bottom ? EMonsterPos.Top : item.targetMonster;
				if (item.actioningMonster != null)
					addToQueue(item);
			}
			_opponentQueue = null;
			_myQueueSent = false;
			topLabel.text = string.Empty;
			runMoveQueue();
		}

		private void onMoveChosen(int aIndex)
		{
			_choosing.chosenMove = _choosing.monster.selectedMoves[aIndex];
			BattleTeam targets = _choosing.chosenMove.moveData.isBoost ? _playerTeam : _opponentTeam;
			barController.show = false;
			targetPicker.gameObject.SetActive(true);
			BetterList<BattleMonster> inPickerOrder = new BetterList<BattleMonster>();
			foreach (EMonsterPos place in BattleTeam.POSITIONS)
			{
				inPickerOrder.Add(targets.monsterAt(place));
			}
			targetPicker.initTargets(inPickerOrder, targets);
			topLabel.text = _choosing.name + ": Choose a Target";
		}

		private void onTargetChosen(BattleMonster aTarget, BattleTeam aTeam)
		{
			if (aTarget == null || !aTarget.isAwake)
				return;
			targetPicker.gameObject.SetActive(false);
			queueMove(_choosing, _choosing.chosenMove, aTeam, aTarget);
			nextChooser();
		}

		private void queueMove(BattleMonster aMonster, SelectedMoveData aMove, BattleTeam aTeam, BattleMonster aTarget)
		{
			addToQueue(new MoveQueueItem(aMonster.speed, aMove, aTeam.position, aTarget.myPosition, aMonster, aMonster.myPosition));
		}

		// Each awake opponent picks one of its moves and a target at random: its own side for a
		// boost, the player's otherwise.
		private void opponentChooses()
		{
			for (int i = 0; i < _opponentTeam.monstersAsBattleMonster.size; i++)
			{
				BattleMonster monster = _opponentTeam.monstersAsBattleMonster[i];
				if (!monster.isAwake)
					continue;
				BetterList<SelectedMoveData> valid = new BetterList<SelectedMoveData>();
				foreach (SelectedMoveData move in monster.monster.selectedMoves)
				{
					if (move.validMove)
						valid.Add(move);
				}
				if (valid.size == 0)
					continue;
				SelectedMoveData chosen = valid[(int)(BattleRandomizer.random * valid.size) % valid.size];
				BattleTeam side = chosen.moveData.isBoost ? _opponentTeam : _playerTeam;
				BattleMonster target = chosen.moveData.isBoost ? monster : side.awakeTarget(side.monstersAsBattleMonster[(int)(BattleRandomizer.random * side.monstersAsBattleMonster.size) % side.monstersAsBattleMonster.size]);
				if (target != null)
					queueMove(monster, chosen, side, target);
			}
		}

		// The battle inventory: an item for the monster choosing, used on its turn.
		public void onItems()
		{
			// Only while a monster is choosing, as the turn under way is not joined; and not online,
			// where a turn sent to the other side holds moves only.
			if (_choosing == null || BattleInit.REF.isOnline)
				return;
			openInventory(EInventoryType.Battleview);
			InventoryDisplay.targetMonster = _choosing.monster;
		}

		// The bait inventory, aimed at the wild monster in front.
		public void onBait()
		{
			if (_choosing == null)
				return;
			// A battle that the conversation turned wild (AutoSelectMove 6) can end in a catch.
			if (_convertToWild)
				convertOpponentsToWild();
			openInventory(EInventoryType.BaitView);
			InventoryDisplay.setInventoryTarget(_opponentTeam.awakeTarget(null).monster);
		}

		private void convertOpponentsToWild()
		{
			for (int i = 0; i < _opponentTeam.monstersAsBattleMonster.size; i++)
			{
				_opponentTeam.monstersAsBattleMonster[i].monster.convertToWild();
			}
		}

		private void openInventory(EInventoryType aType)
		{
			barController.show = false;
			_inventory = Utils.AlertGUI.REF.LaunchInventory(aType);
			_inventory.onItemSelected += onItemChosen;
			_inventory.onHideInventory += onHideInventory;
		}

		private void onItemChosen(ITMItem aItem)
		{
			_inventory.onItemSelected -= onItemChosen;
			cleanInventoryListeners();
			_inventory = null;
			MoveQueueItem item;
			ItemBait bait = aItem as ItemBait;
			if (bait != null)
			{
				BattleMonster wild = _opponentTeam.awakeTarget(null);
				item = new MoveQueueItem(bait, wild.rollCatch(bait));
				item.addTargettedMonster(wild);
			}
			else
			{
				item = new MoveQueueItem(aItem, _choosing);
			}
			item.actioningMonster = _choosing;
			addToQueue(item);
			nextChooser();
		}

		// Running from a wild battle.
		public void onEscape()
		{
			CommentaryManager.REF.addMessage("Got Away Safely", ECommentaryMessageType.StandardMessage);
			exitBattle();
		}

		protected override void onQueueFinished()
		{
			if (_caughtMonster != null)
			{
				endBattle();
				battleOverScreen.init(_caughtMonster);
			}
			else if (_opponentTeam.defeated || _playerTeam.defeated)
			{
				bool won = _opponentTeam.defeated;
				endBattle();
				if (won)
				{
					string counter = BattleInit.REF.isOnline ? "MultiplayerBattlesWon" : BattleInit.REF.isWild ? "WildBattlesWon" : "NPCBattlesWon";
					DialogueLua.SetVariable(counter, DialogueLua.GetVariable(counter).AsInt + 1);
					BattleInit.REF.setNPCBattleStatus((int)EBattleStatus.Won);
				}
				battleOverScreen.init(_playerTeam, _opponentTeam, won);
			}
			else
			{
				startTurn();
			}
		}

		private void endBattle()
		{
			_battleComplete = true;
			barController.show = false;
			barController.gameObject.SetActive(false);
			hideExtraButtons();
		}

		private void exitBattle(GameObject aButton)
		{
			exitBattle();
		}

		public void exitBattle()
		{
			BattleInit.REF = null;
			SplashScreenManager.ADTIME = ManageAdsPackage.EAdTime.BattleEnd;
			Application.LoadLevel("MapChangeSplashScreen");
		}
	}
}
