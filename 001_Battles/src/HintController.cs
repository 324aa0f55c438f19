using UnityEngine;

/// <summary>
/// A status line of the online screens, shown in the label on its object.
/// </summary>
public class HintController : MonoBehaviour
{
	public string text
	{
		set { GetComponent<UILabel>().text = value; }
	}
}
