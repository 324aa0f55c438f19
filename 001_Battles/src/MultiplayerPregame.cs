/*
 * Runs the pre-battle room screen. Setting active binds it to the SmartfoxHandler's battle room,
 * resets this player's acceptance, and subscribes to room variable and chat events. ToggleAccept
 * flips and sends this player's acceptance. onRoomVariableUpdate sorts acceptance variables into
 * this player's and the opponent's labels and loads the battle scene once both are ready.
 * onExitLobby rejoins the Lobby and raises onClosed with isPostGame.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Multiplayer;

public class MultiplayerPregame : MonoBehaviour {

	public delegate void OnClosePreGame(bool aWasPostGame);

	public event OnClosePreGame onClosed;
	public UITextList textList;

	public UILabel inputText;
	
	public UILabel player1Ready;
	public UILabel player2Ready;
	public UILabel roomName;

	/// <summary>
	/// Local copy of this player's acceptance, flipped by ToggleAccept and reset to false whenever
	/// active is set with a battle room present.
	/// </summary>
	private bool _iveAccepted = false;

	private SFSRoom _battleRoom;

	public SmartfoxHandler sfController;

	public GameObject myPanel;

	public BoxCollider2D p1Collider;
	public BoxCollider2D p2Collider;

	public bool isPostGame = false;

	
	// Use this for initialization
	void Start () 
	{
		GameObject fox = GameObject.FindGameObjectWithTag("MultiplayerController");
		sfController = fox.GetComponent<SmartfoxHandler>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void OnDestroy() {

		// Removing handlers that were never added is harmless for C# events, so this is valid even
		// if the screen was never activated.
		sfController.onPublicMessage -= onPublicMessageReceived;
		sfController.onRoomVariableUpdate -= onRoomVariableUpdate;
	}

	private void onPublicMessageReceived(User aUser, string aMessage)
	{
		textList.Add(aUser.Name + ": " + aMessage);
	}

	public void ToggleAccept()
	{
		_iveAccepted = !_iveAccepted;
		sfController.setMyGameAccept(_iveAccepted);
	}


	public bool active {
		set
		{

			if(sfController == null)
			{
				GameObject fox = GameObject.FindGameObjectWithTag("MultiplayerController");
				sfController = fox.GetComponent<SmartfoxHandler>();
			}
			myPanel.gameObject.SetActive (value);
	
			_battleRoom = sfController.battleRoom;
			if(_battleRoom != null) {
				// Drops the first character of the room name; for example "xDuel" is shown as
				// "Duel".
				roomName.text = _battleRoom.Name.Substring(1);
				_iveAccepted = false;
				sfController.setMyGameAccept(false);	
			}
			
			// Off first, so a screen made active twice hears each message once.
			sfController.onRoomVariableUpdate -= onRoomVariableUpdate;
			sfController.onPublicMessage -= onPublicMessageReceived;
			if(value)
			{
				sfController.onRoomVariableUpdate += onRoomVariableUpdate;
				sfController.onPublicMessage += onPublicMessageReceived;
			}
		}
	}

	public void onExitLobby()
	{
		//User is battling and backing out of the game!

		if(Application.loadedLevelName == "BattleSceneMultiplayer") {
			// Unity's Destroy takes effect at the end of the frame, so the rest of this method
			// still runs.
			Destroy(this.gameObject);
			SmartfoxHandler.REF.fullDisconnect();

		}
		
		sfController.joinRoom("Lobby");


		if(onClosed != null)
		{
		
			onClosed(isPostGame);
		}
	}

	public void doBattleComplete()
	{
		textList.Add("Battle Complete!");
		p1Collider.enabled = false;
		p2Collider.enabled = false;
	}

	private void onRoomVariableUpdate(List<RoomVariable> aRoomVariableList) {
		
			// aRoomVariableList is used for the case of multiple variables updated all-in-once

		bool p1ready = false;
		// Ready flags start false on every call, so the battle loads only when both players' true
		// variables arrive in the same list.
		bool p2ready = false;
		bool hasOpponent = false;
		if (aRoomVariableList != null) {
			for (int i = 0; i < aRoomVariableList.Count; i++) {
				SFSRoomVariable roomVariable = (SFSRoomVariable)aRoomVariableList[i];
	
				if(roomVariable != null) {
					// Variables whose owner is not found in the battle room give null and are
					// skipped.
					User varOwner = sfController.isAcceptVarOwnerInBattleRoom(roomVariable);
					
					// This player's variable fills the player 1 label, and any other owned
					// variable is treated as the opponent's.
					if(varOwner != null && sfController.isMyAcceptanceVariable(roomVariable))
					{
						bool acceptedInForGameRoom = roomVariable.GetBoolValue();
						if(acceptedInForGameRoom)
						{
							player1Ready.text = varOwner.Name + " Ready";
							p1ready = true;
						} else {
							player1Ready.text = varOwner.Name + " Click to Start";
							p1ready = false;
						}
					} else if(varOwner != null) {
						hasOpponent = true;
						bool acceptedInForGameRoom = roomVariable.GetBoolValue();
						
						if(acceptedInForGameRoom)
						{
							player2Ready.text = varOwner.Name+ " Ready";
							p2ready = true;
						} else {
							player2Ready.text = varOwner.Name + " Waiting";
							p2ready = false;
						}
					}
				}
			}
		
			// If the batch holds no opponent variable, the label shows waiting and no scene is
			// loaded.
			if(!hasOpponent) {
				player2Ready.text = "Waiting for Player";
				return;
			}

			if(p1ready && p2ready) {
				SmartfoxHandler.REF.OutputHandlersStatus();
				
				Application.LoadLevel("BattleSceneMultiplayer");
			}
		}
		
	}
}
