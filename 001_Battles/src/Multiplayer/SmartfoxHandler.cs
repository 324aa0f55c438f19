/*
 * Makes a single SmartfoxHandler the shared REF and a persistent multiplayer controller, built on
 * SmartfoxHandlerWithBattles.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using utils;
namespace Multiplayer {
	public class SmartfoxHandler : SmartfoxHandlerWithBattles {
		new public bool isConnected { 
			get {
				// With no connection object, the handler reports not connected.
				if(_connection != null)
				{
					return _connection.IsConnected;
				} 
				return false;
			}
		}

		public static SmartfoxHandler REF;

		public override void fullDisconnect()
		{
			base.fullDisconnect();
		}

		public void Awake() {
			if(REF == null)
			{
				REF = this;
			} else {
				Debug.LogWarning ("Trying to create a second SmartFoxHandler");
				// A second instance returns before base.Awake, so it never initialises.
				return;
			}
			base.Awake ();	
		}

		public void onCancelConnection() {
			fullDisconnect ();
			WorldExplorer explorer = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<WorldExplorer> ();
			explorer.onArenaClose ();
			connectingWindow.gameObject.SetActive (false);
		}
		
		//Use this for initialization
		public void Start () {
			
			GameObject[] controllers = GameObject.FindGameObjectsWithTag("MultiplayerController");
			// When more than one MultiplayerController-tagged object exists, this component and
			// its GameObject are destroyed, and survival across scene loads is skipped.
			if(controllers.Length > 1)
			{
				Destroy(this);
				Destroy(this.gameObject);
				return;
			}
			
			DontDestroyOnLoad(this.gameObject);
		}
			
	}
}
