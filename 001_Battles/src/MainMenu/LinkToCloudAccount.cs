/*
 * Links the current local game to a new Parse account. onTryMakeAccount resets the field labels,
 * rejects short passwords, and otherwise signs up; the continuation only sets fields that Update
 * turns into messages. On success Update stores the credentials, saves monsters, last map,
 * inventory, all player data, stats and quests, then starts a coroutine that destroys this panel
 * and opens the multiplayer lobby. Enabling the panel re-runs ParseInit's Awake when that object
 * exists.
 */
using UnityEngine;
using System.Collections;
using utils;
using Parse;
using System;

namespace MainMenu{
	public class LinkToCloudAccount : MonoBehaviour {
		public UIInput username;
		public UIInput email;
		public UIInput password;
		public UILabel usernameLabel;
		public UILabel emailLabel;
		public UILabel passwordLabel;
		public UILabel explanationLabel;
		private bool _cancelled;
		private bool _errorAlreadyInUse;
		private string _signUpError;
		private bool _continueSignup;
		
		public void OnEnable(){
			GameObject parseInit = GameObject.Find("ParseInit");
			
			if(parseInit != null){
				ParseInitializeBehaviour pieBehaviour = parseInit.GetComponent(typeof(ParseInitializeBehaviour)) as ParseInitializeBehaviour;
				if(pieBehaviour != null){
					pieBehaviour.Awake();
				}
			}
		}
		
		public void onClose(){
			_cancelled = true;
			Destroy(gameObject);
		}
		
		public void onTryMakeAccount(){
			
			//Reset the text boxes incase of registration error
			usernameLabel.text = "Username";
			passwordLabel.text = "Password";
			emailLabel.text = "E-Mail";
			
			// A three-character password passes this check; two characters are rejected.
			if(password.value.Length < 3){
				explanationLabel.text = "Password must be longer than 3 characters.";
			}else{
				explanationLabel.text = "Registering...";
				registerUser(username.value, password.value, email.value);
			}
		}

		IEnumerator waitToLobby
		()
		{
			// Waits one fixed update; Destroy only takes effect at the end of the frame, so the
			// lobby launch after it still runs.
			yield return new WaitForFixedUpdate();
			Destroy (gameObject);
			Utils.AlertGUI.REF.launchMultiplayerLobby();
		}
		
		public void Update(){
			if(_errorAlreadyInUse){
				_errorAlreadyInUse = false;
				explanationLabel.text = "Username / E-Mail already in use.";				
			}if(_signUpError != null){
				explanationLabel.text = _signUpError;
				_signUpError = null;
			}if(_continueSignup){
				// Credentials are stored before the saves so they go out under the new account
				// data.
				_continueSignup = false;
				explanationLabel.text = "Registration Complete! Continuing to Lobby";
				SaveGameUtils.REF.SetCloudData(username.value, password.value, email.value);
				PlayerMain.REF.saveMonsters();
				SaveGameUtils.REF.UpdateLastMap(WorldExplorerBase.MAP_NAME);
				PlayerMain.REF.saveInventory();
				PlayerMain.REF.saveAll();
				SaveGameUtils.REF.SaveStatsAndQuests();
				StartCoroutine(waitToLobby());
			}
		}
		
		
		/// <summary>
		/// Registers the user in parse's database.
		/// </summary>
		/// <param name="aUsername">the username</param>
		/// <param name="aPassword">the password</param>
		/// <param name="aEMail">the email.</param>
		public void registerUser(string aUsername, string aPassword, string aEMail){
			explanationLabel.text = "Registering";
			ParseUser cUser 		= new ParseUser();
			cUser.Username			= aUsername;
			cUser.Password			= aPassword;
			cUser.Email				= aEMail;
			
			
			try{
				Debug.Log ("Doing sign up task");
				cUser.SignUpAsync().ContinueWith(t => {
					Debug.Log("Sign up");
					if(t.IsFaulted || t.IsCanceled){
						// Only a taken username or e-mail is "already in use"; any other fault
						// shows its own message.
						ParseException failure = t.Exception == null ? null : t.Exception.InnerException as ParseException;
						if(failure != null && (failure.Code == ParseException.ErrorCode.UsernameTaken || failure.Code == ParseException.ErrorCode.EmailTaken)){
							_errorAlreadyInUse = true;
						}else if(t.IsFaulted){
							_signUpError = "Error: " + t.Exception.InnerException.Message;
						}
					}else{
						_continueSignup = true;
					}
				});
			}catch(System.Exception e){
				Debug.Log("Exception" + e);
			}
		}
	}
}
