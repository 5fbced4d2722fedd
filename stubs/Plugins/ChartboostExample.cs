// Stand-in for the Chartboost plug-in (ChartboostExample): an interstitial that is cached, then shown once.
using UnityEngine;

public class ChartboostExample : MonoBehaviour
{
    public bool isCached;
    public int adsShown;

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
        isCached = false;
        adsShown++;
        ConsolePlayer.Print("Chartboost: interstitial ad shown");
    }
}
