// Stands in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase):
// our own small replacement. Billing is not available here, so every purchase and every consume is
// answered with the failed event; nothing in the game or the example can raise a success.
using System;

public class GooglePurchase
{
    public string productId;
}

public static class GoogleIAB
{
    public static void purchaseProduct(string sku)
    {
        GoogleIABManager.RaiseFailed(false, "billing unavailable: " + sku);
    }

    public static void consumeProduct(string sku)
    {
        GoogleIABManager.RaiseFailed(true, "billing unavailable: " + sku);
    }
}

public static class GoogleIABManager
{
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseFailed(bool consume, string error)
    {
        Action<string> failed = consume ? consumePurchaseFailedEvent : purchaseFailedEvent;
        if (failed != null)
        {
            failed(error);
        }
    }

    // For tests only: Google Play's answer to a paid purchase. Nothing in src/ or example/ calls it.
    public static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(purchase);
        }
    }
}
