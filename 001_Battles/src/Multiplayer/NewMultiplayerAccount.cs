/*
 * Runs an account sign-up panel. onButtonSubmit checks that both password fields match, then
 * registerUser starts a Parse sign-up whose continuation only records the outcome in _signUpError
 * or _continueSignup. Update reads those fields each frame: it shows any error, and on success it
 * disables the inputs, saves cloud data, raises onAccountCreate and may start a dialogue
 * conversation. Closing the panel or destroying it reports this component to the SmartfoxHandler
 * on the MultiplayerController-tagged object.
 */
using UnityEngine;
using Multiplayer;
using Parse;

namespace Multiplayer {
	public class NewMultiplayerAccount : MonoBehaviour 
	{
		public delegate void OnContinueAsGuest();
		/// <summary>
		/// Raised by onPlayAsGuestClick, and only when a handler is attached.
		/// </summary>
		public event OnContinueAsGuest onPlayAsGuest;
		public delegate void OnAccountCreate(string aUsername, string aPassword, string aEmail);
		/// <summary>
		/// Raised from Update after a successful sign-up, using the field texts as they are in that
		/// frame.
		/// </summary>
		public event OnAccountCreate onAccountCreate;

		/// <summary>
		/// Backing field for the enabled property, whose setter also activates or deactivates this
		/// whole GameObject.
		/// </summary>
		private bool _isEnabled = false;

		public UILabel username;
		public UIInput password1;
		public UIInput password2;
		public UILabel email;
		public UIButton button;

		public UILabel errorMessage;

		public GameObject panel;

		/// <summary>
		/// Set to true by the sign-up continuation. Update resets it before acting, so the success
		/// steps run once per sign-up.
		/// </summary>
		private bool _continueSignup = false;
		// A sign-up failure to show; the task's callback leaves it for Update, on the main thread.
		private string _signUpError;
		
		// Use this for initialization
		public void Awake() {
		}

		public void Start () 
		{
			errorMessage.text = string.Empty;
		}

		public void OnDestroy() {
			// If no MultiplayerController-tagged object exists, nothing is reported.
			GameObject fox = GameObject.FindGameObjectWithTag("MultiplayerController");

			if(fox != null) {
				SmartfoxHandler handler = fox.GetComponent<SmartfoxHandler>();
				handler.onNewAccountHandlerLost(this);
			}
		}
		

		public void registerUser(string aUsername, string aPassword, string aEMail)
		{
			
			ParseUser user = new ParseUser()
			{
				Username = aUsername,
				Password = aPassword,
				Email = aEMail
			};

			// The try only covers exceptions thrown while starting the task. Failures inside the
			// sign-up arrive through t instead.
			try {
				user.SignUpAsync().ContinueWith(t => {
					if (t.IsFaulted || t.IsCanceled) {
						Debug.Log("Sign up failed");
						// If the task has no exception, or its inner exception is not a
						// ParseException, failure stays null and the generic branch is used.
						ParseException failure = t.Exception == null ? null : t.Exception.InnerException as ParseException;
						if(failure != null && (failure.Code == ParseException.ErrorCode.UsernameTaken || failure.Code == ParseException.ErrorCode.EmailTaken))
						{

							_signUpError = "Username or EMail is already in use";
						}
						else if(t.IsFaulted)
						{
							// A task that is cancelled but not faulted sets no message, so the
							// label keeps showing "Registering".
							_signUpError = "Error: " + t.Exception.InnerException.Message;
						}
					} else {
						// Sign-up was successful.
						Debug.Log("Sign Up Success");

						_continueSignup = true;

					}
				});
			} catch(System.Exception ex)
			{
				Debug.Log("Exception" + ex);
			}
		}
		
		// Update is called once per frame
		public void Update () 
		{
			if(_signUpError != null)
			{
				error = _signUpError;
				_signUpError = null;
			}
			if(_continueSignup)
			{
				_continueSignup = false;
				
				username.enabled = false;
				password1.enabled = false;
				password2.enabled = false;
				email.enabled = false;

				//This creates the account on the parse server, we need to update the cloud to save this name.
				utils.SaveGameUtils.REF.SetCloudData(username.text, password1.value, email.text);

				// Passes the current field values, not the arguments that were given to
				// registerUser.
				onAccountCreate(username.text, password1.value, email.text);

				//INFORM DIALOGUE SYSTEM THAT WE ARE GOOD!
				if(GameObject.FindGameObjectWithTag("DialogueManager") != null) {
					// The conversation trigger is taken from the UIRoot-tagged object; the
					// DialogueManager tag is only checked for existence.
					PixelCrushers.DialogueSystem.ConversationTrigger convoTrigger = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<PixelCrushers.DialogueSystem.ConversationTrigger>();
					if(convoTrigger != null)
					{
						convoTrigger.conversation = "MultiplayerSignupComplete";
						convoTrigger.OnUse ();
					}
				}
			}
			
		}

		public void onClose()
		{
			// Calls OnDestroy directly to report this panel before fully disconnecting and hiding
			// the panel.
			OnDestroy();
			SmartfoxHandler.REF.fullDisconnect();
			active = false;
		}

		public void onLobbyJoined()
		{
			Debug.Log ("onLobbyJoined");
		}


		/// <summary>
		/// Write-only; shows or hides only the panel child, while enabled toggles this component's
		/// own GameObject.
		/// </summary>
		public bool active { 
			set {
				panel.SetActive (value);
			}
		}
		
		public bool enabled { 
			get {
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
				this.gameObject.SetActive (_isEnabled);
			}
		}

		public string error { 
			set
			{
				errorMessage.text = value;
			}
		}

		public void onPlayAsGuestClick()
		{
			if(onPlayAsGuest != null)
			{
				onPlayAsGuest();
			}
		}

		public void onButtonSubmit()
		{
			Debug.Log("onButtonSubmit");

			
			if(password1.value == password2.value)
			{
				registerUser(username.text, password1.value, email.text);
				// The outcome arrives later through Update, which overwrites this text on failure.
				error = "Registering";
			} else {
				error = "Passwords Must Match!";
			}
		}

		private void onLostConnectionForReconnect() {
			Debug.Log("onLostConnectionForReconnect()");
			// Unsubscribes itself first, so one lost connection causes only one Connect call.
			SmartfoxHandler.REF.onConnectionLost -= onLostConnectionForReconnect;
			SmartfoxHandler.REF.Connect();
		}


		private void onAccountCreated(Sfs2X.Entities.Data.SFSObject aInfo){

			Debug.Log("onAccountCreated");
			int errorCode = aInfo.GetInt("error");
			Debug.Log("Error Code: " + errorCode);

			// A positive code shows the server's errorMsg. Zero or less logs out, subscribes the
			// reconnect handler and stores the name and MD5 of the password in PlayerMain.
			if(errorCode > 0) {
				string message = aInfo.GetUtfString("errorMsg");
				Debug.Log("Error message: " + message);

				this.error = message;
			} else {


				SmartfoxHandler.REF.logout();
				//this will log in and then we just close this window and go back to it disables our login stuff so we're done.
				error = "Logging In!";
				SmartfoxHandler.REF.onConnectionLost += onLostConnectionForReconnect;

				PlayerMain.REF.multiplayerName = username.text;
				PlayerMain.REF.multiplayerPass = SmartfoxNewAccountMaker.MD5 (password1.text);
			}
		}
	}
}
