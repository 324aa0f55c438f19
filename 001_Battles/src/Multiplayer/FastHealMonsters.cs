using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// Asked when no monster can fight: heal them all now (onClose(1)) or not (onClose(0)).
	/// </summary>
	public class FastHealMonsters : MonoBehaviour
	{
		public delegate void OnClose(int aResponse);
		public event OnClose onClose;

		public void onHeal()
		{
			Utils.AlertGUI.REF.DoFullRanchHeal(string.Empty);
			close(1);
		}

		public void onCancel()
		{
			close(0);
		}

		private void close(int aResponse)
		{
			if (onClose != null)
				onClose(aResponse);
		}
	}
}
