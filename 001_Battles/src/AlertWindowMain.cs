/*
 * Opens the shared alert GUI's "AlertWindow", fills its title and body labels, and destroys the
 * window when closed.
 */
using UnityEngine;

/// <summary>
/// A message with a close button.
/// </summary>
public class AlertWindowMain : MonoBehaviour
{
	public UILabel title;
	public UILabel body;

	public static AlertWindowMain NewAlertWindow(string aTitle, string aBody)
	{
		AlertWindowMain window = Utils.AlertGUI.REF.openWindow("AlertWindow").GetComponent<AlertWindowMain>();
		window.title.text = aTitle;
		window.body.text = aBody;
		return window;
	}

	public void close()
	{
		// Destroys the whole window object, not just this component.
		Destroy(gameObject);
	}
}
