using UnityEngine;

namespace MTX
{
	/// <summary>
	/// What the player has bought, as the store answers: the full game (offline play) and the
	/// starter packs. Made once by the start and kept across scenes.
	/// </summary>
	public class MTXManager : MonoBehaviour
	{
		public const string OFFLINE = "unlock_full_game";
		public const string BACKPACKER = "backpacker_pack";
		public const string ADVENTURER = "adventurer_pack";
		public const string RANCHER = "rancher_pack";

		public static MTXManager REF;

		void Awake()
		{
			REF = this;
			DontDestroyOnLoad(gameObject);
		}

		private bool owns(string aItemID)
		{
			return Unibiller.GetPurchaseCount(aItemID) > 0;
		}

		public bool ownsOffline()
		{
			return owns(OFFLINE);
		}

		public bool ownsBackpacker()
		{
			return owns(BACKPACKER);
		}

		public bool ownsAdventurer()
		{
			return owns(ADVENTURER);
		}

		public bool ownsRancher()
		{
			return owns(RANCHER);
		}

		public void purchase(string aItemID)
		{
			Unibiller.initiatePurchase(aItemID);
		}
	}
}
