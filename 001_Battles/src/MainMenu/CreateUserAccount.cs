/*
 * Drives the new-account screen. With a password typed and internet reachable, it signs up a Parse
 * user; the sign-up continuation only sets fields that Update later turns into hint text or, on
 * success, into stored cloud credentials and a new player. With no password it stores the username
 * alone and creates the player at once. Creating a player writes name and gender into the dialogue
 * system's Player actor, sets the start doorway and currency from owned purchases, then loads the
 * splash scene.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;
using utils;
using Parse;

namespace mainmenu
{
	public class CreateUserAccount : MonoBehaviour
	{
		public UILabel usernameLabel;
		public UIInput passwordLabel;
		public UILabel emailLabel;
		public UILabel hintLabel;
		public GameObject maleAvatar;
		public GameObject femaleAvatar;
		public UIToggle maleToggle;
		public UIToggle femaleToggle;
		public GameObject loadFromCloud;
		/// <summary>
		/// Written by the SignUpAsync continuation and read and cleared in Update, so the
		/// continuation never touches the UI itself.
		/// </summary>
		private bool _continueSignup;
		private bool _errorAlreadyInUse;
		private string _signUpError;
		
		
		public void onCreateUserAccount(){
			Debug.Log("onCreateUserAccount");
			// An empty password makes a local-only account: the cloud data gets the username with
			// empty password and e-mail, and the player is created without waiting for any network
			// call.
			if(passwordLabel.value.Length > 0){
				if(InternetReachability.instance != null && InternetReachability.instance.hasConnection){
					hintLabel.text = "Registering";
					registerUser(usernameLabel.text, passwordLabel.text, emailLabel.text);
				}else{
					hintLabel.text = "Please connect to internet before creating cloud account or connect to the cloud later.";
					if(InternetReachability.instance != null){
						InternetReachability.instance.testInternet();
					}
				}
			}else{
				SaveGameUtils.REF.SetCloudData(usernameLabel.text, string.Empty, string.Empty);
				hintLabel.text = "Creating Account";
				createNewPlayerData();
			}
			
			// After either branch, ParseInit's Awake is run again if that object and component
			// exist; otherwise this step is skipped.
			GameObject parseInit = GameObject.Find("ParseInit");
			if(parseInit != null){
				ParseInitializeBehaviour pieBehaviour = parseInit.GetComponent(typeof(ParseInitializeBehaviour)) as ParseInitializeBehaviour;
				if(pieBehaviour != null){
					pieBehaviour.Awake();
				}
			}
		}
		
		public void onLoadCloudAccount(){
			// Fades this panel to 0.2 alpha over half a second while the cloud-load panel is open;
			// onCloseLoadCloud fades it back to full.
			TweenAlpha.Begin(gameObject, 0.5f, 0.2f);
			loadFromCloud.gameObject.SetActive(true);
		}
		
		public void onGenderSelect(){
			// The chosen avatar fades to full alpha and the other to half.
			if(femaleToggle.value){
				TweenAlpha.Begin(femaleAvatar, 0.5f, 1.0f);
				TweenAlpha.Begin(maleAvatar, 0.5f, 0.5f);
			}else{
				TweenAlpha.Begin(femaleAvatar, 0.5f, 0.5f);
				TweenAlpha.Begin(maleAvatar, 0.5f, 1.0f);
			}
		}
		
		public void onCloseLoadCloud(){
			TweenAlpha.Begin(gameObject, 0.5f, 1.0f);
			loadFromCloud.gameObject.SetActive(false);
		}
		
		public void registerUser(string aUsername, string aPassword, string aEMail){			
			ParseUser cUser 		= new ParseUser();
			cUser.Username			= aUsername;
			cUser.Password			= aPassword;
			cUser.Email				= aEMail;
			
			
			try{
				cUser.SignUpAsync().ContinueWith(t => {
					if(t.IsFaulted || t.IsCanceled){
						Debug.Log("Sign up failed");
						// Only a taken username or e-mail is shown as "already in use"; any other
						// fault shows its own message. A cancelled task sets neither.
						ParseException failure = t.Exception == null ? null : t.Exception.InnerException as ParseException;
						if(failure != null && (failure.Code == ParseException.ErrorCode.UsernameTaken || failure.Code == ParseException.ErrorCode.EmailTaken)){
							_errorAlreadyInUse = true;
						}else if(t.IsFaulted){
							_signUpError = "Error: " + t.Exception.InnerException.Message;
						}
					}else{
						Debug.Log("Sign Up Success");
						_continueSignup = true;
					}
				});
			}catch(Exception e){
				Debug.Log("Exception" + e);
				hintLabel.text = "Error: " + e.Message;
			}
		}
		
		private void createNewPlayerData(){
			new PlayerMain ();
			hintLabel.text = "Setting Username";
			PixelCrushers.DialogueSystem.DialogueLua.SetActorField("Player", "Name", usernameLabel.text);
			hintLabel.text = "Setting Gender";
			if(maleToggle.value){
				PixelCrushers.DialogueSystem.DialogueLua.SetActorField("Player", "Gender", "Male");
			}else{
				PixelCrushers.DialogueSystem.DialogueLua.SetActorField("Player", "Gender", "Female");
			}
			
			hintLabel.text = "Setting Cloud Information";
			// Only a cloud game stores the multiplayer name and password and saves player data and
			// monsters here.
			if(SaveGameUtils.REF.isCloudGame()){
				PlayerMain.REF.multiplayerName = usernameLabel.text;
				PlayerMain.REF.multiplayerPass = passwordLabel.value;
				SaveGameUtils.REF.SavePlayerData();
				PlayerMain.REF.saveMonsters();
			}
			hintLabel.text = "Setting Start Doorway";
			PlayerMain.REF.futureDoorway = new Doorway("Kalomi");
			
			hintLabel.text = "Setting Terra Dollar Balance";
			PlayerMain.REF.hardCurrency = MenuMain.START_TDS;
			hintLabel.text = "Setting Terra Dollar Balance from Purchases";
			// Later checks overwrite earlier ones, so the highest pack owned wins: backpacker plus
			// rancher gives 10000 soft and 4000 hard, while backpacker alone leaves hard at
			// START_TDS. An exception from the manager is swallowed, keeping whatever was set
			// before it.
			try{
				if(MTX.MTXManager.REF.ownsBackpacker())
					PlayerMain.REF.softCurrency = 1000;
				if(MTX.MTXManager.REF.ownsAdventurer()){
					PlayerMain.REF.softCurrency = 2000;
					PlayerMain.REF.hardCurrency = 1000;
				}
				if(MTX.MTXManager.REF.ownsRancher())
				{
					PlayerMain.REF.softCurrency = 10000;
					PlayerMain.REF.hardCurrency = 4000;
				}
			}catch(Exception){
				
			}
			hintLabel.text = "Loading Game";
			SplashScreenManager.ADTIME = ManageAdsPackage.EAdTime.StartGame;
			Application.LoadLevel("MapChangeSplashScreen");
		}	
		
		public void Update(){
			// Each flag is cleared as it is handled; success disables the three inputs, stores the
			// full credentials, then creates the player.
			if(_errorAlreadyInUse){
				_errorAlreadyInUse = false;
				hintLabel.text = "Username or EMail is already in use. Choose new account information or connect to cloud later.";				
			}if(_signUpError != null){
				hintLabel.text = _signUpError;
				_signUpError = null;
			}if(_continueSignup){
				usernameLabel.enabled = false;
				passwordLabel.enabled = false;
				emailLabel.enabled = false;
				_continueSignup = false;
				SaveGameUtils.REF.SetCloudData(usernameLabel.text, passwordLabel.value, emailLabel.text);
				createNewPlayerData();
			}
		}
	}
}
