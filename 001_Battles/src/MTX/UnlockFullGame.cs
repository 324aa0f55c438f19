using UnityEngine;

namespace MTX
{
	/// <summary>
	/// The window that offers the full game; tells onClosedUnlock when it closes.
	/// </summary>
	public class UnlockFullGame : MonoBehaviour
	{
		public delegate void OnClosedUnlock();
		public event OnClosedUnlock onClosedUnlock;

		public void onBuy()
		{
			MTXManager.REF.purchase(MTXManager.OFFLINE);
		}

		public void onClose()
		{
			if (onClosedUnlock != null)
				onClosedUnlock();
			Destroy(gameObject);
		}
	}
}
