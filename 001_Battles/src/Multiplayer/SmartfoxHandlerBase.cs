using UnityEngine;
using System.Collections;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using System.Collections.Generic;
using Sfs2X.Core;
using utils;
using Battles;

namespace Multiplayer
{
    /// <summary>
    /// Wraps one SmartFox connection and turns its server events into C# events. The connection is
    /// static, so every instance of this handler and its subclasses shares it.
    /// </summary>
    public class SmartfoxHandlerBase : MonoBehaviour 
    {

        public string ServerIPAddress;	// leave at 127.0.0.1 for development or put IP address of your host for the game build
		public int port;                // port setting, keep at 9933 for testing
        public bool debug;
        public HintController statusLabel;
        public ConfigData config;
        public string Zone;      
        protected NewMultiplayerAccount _newAccountHandler;
        protected MultiplayerLogin _loginHandler;
        /// <summary>
        /// Shared by all instances, so fullDisconnect or Connect on any one of them replaces it for
        /// all.
        /// </summary>
        protected static SmartFox _connection;

        public bool isRankedMatch;
        public GameObject connectingWindow;

		private string _joinThisRoomWhenCreated;
		
		private void Start()
		{	
			// Needs an object tagged MultiplayerNewAccount in the scene at start, because the
			// getter returns null when none is found.
			newAccountHandler.enabled = false;
		}
        
        /// <summary>
        /// Is 0 whenever there is no live connection, so a move queue sent while disconnected
        /// carries id 0.
        /// </summary>
        public int userID
        {
            get
            {
                if (_connection != null && _connection.IsConnected)
                    return _connection.MySelf.Id;

                return 0;
            }
        }
        
        public delegate void OnRoomJoinError();
        public event OnRoomJoinError onRoomJoinErrorEvent;

        public void OutputHandlersStatus()
        {
        }
        
        // Update is called once per frame
        public void Update () {

        }
        public delegate void OnUserCountChange(SFSRoom aRoom);
        public event OnUserCountChange onUserCountChange;

		public void joinRoom(int aID, string aPassword)
		{
			// The third argument is the room to leave, so joining by id also leaves the Lobby.
			// lobbyRoom must be non-null here, which means this user must already be in the Lobby.
			JoinRoomRequest request = new JoinRoomRequest(aID, aPassword,lobbyRoom.Id);
			_connection.Send(request);	
		}
		
		//XXX Sfs2X name has a limit to how many characters it can accept. Trim the name to 18 characters maximum
		public ERoomCreateFailureReason  CreateBattleRoom(string aName, string aPassword,  bool aIsRanked)
		{
			if (_connection != null && _connection.IsConnected)
			{
				// With the "B" prefix added below, a room name is at most 19 characters. A
				// 25-character name keeps its first 18 and becomes "B" plus those 18.
				if (aName.Length > 18)
				{
                    aName = aName.Substring(0, 18);
				}
				
				// The "B" prefix is how battleRoom and onRoomJoined tell battle rooms apart. Any
				// joined room whose name starts with "B" counts as a battle room.
				RoomSettings settings = new RoomSettings("B" + aName);

				settings.Password = aPassword;
				// Two users per battle. The single-user checks in onRoomJoined and
				// onSFUserCountChange rely on this cap.
				settings.MaxUsers = 2;
				
				settings.Extension = new RoomExtension("TMExtensions", "com.torrator.tm.TMBattleExtension");
		
				//XXX When we create the room we need to pass th elobby as the parent room, so that when user joins
				//XXX They leave the lobby
				CreateRoomRequest request = new CreateRoomRequest(settings, true, lobbyRoom);
				
				_joinThisRoomWhenCreated = aName;
				_connection.Send(request);
				
                // Read by sendRoomInitData once the room is joined, where an unranked match sends
                // rank 0.
                isRankedMatch = aIsRanked;
				
			}
			else
			{
				return ERoomCreateFailureReason.NotConnected;
			}
            // None only means the request went out. A server-side failure arrives later through
            // the room events.
            return ERoomCreateFailureReason.None;
		}


