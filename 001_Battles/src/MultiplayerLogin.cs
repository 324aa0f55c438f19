using UnityEngine;
using Multiplayer;
using Parse;

/// <summary>
/// Button callbacks for the login panel; each handler has an empty body.
/// </summary>
public class MultiplayerLogin : MonoBehaviour 
{

	public UILabel username;
	public UILabel password;
	public GameObject panel;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void onPlayAsGuest()
	{

	}
	
	public void onCreateAccount()
	{

	}
	
	public void onLogin()
	{
	}	

	public void onClose()
	{
	}

}
