/*
 * Reads a battle name, password and ranked toggle, and asks the SmartfoxHandler on the
 * MultiplayerController object to create a battle room. If the name is too short, it shows an
 * error label instead.
 */
using UnityEngine;
using Sfs2X.Entities;
using Multiplayer;

public class NewMultiplayerBattleController : MonoBehaviour 
{
	public delegate void OnBattleRoomCreated(SFSRoom aRoom);
	public event OnBattleRoomCreated onBattleRoomCreated;

	public UIInput battleName;
	public UIInput battlePassword;

	public UIToggle rankedMatch;

	public UILabel errorLabel;

	public SmartfoxHandler sfController;
	// Use this for initialization
	void Start () 
	{
		GameObject fox = GameObject.FindGameObjectWithTag("MultiplayerController");
		sfController = fox.GetComponent<SmartfoxHandler>();

		errorLabel.gameObject.SetActive (false);
	}


	public void onClickToCreate() {

		Debug.Log("Creating Room");
		// Names of 0 to 2 characters are rejected; for example, "ab" fails and "abc" passes.
		if(battleName.value.Length < 3)
		{
			//show the error
			error = "Games must have at least 3 characters";
			return;
		}

		sfController.CreateBattleRoom(battleName.value, battlePassword.value, rankedMatch.value);
	}

	public string error { 
		set
		{
			// The label is hidden in Start and appears only once an error is set.
			errorLabel.gameObject.SetActive (true);
			errorLabel.text = value;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
