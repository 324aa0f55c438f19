using UnityEngine;

/// <summary>
/// A drop place of the ranch (a battle slot): a tile dropped on it joins its grid, and the ranch
/// hears of it through the message named in changedMessage.
/// </summary>
public class CustomUIGridController : MonoBehaviour
{
	public GameObject listener;
	public string changedMessage;

	public void OnDrop(GameObject aTile)
	{
		aTile.transform.SetParent(transform);
		GetComponent<UIGrid>().Reposition();
		listener.SendMessage(changedMessage, aTile);
	}
}
