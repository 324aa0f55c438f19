/*
 * Login panel with two modes. In load mode onLoadFromCloud stores the typed password in
 * SaveGameUtils.Password and logs in through Parse; in reset mode the name field takes an e-mail
 * and onSetupForResetPassword requests a Parse password reset. A first call to
 * onSetupForResetPassword switches into reset mode; a second sends the request. Async results only
 * set flags that Update reports, starting the game from the cloud login on success or returning to
 * load mode after a successful reset.
 */
using UnityEngine;
using utils;
using Parse;
using System;

namespace mainmenu
{
	public class LoadFromCloudAccount : MonoBehaviour
	{
		public UIInput accountName;
		public UIInput accountPass;
		public UILabel errorLabel;
		public UILabel rightButtonText;
		public UILabel leftButtonText;
		public GameObject passwordBox;
		
		/// <summary>
		/// Set by Parse continuations and read and cleared in Update.
		/// </summary>
		private bool _failureLoggedInUserWrong;
		private bool _continueWithLoginSuccess;
		private bool _inPasswordResetMode;
		private bool _passwordResetSuccess;
		private bool _passwordResetFailure;
		
		private void Update(){
			if(_failureLoggedInUserWrong){
				_failureLoggedInUserWrong = false;
				errorLabel.text = "Invalid Username or Password";
			}
			if(_continueWithLoginSuccess){
				_continueWithLoginSuccess = false;
				SaveGameUtils.REF.initGameFromCloudLogin();
			}
			if(_passwordResetFailure){
				_passwordResetFailure = false;
				errorLabel.text = "Failed! Check your e-mail and try again";
				// A failed reset also re-runs ParseInit's Awake when that object and component
				// exist.
				GameObject parseInit = GameObject.Find("ParseInit");
				if(parseInit != null){
					ParseInitializeBehaviour pieBehaviour = parseInit.GetComponent(typeof(ParseInitializeBehaviour)) as ParseInitializeBehaviour;
					if(pieBehaviour != null){
						pieBehaviour.Awake();
					}
				}
			}
			if(_passwordResetSuccess){
				_passwordResetSuccess = false;
				Utils.AlertGUI.REF.DoGeneralAlert("Password Reset", "You will shortly receive an e-mail detailing how to reset your password");
				changeToLoadScreen();
			}
		}
		
		private void changeToLoadScreen(){
			// Does nothing when already in load mode, so the left button's back action is harmless
			// there.
			if(_inPasswordResetMode){
				passwordBox.gameObject.SetActive(true);
				errorLabel.text = string.Empty;
				_inPasswordResetMode = false;
				accountName.defaultText = "Username";
				leftButtonText.text = "Load From Cloud";
			}
		}
		
		public void onSetupForResetPassword(){
			if(!_inPasswordResetMode){
				passwordBox.gameObject.SetActive(false);
				accountName.defaultText = "E-Mail";
				_inPasswordResetMode = true; 
				errorLabel.text = "Enter the E-mail you used to register";
				leftButtonText.text = "Back";
			}else{
				errorLabel.text = "Resetting Password";
				// In reset mode accountName holds the e-mail address, not a username.
				ParseUser.RequestPasswordResetAsync(accountName.value).ContinueWith(t => {
					if(t.IsFaulted || t.IsCanceled){
						_passwordResetFailure = true;
					}else{
						_passwordResetSuccess = true;
					}
				});
			}
		}
		
		public void onLoadFromCloud(){
			if(_inPasswordResetMode){
				changeToLoadScreen();
			}else{
				errorLabel.text = "Retrieving account";
				
				// The password is stored before the login attempt, whatever its result.
				SaveGameUtils.Password			= accountPass.value;
				try{
					Debug.Log ("Logging in user");
					ParseUser.LogInAsync(accountName.value, accountPass.value).ContinueWith(t => {
						Debug.Log("Continuing");
						if(t.IsFaulted || t.IsCanceled){
							Debug.Log("Invalid username or password");
							_failureLoggedInUserWrong = true;
						}else{
							// CurrentUser is only logged; Update does the work through
							// initGameFromCloudLogin.
							ParseUser user = ParseUser.CurrentUser;
							Debug.Log ("Logged in user = " + user);
							_continueWithLoginSuccess = true;
						}
					});
				}catch(Exception e){
					Debug.Log ("There was an exception: " + e.Message);
					errorLabel.text = "Error: " + e.Message;
					GameObject parseInit = GameObject.Find("ParseInit");	
					if(parseInit != null){
						ParseInitializeBehaviour pieBehaviour = parseInit.GetComponent(typeof(ParseInitializeBehaviour)) as ParseInitializeBehaviour;
						if(pieBehaviour != null){
							Debug.Log ("Trying again with Parse Init");
							pieBehaviour.Awake();
						}
					}
				}
			}
		}
	}
}
