using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using utils;

namespace Multiplayer
{
	/// <summary>
	/// Registers a guest's new account with the game server once the sign-up panel has made it
	/// in the cloud (the server answers newacc_res and the handler logs in again), or lets the guest
	/// play on as a guest.
	/// </summary>
	public class SmartfoxNewAccountMaker : SmartfoxHandlerWithLobby
	{
		private NewMultiplayerAccount _hooked;

		public static string MD5(string aText)
		{
			return Base64Compressor.GetMd5Hash(aText);
		}

		public bool isConnected
		{
			get { return _connection != null && _connection.IsConnected; }
		}

		// The panel is found when the guest login shows it; its events are followed from then on.
		void LateUpdate()
		{
			if (_newAccountHandler != null && _newAccountHandler != _hooked)
			{
				_hooked = _newAccountHandler;
				_hooked.onAccountCreate += onAccountCreate;
				_hooked.onPlayAsGuest += onPlayAsGuest;
			}
		}

		public void onNewAccountHandlerLost(NewMultiplayerAccount aPanel)
		{
			aPanel.onAccountCreate -= onAccountCreate;
			aPanel.onPlayAsGuest -= onPlayAsGuest;
			if (_hooked == aPanel)
				_hooked = null;
			if (_newAccountHandler == aPanel)
				_newAccountHandler = null;
		}

		private void onAccountCreate(string aUsername, string aPassword, string aEmail)
		{
			PlayerMain.REF.multiplayerName = aUsername;
			PlayerMain.REF.multiplayerPass = aPassword;
			SFSObject account = new SFSObject();
			account.PutUtfString("username", aUsername);
			account.PutUtfString("password", MD5(aPassword));
			Send(new ExtensionRequest("acc_new", account));
			_newAccountHandler.active = false;
		}

		private void onPlayAsGuest()
		{
			_newAccountHandler.active = false;
			joinLobby();
		}
	}
}
