// Part of the billing stand-in (Unibill), written from the game's callers: nothing is owned and no purchase goes through.
using UnityEngine;

public static class Unibiller
{
    public static void restoreTransactions() => Debug.Log("Unibiller: restoreTransactions (nothing to restore)");

    public static int GetPurchaseCount(string itemId) => 0;

    public static void initiatePurchase(string itemId) => Debug.Log("Unibiller: purchase of " + itemId + " did not go through (no billing here)");

    // The answer comes through the callback: never paid here.
    public static void initiatePurchase(string itemId, System.Action<bool> paid)
    {
        initiatePurchase(itemId);
        paid(false);
    }
}
