using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Util;
using utils;
using Multiplayer;
namespace Multiplayer {
	/// <summary>
	/// Connects and logs in with the stored credentials. If the session comes back as a guest, it
	/// requests an account with those credentials and disconnects.
	/// </summary>
	public class SmartfoxHandlerConnectForCheckOnly : MonoBehaviour {

		//Connection stuffies
		public string ServerIPAddress;
		public int port;
		public bool debug;
		public ConfigData config;
		public string Zone;
		
		// Reference to the SmartFox client instance
		protected static SmartFox _connection = null;
		public static SmartfoxHandlerConnectForCheckOnly REF;
		
		//What client do we do when the user count changes.
		public delegate void OnUserCountChange(SFSRoom aRoom);
		public event OnUserCountChange onUserCountChange;

		public delegate void OnLobbyJoined();
		public event OnLobbyJoined onLobbyJoined;
		
		public delegate void OnConnectionLost();
		public event OnConnectionLost onConnectionLost;

		//This guy is used to tell the controller to move to another room AFTER the room is created.
		private string _joinThisRoomWhenCreated;
		
		//Use this for initialization
		void Start () {
			REF = this;
			DontDestroyOnLoad(this);
		}
		
		// Update is called once per frame
		public void Update () {
			
		}

		public void OnApplicationQuit() {
			if(_connection != null)
			{
				_connection.Disconnect();
				_connection.KillConnection();
				
			}
			_connection = null;
			Debug.Log("SmartfoxHandlerConnectForCheckOnly: OnApplicationQuit");
		}
		
		/// <summary>
		/// Unlike logout, this also removes listeners and drops the client, so Send and FixedUpdate
		/// stop using it.
		/// </summary>
		public virtual void fullDisconnect()
		{
			if(_connection != null) {
				_connection.Disconnect ();
				_connection.KillConnection ();
				_connection.RemoveAllEventListeners ();	
				
			}
			_connection = null;
		}

		public void ConnectForCheck() {
			if(Application.isWebPlayer || Application.isEditor) {
				// The web player and editor need the socket policy before connecting; this waits
				// up to 5000 ms for it.
				if(!Security.PrefetchSocketPolicy(ServerIPAddress, port, 5000)) {
				}
			}
			
			Debug.Log("Connecting For Check!");
			// Create the SmartFox instance
			_connection = new SmartFox(debug);
			
			//Remove all event listeners, this way if we try and reconnect we won't dup anything.
			_connection.RemoveAllEventListeners();
			
			// Add event listeners
			_connection.AddEventListener (SFSEvent.CONNECTION, onSmartfoxConnected);
			_connection.AddEventListener(SFSEvent.SOCKET_ERROR, onSocketError);
			_connection.AddEventListener(SFSEvent.LOGIN, onLoggedIn);
			_connection.AddEventListener(SFSEvent.LOGIN_ERROR, onLoginError);

			config = new ConfigData();
			config.Port = port;
			config.Host = ServerIPAddress;
			config.Zone = Zone;
			_connection.Connect(config);
		}

		private void onSocketError(BaseEvent aEvent) {
			Debug.Log("OnSocketError");
		}
		public void onSFUserCountChange(BaseEvent aEvent)
		{
			SFSRoom room = (SFSRoom)aEvent.Params["room"];
			
			if(onUserCountChange != null)
			{
				onUserCountChange(room);
			}
		}
		private void onRoomJoined(BaseEvent aEvent)
		{
			Debug.Log("Room Joined: " + aEvent);
			Debug.Log(aEvent.Params["room"]);
			SFSRoom aNewRoom = (SFSRoom)aEvent.Params["room"];
			if(aNewRoom.Name == "Lobby")
			{
				if(onLobbyJoined != null)
				{
					onLobbyJoined();
				}
			}
			
		}
		
		private void onRoomJoinError(BaseEvent aEvent)
		{ 
			Debug.Log("Room Join Error: " + aEvent);
			
			Room aRoom = (Room)aEvent.Params["room"];
			Debug.Log("Room: " + aRoom);
		}

		public void joinRoom(string aName) {
			if(_connection != null) {
				JoinRoomRequest request = new JoinRoomRequest(aName);
				Send(request);
			}
		}
		
		public void logout() {
			if(_connection != null) {
				Debug.Log("Logout!");
				_connection.Disconnect();
			}
		}

		public void OnDestroy() {
			Debug.Log("OnDestroy, cancelling the destroyer");
		}

		/// <summary>
		/// Returns the first joined room named "Lobby", or null. Call it only while a client
		/// exists, because _connection is read directly.
		/// </summary>
		public SFSRoom lobbyRoom { 
			get
			{
				List<Room> roomList = _connection.JoinedRooms;
				for(byte i = 0; i < roomList.Count; i++)
				{
					if(roomList[i].Name == "Lobby")
					{
						return (SFSRoom)roomList[i];	
					}
				}
				
				return null;
			}
		}
		
		
		public void Send(IRequest aRequest) {
			// Requests are dropped without notice when there is no live connection.
			if(_connection != null && _connection.IsConnected) {
				_connection.Send (aRequest);
			}
		}

		//We are logged in!
		private void onLoggedIn(BaseEvent aEvent) {
			Debug.Log ("onLoggedIn: " + _connection.MySelf.Name);


			// A guest session follows onLoginError's retry without credentials, so here the
			// account is requested under the stored name with the hashed password.
			if(_connection.MySelf.IsGuest ()) {
				Debug.Log ("Connecting for check and I am Guest!");
				SFSObject param = new SFSObject();
				param.PutUtfString("username", PlayerMain.REF.multiplayerName);
				param.PutUtfString("password", Base64Compressor.GetMd5Hash(PlayerMain.REF.multiplayerPass));
				param.PutUtfString("email", string.Empty);
				
				ExtensionRequest request = new ExtensionRequest("acc_new", param);
				Send(request);

				fullDisconnect();
			} else {
				Debug.Log ("Connecting for check and I am not guest");
			}
		}
		
		private void onSmartfoxConnectionLost(BaseEvent aEvent) {
			Debug.Log("Connection Lost!");
			
			if(onConnectionLost != null) {
				onConnectionLost();	
			}
		}
		
		private void onLoginError(BaseEvent aEvent) {
			// A failed login is retried without credentials, which leads to the guest branch in
			// onLoggedIn.
			LoginRequest request = new LoginRequest(string.Empty, string.Empty, Zone);
			_connection.Send(request);
		}
		
		
		/// <summary>
		/// SMART FOX CONNECTION CODE
		/// </summary>
		/// <param name="aEvent"></param>
		private void onSmartfoxConnected(BaseEvent aEvent) {
				Debug.Log ("Connect for check, connected");
				bool success = (bool)aEvent.Params["success"];
				// Only a successful connect proceeds to login; a failed one sends nothing.
				if (success) {
					Debug.Log("Connect for check, login: " + PlayerMain.REF.multiplayerName);
					LoginRequest request = new LoginRequest(PlayerMain.REF.multiplayerName, Base64Compressor.GetMd5Hash(PlayerMain.REF.multiplayerPass), Zone);
					_connection.Send(request);
				}
		}

		
		/// <summary>
		/// Our main update function!  We call ProcessEvents which tells SFS client to do any communication that they need.
		/// such as if we're sending anything.
		/// It's pretty important for the lib to work.
		/// </summary>
		private void FixedUpdate() {
			// Listeners run only when ProcessEvents is called, so events arrive at the
			// fixed-update rate and on the main thread.
			if (_connection != null) {
					_connection.ProcessEvents();
			}
		}
	}
}
