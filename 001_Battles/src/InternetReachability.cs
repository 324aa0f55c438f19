using System.Collections;
using UnityEngine;

/// <summary>
/// Whether the game is online: a request to testAddress (a setting; this machine by default)
/// that answers. Made once by the start and kept across scenes.
/// </summary>
public class InternetReachability : MonoBehaviour
{
	public static InternetReachability instance;

	public string testAddress = "http://127.0.0.1:8099/";
	public bool hasConnection;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		testInternet();
	}

	// Checks again; hasConnection changes when the answer comes.
	public void testInternet()
	{
		StartCoroutine(test());
	}

	private IEnumerator test()
	{
		WWW request = new WWW(testAddress);
		yield return request;
		hasConnection = request.error == null;
		Debug.Log("Internet connection: " + hasConnection);
	}
}
