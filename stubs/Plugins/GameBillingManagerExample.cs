// Stand-in for the Google Play billing plug-in (GameBillingManagerExample): every purchase is asked for
// and answered unpaid, so JInApp.OnCallBackPurchased is never called.
using UnityEngine;

public static class GameBillingManagerExample
{
    public static void init()
    {
        Debug.Log("Billing: connected to Google Play billing");
    }

    public static void purchase(string product)
    {
        ConsolePlayer.Print("Billing: purchase of \"" + product + "\" requested");
        ConsolePlayer.Print("Billing: \"" + product + "\" not paid");
    }
}
