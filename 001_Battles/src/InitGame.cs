using UnityEngine;

/// <summary>
/// The root of InitGameScene: creates the game's persistent objects, fills the libraries, then
/// loads the main menu.
/// </summary>
public class InitGame : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel("MenuScene");
	}
}