		public MultiplayerLogin loginHandler
		{
			get
			{
				// A failed lookup is not cached, so the next read searches the scene again.
				if (_loginHandler == null)
				{
					GameObject loginObject = GameObject.FindGameObjectWithTag("LoginHandler");
                    if (loginObject != null)
                    {
                        _loginHandler = loginObject.GetComponent<MultiplayerLogin>();
                    }
                    else
                        return null;
                    
				}
				
				return _loginHandler;
			}
		}
		public NewMultiplayerAccount newAccountHandler
		{
			get
			{
				if (_newAccountHandler == null)
				{
					GameObject panelObject = GameObject.FindGameObjectWithTag("MultiplayerNewAccount");
					
					if (panelObject != null)
					{
						_newAccountHandler = panelObject.GetComponent<NewMultiplayerAccount>();
					}
					else
						return null;
				}
				return _newAccountHandler;
			}
		}
		
		public void OnApplicationQuit()
		{
			if (_connection != null)
			{
				_connection.Disconnect();
                _connection.KillConnection();
			}

            _connection = null;
		}
		/// <summary>
		/// Listeners are removed so that late events from the old connection reach no handler.
		/// Subclasses override this to unsubscribe their own handlers before calling it.
		/// </summary>
		public virtual void fullDisconnect()
		{
            if (_connection != null)
            {
                _connection.Disconnect();
                if (_connection.IsConnected)
                    _connection.KillConnection();

                _connection.RemoveAllEventListeners();
            }

            _connection = null;
        }
        
        /// <summary>
        /// Builds a new connection on every call. The newacc_res path calls fullDisconnect first so
        /// the previous connection is closed before it is replaced.
        /// </summary>
        public void Connect () {
			
			//XXX Required if we are connecting via a web browser
			//XXX connects to port 843 for authentication. Make sure that Policy Server is running for this to work
            if (Application.isWebPlayer || Application.isEditor)
            {
                if (!Security.PrefetchSocketPolicy(ServerIPAddress, port, 5000))				//XXX This is native Unity code for handling this
                {
                }
            }
			
			//XXX Create a new SmartFox2X and a Config Data
			_connection = new SmartFox(debug);
			_connection.RemoveAllEventListeners();

			//XXX Register Connection Events
			_connection.AddEventListener(SFSEvent.CONNECTION, onSmartfoxConnected);
			_connection.AddEventListener(SFSEvent.CONNECTION_LOST, onSmartfoxConnectionLost);
				
			//XXX Smartfox Login events
			_connection.AddEventListener(SFSEvent.LOGIN, onLoggedIn);
			_connection.AddEventListener(SFSEvent.LOGIN_ERROR, onLoggedInError);
			
			//XXX Connect the extension events
			_connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);
			
