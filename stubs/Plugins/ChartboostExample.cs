// Stand-in for the Chartboost plug-in (ChartboostExample): an interstitial that is cached before it shows.
using UnityEngine;

public class ChartboostExample : MonoBehaviour
{
    bool isCached;

    public void CacheChartBoost()
    {
        if (isCached)
        {
            return;
        }
        isCached = true;
        Debug.Log("Chartboost: interstitial cached");
    }

    public void ShowChartBoost()
    {
        if (!isCached)
        {
            Debug.Log("Chartboost: no interstitial cached");
            return;
        }
        // Like the plug-in, the next interstitial is cached when this one is closed.
        ConsolePlayer.Print("Chartboost: interstitial ad shown");
    }
}
