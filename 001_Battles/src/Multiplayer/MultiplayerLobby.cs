/*
 * Runs the multiplayer lobby screen. Start finds the SmartfoxHandler on the object tagged
 * "MultiplayerController", connects, and subscribes this class to room, user-count, lobby-refresh,
 * lobby-join, connection-loss and battle-join events. Each lobby refresh rebuilds the grid of game
 * rows: rows whose room id is still listed are updated, others are destroyed, new rooms get new
 * rows, and then the text filter is applied again. A room is joined either through
 * onRequestJoinRoom, which opens the password panel for protected rooms, or by the static
 * WAITING_TO_JOIN name matching a room in onRoomList. Once a battle room is joined, the pregame
 * screen takes over and lobby refreshes are ignored until onPreGameExited subscribes again.
 * Ranking rows come from two Parse queries whose continuations only store results, which Update
 * then turns into rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Parse;
using PixelCrushers.DialogueSystem;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using utils;
using Utils;

namespace Multiplayer
{
	public class MultiplayerLobby : MonoBehaviour
	{
		public GameObject lobbyGameItemPrefab;

		public GameObject newLobbyGamePrefab;

		public GameObject connectingToServer;

		public UIGrid gridItem;

		public GameObject scrollArea;

		public SmartfoxHandler sfHandler;

		public LobbyNewGameScrollItem newGameItem;

		public NewMultiplayerBattleController makeNewBattle;

		public GameObject lobbyBackground;

		public GameObject rankingObjectPrefab;

		public UIGrid rankingGrid;

		public MultiplayerPregame pregameScreen;

		public UILabel noMatchFound;

		/// <summary>
		/// Name of a room to join as soon as it shows up in a room list; onRoomList clears it and
		/// the password after issuing the join request.
		/// </summary>
		public static string WAITING_TO_JOIN = string.Empty;

		public static string WAITING_TO_JOIN_PASSWORD = string.Empty;

		/// <summary>
		/// Set after a post-game exit; from then on, setting active to true returns early, so the
		/// lobby background stays hidden.
		/// </summary>
		public bool foreverHidden;

		public FastHealMonsters alertWindow;

		/// <summary>
		/// Set by the lower-score query continuation in updateRank; Update builds rows from it and
		/// then sets it back to null.
		/// </summary>
		public ReadOnlyCollection<ParseObject> lowerResults;

		/// <summary>
		/// Set by the higher-score query continuation in updateRank; Update builds rows from it and
		/// then sets it back to null.
		/// </summary>
		public ReadOnlyCollection<ParseObject> higherResults;

		public UIScrollView rankingScrollview;

		public UIScrollBar leftScrollBar;

		public UIScrollBar rightScrollBar;

		public GameObject passwordEntry;

		public UIInput passwordText;

		public UIInput filterText;

		public UILabel passwordErrorText;

		/// <summary>
		/// Protected room picked in onRequestJoinRoom; onRoomPasswordEntered reads it, and
		/// cancelling clears it.
		/// </summary>
		private Sfs2X.Entities.Room _roomToJoin;

		/// <summary>
		/// False until onJoinedLobby; while it is false, Update shows the connecting indicator and
		/// hides the scroll area every frame.
		/// </summary>
		private bool _hasConnection;

		/// <summary>
		/// The password panel is closed and the join-error handler dropped before the foreverHidden
		/// check, so even a blocked show resets them. Showing replays the handler's current room
		/// list, so a pending WAITING_TO_JOIN room is joined, and reloads the ranking. Hiding
		/// destroys the ranking rows.
		/// </summary>
		public bool active
		{
			set
			{
				if (passwordEntry != null)
				{
					passwordEntry.gameObject.SetActive(false);
					SmartfoxHandler.REF.onRoomJoinErrorEvent -= onRoomJoinError;
					passwordErrorText.text = string.Empty;
					passwordText.value = string.Empty;
				}
				if (foreverHidden && value)
				{
					return;
				}
				lobbyBackground.SetActive(value);
				if (value && sfHandler != null)
				{
					onRoomList(sfHandler.roomList);
				}
				if (value)
				{
					updateRank();
				}
				else
				{
					if (rankingGrid == null)
					{
						return;
					}
					List<Transform> childList = rankingGrid.GetChildList();
					for (int i = 0; i < childList.Count; i++)
					{
						UnityEngine.Object.Destroy(childList[i].gameObject);
					}
				}
			}
		}

		/// <summary>
		/// The connection flag is reset so Update shows the connecting state until onJoinedLobby.
		/// onRoomList runs at once so that a pending room already in the list is joined without
		/// waiting for a change event. The joystick disabled here is turned back on in OnDestroy.
		/// </summary>
		public void Start()
		{
			AvatarMover.setJoystickActive(false);
			GameObject multiplayerController = GameObject.FindGameObjectWithTag("MultiplayerController");
			if (alertWindow != null)
			{
				alertWindow.gameObject.SetActive(false);
			}
			if (multiplayerController != null)
			{
				sfHandler = multiplayerController.GetComponent<SmartfoxHandler>();
				sfHandler.Connect();
				sfHandler.onRoomCountChanged += onRoomList;
				sfHandler.onBattleJoined += onBattleJoined;
				sfHandler.onUserCountChange += onUserCountChanged;
				sfHandler.onLobbyGamesRefreshed += onLobbyGamesRefreshed;
				sfHandler.onConnectionLost += onConnectionLost;
				sfHandler.onLobbyJoined += onJoinedLobby;
				_hasConnection = false;
				onRoomList(sfHandler.roomList);
				if (makeNewBattle != null)
				{
					makeNewBattle.gameObject.SetActive(false);
				}
			}
			AlertGUI.REF.DoGeneralAlert("Multiplayer Beta!", "Welcome to the Terra Monsters Multiplayer Beta! This part of the game is still in testing and will receive many improvements. Please be patient and do not expect a completely perfect multiplayer experience until we have completed the beta stage of testing");
		}

		/// <summary>
		/// Destroying the parent removes the whole lobby UI and runs OnDestroy, which unsubscribes
		/// the handlers before the server connection is fully dropped.
		/// </summary>
		public void onClose()
		{
			UnityEngine.Object.Destroy(base.transform.parent.gameObject);
			SmartfoxHandler.REF.fullDisconnect();
		}

		/// <summary>
		/// Depends on _roomToJoin having been set by onRequestJoinRoom. The label reads "Joining
		/// Room" until onBattleJoined clears it or onRoomJoinError replaces it.
		/// </summary>
		public void onRoomPasswordEntered()
		{
			SmartfoxHandler.REF.joinRoom(_roomToJoin.Id, passwordText.value);
			passwordErrorText.text = "Joining Room";
		}

		public void onRoomPasswordCancelled()
		{
			_roomToJoin = null;
			if (passwordEntry != null)
			{
				passwordEntry.gameObject.SetActive(false);
			}
			SmartfoxHandler.REF.onRoomJoinErrorEvent -= onRoomJoinError;
		}

		/// <summary>
		/// Awake runs before Start, so sfHandler here can only be the value assigned in the
		/// inspector.
		/// </summary>
		public void Awake()
		{
			Debug.Log("Doing Awake");
			if (sfHandler != null)
			{
				onRoomList(sfHandler.roomList);
			}
			if (gridItem != null)
			{
				gridItem.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Goes back to the lobby room and restores the lobby UI as a non-post-game exit, which
		/// subscribes to lobby refreshes again and shows the game grid.
		/// </summary>
		public void onLeaveRoom()
		{
			Debug.Log("onLeaveRoom");
			SmartfoxHandler.REF.joinLobby();
			onPreGameExited(false);
			filterText.gameObject.SetActive(true);
			filterText.gameObject.SetActive(true);
			if (rankingGrid != null)
			{
				rankingGrid.gameObject.SetActive(true);
			}
		}

		private void onUserCountChanged(SFSRoom aRoom)
		{
			onRoomList(sfHandler.roomList);
		}

		/// <summary>
		/// Called directly or through pregameScreen.onClosed, and it removes itself from that event
		/// so each subscription fires once. A normal exit subscribes again to the refreshes that
		/// onBattleJoined or onEndBattleScreen removed. A post-game exit sets foreverHidden and
		/// hides the lobby for good.
		/// </summary>
		private void onPreGameExited(bool aWasPostGame)
		{
			pregameScreen.active = false;
			filterText.gameObject.SetActive(true);
			filterText.gameObject.SetActive(true);
			if (rankingGrid != null)
			{
				rankingGrid.gameObject.SetActive(true);
			}
			if (!aWasPostGame)
			{
				sfHandler.onLobbyGamesRefreshed += onLobbyGamesRefreshed;
			}
			pregameScreen.onClosed -= onPreGameExited;
			Debug.Log("onPreGameExited");
			if (!aWasPostGame)
			{
				Debug.Log("This was not post game");
				gridItem.gameObject.SetActive(true);
			}
			else
			{
				foreverHidden = true;
				active = false;
			}
		}

		/// <summary>
		/// Goes through the static SmartfoxHandler.REF, not sfHandler, and skips every server event
		/// when REF is null.
		/// </summary>
		public void OnDestroy()
		{
			AvatarMover.setJoystickActive(true);
			if (SmartfoxHandler.REF != null)
			{
				SmartfoxHandler.REF.onLobbyGamesRefreshed -= onLobbyGamesRefreshed;
				SmartfoxHandler.REF.onRoomCountChanged -= onRoomList;
				SmartfoxHandler.REF.onBattleJoined -= onBattleJoined;
				SmartfoxHandler.REF.onUserCountChange -= onUserCountChanged;
				SmartfoxHandler.REF.onConnectionLost -= onConnectionLost;
				SmartfoxHandler.REF.onLobbyJoined -= onJoinedLobby;
				SmartfoxHandler.REF.onRoomJoinErrorEvent -= onRoomJoinError;
				SmartfoxHandler.REF.OutputHandlersStatus();
				if (pregameScreen != null)
				{
					pregameScreen.onClosed -= onPreGameExited;
				}
			}
			if (alertWindow != null)
			{
				alertWindow.onClose -= onCloseHealMonsters;
			}
		}

		/// <summary>
		/// Used by onConnectionLost before it resets the UI.
		/// </summary>
		private void removeAllEventHandlers()
		{
			if (sfHandler != null)
			{
				sfHandler.onRoomCountChanged -= onRoomList;
				sfHandler.onBattleJoined -= onBattleJoined;
				sfHandler.onUserCountChange -= onUserCountChanged;
				sfHandler.onLobbyGamesRefreshed -= onLobbyGamesRefreshed;
				sfHandler.onConnectionLost -= onConnectionLost;
				SmartfoxHandler.REF.onLobbyJoined -= onJoinedLobby;
				SmartfoxHandler.REF.onLobbyGamesRefreshed -= onLobbyGamesRefreshed;
			}
			if (pregameScreen != null)
			{
				pregameScreen.onClosed -= onPreGameExited;
			}
		}

		/// <summary>
		/// On connection loss: drop the handlers, hide the lobby, disconnect, alert the player, and
		/// reset the child panels. It then subscribes again to the same handler and finally
		/// destroys the parent lobby object, whose OnDestroy removes those handlers once more.
		/// </summary>
		private void onConnectionLost()
		{
			Debug.Log("onConnectionLost Received");
			removeAllEventHandlers();
			active = false;
			SmartfoxHandler.REF.fullDisconnect();
			AlertGUI.REF.DoGeneralAlert("Connection Lost", "You have lost connection to the server, please check your connection and reconnect");
			if (pregameScreen != null)
			{
				pregameScreen.active = false;
			}
			if (makeNewBattle != null)
			{
				makeNewBattle.gameObject.SetActive(false);
			}
			if (gridItem != null)
			{
				gridItem.gameObject.SetActive(true);
			}
			if (rankingGrid != null)
			{
				rankingGrid.gameObject.SetActive(true);
			}
			if ((bool)sfHandler)
			{
				sfHandler.onRoomCountChanged += onRoomList;
				sfHandler.onBattleJoined += onBattleJoined;
				sfHandler.onUserCountChange += onUserCountChanged;
				sfHandler.onLobbyGamesRefreshed += onLobbyGamesRefreshed;
				sfHandler.onConnectionLost += onConnectionLost;
				SmartfoxHandler.REF.onLobbyJoined += onJoinedLobby;
				onRoomList(sfHandler.roomList);
				if (makeNewBattle != null)
				{
					makeNewBattle.gameObject.SetActive(false);
				}
			}
			UnityEngine.Object.Destroy(base.gameObject.transform.parent.gameObject);
		}

		/// <summary>
		/// Adds one ranking row under rankingGrid, anchored between 2% and 98% of the width of the
		/// scroll view's parent, and lets dragging the row scroll the ranking list.
		/// </summary>
		private void createRank(ParseObject aRankEntry, int aRank)
		{
			GameObject row = NGUITools.AddChild(rankingGrid.gameObject, rankingObjectPrefab);
			row.GetComponent<PlayersRanking>().init(aRankEntry, aRank);
			UIWidget widget = row.GetComponent<UIWidget>();
			widget.leftAnchor.Set(rankingScrollview.transform.parent, 0.02f, 0f);
			widget.rightAnchor.Set(rankingScrollview.transform.parent, 0.98f, 0f);
			widget.ResetAndUpdateAnchors();
			row.GetComponent<UIDragScrollView>().scrollView = rankingScrollview;
		}

		/// <summary>
		/// Clears old rows and adds the player's own row at myRank. It then queries "TMRank" for
		/// scores strictly above mpScore in ascending order, and for scores strictly between 0 and
		/// mpScore in descending order. Both lists start with the score nearest the player's, so
		/// Update can count outward from myRank. Scores equal to mpScore match neither query.
		/// </summary>
		private void updateRank()
		{
			if (rankingGrid != null)
			{
				List<Transform> childList = rankingGrid.GetChildList();
				for (int i = 0; i < childList.Count; i++)
				{
					UnityEngine.Object.Destroy(childList[i].gameObject);
				}
				Debug.Log("UpdateRank()");
				createRank(SaveGameUtils.REF.rankingObject, SaveGameUtils.REF.myRank);
				ParseQuery<ParseObject> higherQuery = ParseObject.GetQuery("TMRank").WhereGreaterThan("score", SaveGameUtils.REF.mpScore);
				Debug.Log("My Multiplayer score is: " + SaveGameUtils.REF.mpScore);
				higherQuery.OrderBy("score").FindAsync().ContinueWith(delegate(Task<IEnumerable<ParseObject>> t)
				{
					// Only stores the result; Update builds the rows.
					higherResults = (ReadOnlyCollection<ParseObject>)t.Result;
				});
				ParseQuery<ParseObject> lowerQuery = ParseObject.GetQuery("TMRank").WhereLessThan("score", SaveGameUtils.REF.mpScore);
				lowerQuery = lowerQuery.WhereGreaterThan("score", 0);
				lowerQuery.OrderByDescending("score").FindAsync().ContinueWith(delegate(Task<IEnumerable<ParseObject>> t)
				{
					ReadOnlyCollection<ParseObject> results = (ReadOnlyCollection<ParseObject>)t.Result;
					Debug.Log("Got players who are worse than scores");
					lowerResults = results;
				});
			}
		}

		/// <summary>
		/// Rows are renamed, not hidden: a case-insensitive match gets a "_" prefix and any other
		/// row a "z" prefix. "_" sorts before "z", so ordering by name lists matches first. An
		/// empty filter leaves names as they were, and the text "Search for Game" never shows the
		/// no-match message.
		/// </summary>
		public void onChangeFilter()
		{
			bool anyMatch = false;
			LobbyGameScrollItem[] gameItems = gridItem.GetComponentsInChildren<LobbyGameScrollItem>();
			if (filterText.value.Length > 0)
			{
				for (int i = 0; i < gameItems.Length; i++)
				{
					if (gameItems[i].gameName.text.ToLower().Contains(filterText.text.ToLower()))
					{
						anyMatch = true;
						gameItems[i].gameObject.name = "_" + gameItems[i].gameName.text;
					}
					else
					{
						gameItems[i].gameObject.name = "z" + gameItems[i].gameName.text;
					}
				}
			}
			if (!anyMatch && filterText.value.Length > 0 && filterText.value != "Search for Game")
			{
				noMatchFound.text = "No Match Found";
			}
			else
			{
				noMatchFound.text = string.Empty;
			}
			gridItem.repositionNow = true;
		}

		/// <summary>
		/// Picks the public room whose maxLevel is closest to the level of the player's
		/// highest-level battle monster; the strict comparison keeps the first room found on ties.
		/// With level 20, a room at maxLevel 23 (difference 3) is joined. A best room at 26
		/// (difference 6), or no public room, creates a ranked, passwordless room named after the
		/// player.
		/// </summary>
		public void AutoMatch()
		{
			LobbyGameScrollItem[] gameItems = gridItem.GetComponentsInChildren<LobbyGameScrollItem>();
			int closestDifference = int.MaxValue;
			LobbyGameScrollItem closestItem = null;
			int level = PlayerMain.REF.maxLevelBattleMonster.level;
			for (int i = 0; i < gameItems.Length; i++)
			{
				if (!gameItems[i].isPrivate)
				{
					int difference = Math.Abs(gameItems[i].maxLevel - level);
					if (difference < closestDifference)
					{
						closestDifference = difference;
						closestItem = gameItems[i];
					}
				}
			}
			if (closestDifference < 5 && closestItem != null)
			{
				onRequestJoinRoom(closestItem.sfRoom);
			}
			else
			{
				SmartfoxHandler.REF.CreateBattleRoom(PlayerMain.REF.multiplayerName + " Battle", string.Empty, aIsRanked: true);
				AlertGUI.REF.DoGeneralAlert("No Match Found", "No suitable match could be found, creating new room!");
			}
		}

		/// <summary>
		/// Builds the ranking rows in Update, the Unity main-thread loop. Higher scores count down
		/// from myRank and lower scores count up: with myRank 10, higher results 120 then 150 get
		/// ranks 9 and 8. Each list is processed once and then set to null.
		/// </summary>
		public void Update()
		{
			if (!_hasConnection)
			{
				connectingToServer.gameObject.SetActive(true);
				scrollArea.gameObject.SetActive(false);
			}
			if (higherResults != null)
			{
				int rank = SaveGameUtils.REF.myRank;
				for (int i = 0; i < higherResults.Count; i++)
				{
					ParseObject rankEntry = higherResults[i];
					rank--;
					createRank(rankEntry, rank);
					Debug.Log("Score is " + rankEntry["name"] + " - " + rankEntry["score"] + " Their rank:" + rank);
				}
				higherResults = null;
				StartCoroutine(waitToSetValueOfRightBar());
			}
			if (lowerResults != null)
			{
				int rank = SaveGameUtils.REF.myRank;
				for (int j = 0; j < lowerResults.Count; j++)
				{
					ParseObject rankEntry = lowerResults[j];
					rank++;
					createRank(rankEntry, rank);
					Debug.Log("Score is " + rankEntry["name"] + " - " + rankEntry["score"] + " Their rank:" + rank);
				}
				lowerResults = null;
				rankingGrid.repositionNow = true;
				StartCoroutine(waitToSetValueOfRightBar());
			}
		}

		/// <summary>
		/// Waits half a second so the new rows are laid out, then resets the right scroll bar to 0
		/// and lays out the grid again.
		/// </summary>
		private IEnumerator waitToSetValueOfRightBar()
		{
			yield return new WaitForSeconds(0.5f);
			rightScrollBar.value = 0f;
			rightScrollBar.ForceUpdate();
			rankingGrid.repositionNow = true;
		}

		/// <summary>
		/// Hands the screen to the pregame view by hiding the filter, password panel, new-battle
		/// panel, game grid and ranking. It stops lobby refreshes until onPreGameExited subscribes
		/// again.
		/// </summary>
		public void onBattleJoined()
		{
			Debug.Log("Battle room joined");
			pregameScreen.active = true;
			filterText.gameObject.SetActive(false);
			filterText.gameObject.SetActive(false);
			if (passwordEntry != null)
			{
				passwordEntry.gameObject.SetActive(false);
			}
			SmartfoxHandler.REF.onRoomJoinErrorEvent -= onRoomJoinError;
			passwordErrorText.text = string.Empty;
			pregameScreen.onClosed += onPreGameExited;
			sfHandler.onLobbyGamesRefreshed -= onLobbyGamesRefreshed;
			makeNewBattle.gameObject.SetActive(false);
			gridItem.gameObject.SetActive(false);
			if (rankingGrid != null)
			{
				rankingGrid.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Reopens the pregame screen in its battle-complete state; closing it calls
		/// onPreGameExited.
		/// </summary>
		public void onEndBattleScreen()
		{
			filterText.gameObject.SetActive(false);
			filterText.gameObject.SetActive(false);
			pregameScreen.active = true;
			pregameScreen.doBattleComplete();
			pregameScreen.onClosed += onPreGameExited;
			SmartfoxHandler.REF.onLobbyGamesRefreshed -= onLobbyGamesRefreshed;
		}

		/// <summary>
		/// Searches the handler's current room list by id and returns null when there is no match.
		/// </summary>
		public Sfs2X.Entities.Room findRoomByID(int aID)
		{
			List<Sfs2X.Entities.Room> rooms = sfHandler.roomList;
			for (int i = 0; i < rooms.Count; i++)
			{
				if (rooms[i].Id == aID)
				{
					return rooms[i];
				}
			}
			return null;
		}

		/// <summary>
		/// One second after each lobby refresh, starts the ConversationTrigger on this object if it
		/// has one.
		/// </summary>
		private IEnumerator pauseToPlayConvo()
		{
			yield return new WaitForSeconds(1f);
			if (base.GetComponent<ConversationTrigger>() != null)
			{
				GetComponent<ConversationTrigger>().OnUse();
			}
		}

		private void onJoinedLobby()
		{
			connectingToServer.gameObject.SetActive(false);
			scrollArea.gameObject.SetActive(true);
			_hasConnection = true;
		}

		/// <summary>
		/// Each array entry carries "id", "l" (a level string) and "r" (a user count). Matched
		/// entries are removed from aArray itself, so the second loop sees only rooms that have no
		/// row yet.
		/// </summary>
		public void onLobbyGamesRefreshed(SFSArray aArray)
		{
			if (gridItem == null)
			{
				Debug.Log("Grid Item is null!");
				return;
			}
			if (!_hasConnection)
			{
				connectingToServer.gameObject.SetActive(false);
				scrollArea.gameObject.SetActive(true);
			}
			StartCoroutine(pauseToPlayConvo());
			if (aArray == null)
			{
				return;
			}
			LobbyGameScrollItem[] gameItems = gridItem.GetComponentsInChildren<LobbyGameScrollItem>();
			foreach (LobbyGameScrollItem item in gameItems)
			{
				bool stillListed = false;
				for (int j = 0; j < aArray.Size(); j++)
				{
					SFSObject roomData = (SFSObject)aArray.GetSFSObject(j);
					if (item.sfRoom.Id == roomData.GetInt("id"))
					{
						Sfs2X.Entities.Room room = findRoomByID(roomData.GetInt("id"));
						string levelString = roomData.GetUtfString("l");
						int numberOfUsers = roomData.GetInt("r");
						// A room the handler does not list yet keeps its row as it was until a
						// later refresh.
						if (room != null)
						{
							item.initFromVars(room, room.Name, levelString, numberOfUsers);
						}
						// After this removal, the adding loop below sees only entries with no
						// existing row.
						aArray.RemoveElementAt(j);
						stillListed = true;
						j--;
						break;
					}
				}
				// A row whose room id is missing from this refresh is destroyed.
				if (!stillListed)
				{
					UnityEngine.Object.Destroy(item.gameObject);
				}
			}
			// An entry becomes a row only if the handler already lists its room; any other entry
			// is skipped in this refresh.
			for (int l = 0; l < aArray.Size(); l++)
			{
				SFSObject roomData = (SFSObject)aArray.GetSFSObject(l);
				Sfs2X.Entities.Room room = findRoomByID(roomData.GetInt("id"));
				if (room != null)
				{
					string levelString = roomData.GetUtfString("l");
					int numberOfUsers = roomData.GetInt("r");
					GameObject row = NGUITools.AddChild(gridItem.gameObject, lobbyGameItemPrefab);
					UIWidget widget = row.GetComponent<UIWidget>();
					widget.leftAnchor.Set(scrollArea.transform, 0.02f, 0f);
					widget.rightAnchor.Set(scrollArea.transform, 0.98f, 0f);
					widget.ResetAndUpdateAnchors();
					LobbyGameScrollItem newItem = row.GetComponent<LobbyGameScrollItem>();
					newItem.initFromVars(room, room.Name, levelString, numberOfUsers);
					newItem.onClickRoomJoin += onRequestJoinRoom;
					// The row is named "G" plus the room name without its first character, and
					// onChangeFilter then renames it when a filter is set.
					row.name = "G" + room.Name.Substring(1);
					gridItem.repositionNow = true;
					Debug.Log("RoomName is " + room.Name);
				}
			}
			// Applies the filter again so the new rows get their prefixes and the no-match label
			// is updated.
			onChangeFilter();
		}

		/// <summary>
		/// Issues a join request for a room whose name equals WAITING_TO_JOIN, then clears the
		/// pending name and password.
		/// </summary>
		public void onRoomList(List<Sfs2X.Entities.Room> aRoomList)
		{
			if (aRoomList == null)
			{
				return;
			}
			for (int i = 0; i < aRoomList.Count; i++)
			{
				Debug.Log("Room added: " + aRoomList[i].Name + " Waiting to join is: " + WAITING_TO_JOIN);
				if (!(aRoomList[i].Name == WAITING_TO_JOIN))
				{
					continue;
				}
				Debug.Log("Trying to Join Battle Room");
				sfHandler.joinRoom(aRoomList[i].Id, WAITING_TO_JOIN_PASSWORD);
				WAITING_TO_JOIN = string.Empty;
				WAITING_TO_JOIN_PASSWORD = string.Empty;
			}
		}

		/// <summary>
		/// Subscribed only while the password panel is open. It shows the error text and destroys
		/// rows whose rooms the handler no longer lists.
		/// </summary>
		private void onRoomJoinError()
		{
			passwordErrorText.text = "Incorrect Password";
			LobbyGameScrollItem[] gameItems = gridItem.GetComponentsInChildren<LobbyGameScrollItem>();
			for (int i = 0; i < gameItems.Length; i++)
			{
				Sfs2X.Entities.Room room = findRoomByID(gameItems[i].sfRoom.Id);
				if (room == null)
				{
					UnityEngine.Object.Destroy(gameItems[i].gameObject);
				}
			}
			gridItem.repositionNow = true;
		}

		/// <summary>
		/// Requires at least one creature counted by getCreaturesCountForBattle(true); with none,
		/// the heal alert opens instead. Removing the handler before adding it keeps only one
		/// join-error subscription however often a protected room is picked.
		/// </summary>
		public void onRequestJoinRoom(Sfs2X.Entities.Room aRoom)
		{
			if (PlayerMain.REF.getCreaturesCountForBattle(true) > 0)
			{
				if (!aRoom.IsPasswordProtected)
				{
					sfHandler.joinRoom(aRoom.Id, string.Empty);
				}
				else
				{
					if (passwordEntry != null)
					{
						passwordEntry.gameObject.SetActive(true);
					}
					passwordErrorText.text = string.Empty;
					passwordText.value = string.Empty;
					SmartfoxHandler.REF.onRoomJoinErrorEvent -= onRoomJoinError;
					SmartfoxHandler.REF.onRoomJoinErrorEvent += onRoomJoinError;
					_roomToJoin = aRoom;
				}
			}
			else
			{
				alertWindow.gameObject.SetActive(true);
				alertWindow.onClose += onCloseHealMonsters;
			}
		}

		/// <summary>
		/// Ignores the response; it closes the alert and unsubscribes so repeated requests do not
		/// add handlers.
		/// </summary>
		private void onCloseHealMonsters(int aResponse)
		{
			alertWindow.gameObject.SetActive(false);
			alertWindow.onClose -= onCloseHealMonsters;
		}

		/// <summary>
		/// Uses the same creature check as joining a room before opening the new-battle panel.
		/// </summary>
		public void onNewGame()
		{
			filterText.gameObject.SetActive(false);
			filterText.gameObject.SetActive(false);
			if (PlayerMain.REF.getCreaturesCountForBattle(true) > 0)
			{
				makeNewBattle.gameObject.SetActive(true);
				gridItem.gameObject.SetActive(false);
			}
			else
			{
				alertWindow.gameObject.SetActive(true);
				alertWindow.onClose += onCloseHealMonsters;
			}
		}
	}
}