			//XXX Smartfox Room events
			_connection.AddEventListener(SFSEvent.ROOM_JOIN, onRoomJoined);
			_connection.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, onRoomJoinError);
			_connection.AddEventListener(SFSEvent.USER_COUNT_CHANGE, onSFUserCountChange);
			_connection.AddEventListener(SFSEvent.ROOM_ADD, onSFSRoomAdded);
			_connection.AddEventListener(SFSEvent.ROOM_REMOVE, onSFSRoomDestroyed);
			_connection.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, onRoomVariablesUpdate );

            // for chat
            _connection.AddEventListener(SFSEvent.PUBLIC_MESSAGE, onPublicMessageReceived);

            // All listeners are registered before Connect, so the CONNECTION result cannot arrive
            // unheard. It leads to onSmartfoxConnected and then to the login.
            config = new ConfigData();
			config.Port = port;
			config.Host = ServerIPAddress;
			config.Zone = Zone;
			_connection.Connect(config);
		}

        public delegate void OnPublicMessageReceived(Sfs2X.Entities.User aUser, string aMessage);
        public event OnPublicMessageReceived onPublicMessage;

        // HANDLES CHATS WHILE IN LOBBY
        public void onPublicMessageReceived(BaseEvent aEvent)
        {
            if (onPublicMessage != null)
            {
                onPublicMessage((User)aEvent.Params["sender"], (string)aEvent.Params["message"]);
            }
        } 
		
		public delegate void OnConnectionLost();
		public event OnConnectionLost onConnectionLost;
		
		public delegate void OnRoomVariablesUpdate(List<RoomVariable> aRoomVariables);
		public event OnRoomVariablesUpdate onRoomVariableUpdate;


		public void onRoomVariablesUpdate(BaseEvent aEvent)
		{
            if (onRoomVariableUpdate != null)
            {
                // Always reports the full variable list of the battle room, whichever room raised
                // the event. battleRoom must be non-null when listeners are attached.
                onRoomVariableUpdate(battleRoom.GetVariables());
            }
		}
				
		public delegate void OnRoomCountChanged(List<Room> aRoomList);
        public event OnRoomCountChanged onRoomCountChanged;

		public void onSFSRoomAdded(BaseEvent aEvent)
		{
            if (onRoomCountChanged != null)
            {
                Debug.Log("Room Added!");
                // Passes the whole room list, not just the added room. Nothing is logged when no
                // one listens.
                onRoomCountChanged(_connection.RoomList);
            }
		}
		
		public void onSFSRoomDestroyed(BaseEvent aEvent)
		{
            if (onRoomCountChanged != null)
            {
                Debug.Log("Room Removed");
                onRoomCountChanged(_connection.RoomList);
            }
		}
		
		public List<Room> roomList
		{
			get
			{
				// Null until Connect has run and after a disconnect.
				return _connection != null ? _connection.RoomList : null;
			}
		}
		
		public void onSFUserCountChange(BaseEvent aEvent)
		{
			SFSRoom aRoom = (SFSRoom)aEvent.Params["room"];
			
			if (onUserCountChange != null)
				onUserCountChange(aRoom);
			
			// Only the player's own battle room, left alone in it, sends its set-up again.
			if (battleRoom != null && aRoom.Id == battleRoom.Id)
			{
				if ((aRoom.UserCount == 1))
				{
                    if (Battles.BattleControllerMain.REF == null)
                        sendRoomInitData();
				}
			}
		}


        public delegate void OnLobbyJoined();
        public event OnLobbyJoined onLobbyJoined;

        public delegate void OnBattleRoomJoined();
        public event OnBattleRoomJoined onBattleJoined;
        
		//XXX Handles RoomJoined Server Event
		private void onRoomJoined(BaseEvent aEvent)
		{	
			Debug.Log("Room Joined: " + aEvent);
			Debug.Log(aEvent.Params["room"]);
			SFSRoom room = (SFSRoom)aEvent.Params["room"];
			
			// The lobby must be named exactly "Lobby". Any other room is treated as a battle only
			// if its name starts with "B".
			if (room.Name == "Lobby")
            {
                if (connectingWindow != null)
                    connectingWindow.gameObject.SetActive(false);

                if (onLobbyJoined != null)
                {
                    onLobbyJoined();
                }
            }
			else if (room.Name.StartsWith("B"))
			{
                if (onBattleJoined != null)
                {
                    onBattleJoined();
                }
			
				// Only the first user in the room, its creator, sends the set-up. The second user
				// joins at a count of 2 and sends nothing here.
				if(room.UserCount == 1)
				{
					sendRoomInitData();
				}
			}

            if (onLobbyGamesRefreshed != null)
            {
                // this sends null for the argument
                // to signal that we really only want to create a new refresh request
                onLobbyGamesRefreshed(null);
            }
		}

		/// <summary>
		/// Sends command "i" to the battle room with "l" (levels text), "r" (rank) and "max" (top
		/// level). For levels 5, 7 and 9, "l" is "L5, L7, L9". An empty team gives "".
		/// PlayerMain.REF.maxLevelBattleMonster and battleRoom must be non-null.
		/// </summary>
		private void sendRoomInitData()
		{
            BetterList<MonsterDataMain> monsters = PlayerMain.REF.battleMonsters;

            string monsterLevels = string.Empty;

            for (int i = 0; i < monsters.size; i++)
            {
                if (monsters[i] != null)
                {
                    monsterLevels += "L" + monsters[i].level;

                    if (i < monsters.size - 1)
                    {
                        if (monsters[i + 1] != null)
                        {
                            monsterLevels += ", ";
                        }
                    }
                }
            }

            MonsterDataMain maxmonster = PlayerMain.REF.maxLevelBattleMonster;

            SFSObject initData = new SFSObject();

            int rank = SaveGameUtils.REF.myRank;

            initData.PutUtfString("l", monsterLevels);

            if (!isRankedMatch)
                rank = 0;

            initData.PutInt("r", rank);

            initData.PutInt("max", (int)maxmonster.level);

            ExtensionRequest request = new ExtensionRequest("i", initData, battleRoom);

            _connection.Send(request);
		}
		
		//XXX Handles RoomJoinError
		private void onRoomJoinError(BaseEvent aEvent)
		{
			Debug.Log("Room Join Error: " + aEvent);
			
			Room aRoom = (Room)aEvent.Params["room"];
			
			Debug.Log("Room: "+aRoom);

            if (onRoomJoinErrorEvent != null)
                onRoomJoinErrorEvent();
		}
		
		public delegate void OnExtensionResponseReceived(SFSObject aReturnObject);
        public event OnExtensionResponseReceived onBattleDataReceived;
        public event OnExtensionResponseReceived onMoveQueueDataReceived;
        public event OnExtensionResponseReceived onRandomsReceived;
        public event OnExtensionResponseReceived onAccountCreatedResponse;

        public delegate void OnLobbyGamesRefreshed(SFSArray aLobbyArray);
        public event OnLobbyGamesRefreshed onLobbyGamesRefreshed;
		
		//XXX Handles Server to Client Extension Data sends
		// XXX commando 'cmd' will be the variable sent by the server
		// XXX contained inside the param we send the return Object associated with that cmd
		private void onExtensionResponse(BaseEvent aEvent)
		{		
			// The server sends the command name in "cmd" and its data in "params". Commands not
			// listed below are ignored.
			SFSObject returnObject = (SFSObject)aEvent.Params["params"];
			
			string returnCommand = (string)aEvent.Params["cmd"];
			
			Debug.Log("Extension Response" + aEvent.Params + " Command is: " + returnCommand);

            switch (returnCommand)
            {
                // After the account reply, the lobby is hidden and the connection is rebuilt, so
                // the login at connect time runs again. fullDisconnect must come before Connect,
                // because Connect overwrites the shared connection.
                case "newacc_res":
                    if (onAccountCreatedResponse != null)
                    {
                        onAccountCreatedResponse(returnObject);
                    }
                    GameObject lobbyObject = GameObject.FindGameObjectWithTag("MultiplayerLobby");

                    if (lobbyObject != null)
                    {
                        MultiplayerLobby lobby = lobbyObject.GetComponentInChildren<MultiplayerLobby>();
                        Debug.Log("Setting Lobby as active!");
                        lobby.active = false;
                    }

                    fullDisconnect();
                    Connect();
                    break;
                case "bat_randoms":
                    BattleBase.MultiplayerDebugText("Randoms Received");
                    // Loads the battle's random numbers from the "r" array, the same key that
                    // addRandomsToObj writes.
                    BattleRandomizer.loadFromSFSArray((SFSArray)returnObject.GetSFSArray("r"));
                    break;
                case "battle_data":
                    BattleBase.MultiplayerDebugText("Battle Data Received");
                    if (onBattleDataReceived != null)
                    {
                        onBattleDataReceived(returnObject);
                    }
                break;
                // This "r" is the command name for a lobby game list, which also arrives under the
                // key "r".
                case "r":
                    SFSArray lobbyArray = (SFSArray)returnObject.GetSFSArray("r");

                    if (onLobbyGamesRefreshed != null)
                    {
                        onLobbyGamesRefreshed(lobbyArray);
                    }

                    break;
                case "mq":
                    BattleBase.MultiplayerDebugText("Move Queue Data Received");

                    if (onMoveQueueDataReceived != null)
                    {
                        onMoveQueueDataReceived(returnObject);
                    }

                break;
			}
		}
		
		/// <summary>
		/// Unlike the id version, this leaves no room. It goes through Send, so when disconnected
		/// it only logs.
		/// </summary>
		public void joinRoom(string aName)
		{
			if (_connection != null)
			{
				JoinRoomRequest request = new JoinRoomRequest(aName);
				
				Send(request);
			}
		}
		
		//XXX Called by the Logout Button in the Lobby
		public void logout()
		{
			if (_connection != null)
			{
				Debug.Log("Logout!");
				// Keeps the connection object and its listeners, so CONNECTION_LOST still reaches
				// onConnectionLost.
				_connection.Disconnect();
			}
		}
		
		public void OnDestroy()
		{
			Debug.Log("OnDestroy, cancelling the destroyer");
		}
		
		public SFSRoom lobbyRoom
		{
			get
			{
				// Has no null check, so reading this before Connect throws.
				List<Room> aRooms = _connection.JoinedRooms;
				for(byte i = 0; i < aRooms.Count; i ++)
				{
					if(aRooms[i].Name == "Lobby")
						return (SFSRoom)(aRooms[i]);	
				}
				return null;
			}
		}
		public SFSRoom battleRoom
		{
			get
			{
                if (_connection != null)
                {
                    List<Room> aRooms = _connection.JoinedRooms;
                    for (byte i = 0; i < aRooms.Count; i++)
                    {
                        // Returns the first joined room whose name starts with "B".
                        if (aRooms[i].Name.StartsWith("B"))
                            return (SFSRoom)(aRooms[i]);
                    }
                }
				return null;
			}
		}
		
        //XXX handy method to send stuff to the server
        public void Send(IRequest aRequest)
        {
            // A request made while disconnected is dropped with a log line, whatever kind of
            // request it is.
            if (_connection != null && _connection.IsConnected)
                _connection.Send(aRequest);
            else
                Debug.Log("Trying to send login when not connected");
        }
		
		/*********************
		 * CONNECTION EVENTS *
		 *********************/
		private void onLoggedInError(BaseEvent aEvent)
		{	
            // Retries with an empty user name, and the configured Zone is used. If this login also
            // fails, LOGIN_ERROR fires again and another retry goes out.
            LoginRequest request = new LoginRequest(""); //XXX Can also pass zone here

			Send(request);
		}
				
		//XXX Handles Smartfox isLoggedIn Event Properly
		private void onLoggedIn(BaseEvent aEvent)
		{		
			Debug.Log("onLoggedIn: "+ _connection.MySelf.Name);
			
			//XXX If the username is a guest username, attempt to register the user using the saved username and passord
			
			if (_connection.MySelf.IsGuest())
			{	
				// A guest with a saved name registers through "acc_new", and the "newacc_res"
				// reply reconnects. A guest without one gets the new-account panel.
				if (PlayerMain.REF.multiplayerName.Length > 0)
				{//XXX Attempt to register this user
					Debug.Log("Was guest, trying to register account: " + PlayerMain.REF.multiplayerName);
					
					SFSObject account = new SFSObject();
					account.PutUtfString("username", PlayerMain.REF.multiplayerName);
                    // The password goes through the same GetMd5Hash as the connect-time login, so
                    // both send the same form.
                    account.PutUtfString("password", Base64Compressor.GetMd5Hash(PlayerMain.REF.multiplayerPass));
					
					ExtensionRequest request = new ExtensionRequest("acc_new", account);
					Send(request);
				}
				else
                    newAccountHandler.active = true;
			}

			else
			{				
                joinLobby();
			}
        }

        public void joinLobby()
        {
            // Leaves the battle room when there is one, so that returning to the lobby does not
            // keep the battle open.
            if (battleRoom != null)
            {
                JoinRoomRequest lobby_request = new JoinRoomRequest("Lobby", "", battleRoom.Id);
                _connection.Send(lobby_request);
            }
            else
            {
                JoinRoomRequest lobby_request = new JoinRoomRequest("Lobby");
                _connection.Send(lobby_request);
            }
        }
		
		//XXX Handles the SFSEvent.Connection_LOST; not sure what we are doing with this
		private void onSmartfoxConnectionLost(BaseEvent aEvent)
		{
			Debug.Log("Connection Lost!");
			OutputHandlersStatus();
			
			if (onConnectionLost != null)
			{
				onConnectionLost();
			}
		}
		
		//XXX Handles the successfull connection of the Configurated Smartfox Connection
		private void onSmartfoxConnected(BaseEvent aEvent)
		{
			bool connectionSuccess = (bool)aEvent.Params["success"];
			
			if (connectionSuccess)
			{
				LoginRequest request = new LoginRequest(PlayerMain.REF.multiplayerName, Base64Compressor.GetMd5Hash(PlayerMain.REF.multiplayerPass), Zone);
			
				_connection.Send(request);
			}
            else
            {
                if (statusLabel != null)
                {
                    statusLabel.text = "Connection Failed";
                }
            }
					
		}
		
		/**
		 * XXX DO NOT FORGET TO PROCESS EVENTS FROM THE SMARTFOX QUEUE
		 * 
		 * THIS IS AN EXPOSED FUNCTION IN THE API FOR ENGINE-COMPLIANT APPLICATIONS
		 * 
		 * FOR NON-ENGINE BASED APPLICATION YOU'LL NEED TO CREATE A BOOLEAN PROPERTY 
		 * THAT WILL SWITCH TO TRUE WHEN YOU WANT TO CALL IT LOOPING AGAIN
		 */	
		private void FixedUpdate () 
		{		
			if(_connection != null)
			{	
				_connection.ProcessEvents();
			}
		}
	}
}
