// Stand-in for the AdMob plug-in (JGoogleDll): an interstitial that must be loaded before it shows,
// and one banner at the upper centre that can be shown and hidden.
using UnityEngine;

public class JGoogleDll : MonoBehaviour
{
    bool isInterstitialLoaded;
    bool isBannerCreated;
    public bool isBannerVisible;

    public void LoadInterstitialAd()
    {
        if (isInterstitialLoaded)
        {
            return;
        }
        isInterstitialLoaded = true;
        Debug.Log("AdMob: interstitial loaded");
    }

    public void ShowInterstitialAd()
    {
        if (!isInterstitialLoaded)
        {
            Debug.Log("AdMob: no interstitial loaded");
            return;
        }
        // Like the plug-in, the next interstitial is loaded when this one is closed.
        ConsolePlayer.Print("AdMob: interstitial ad shown");
    }

    public void CreateBannerUpperCneter()
    {
        isBannerCreated = true;
        isBannerVisible = true;
        ConsolePlayer.Print("AdMob: banner shown at the upper centre");
    }

    public void B1Show()
    {
        if (!isBannerCreated || isBannerVisible)
        {
            return;
        }
        isBannerVisible = true;
        ConsolePlayer.Print("AdMob: banner shown");
    }

    public void B1Hide()
    {
        if (!isBannerVisible)
        {
            return;
        }
        isBannerVisible = false;
        ConsolePlayer.Print("AdMob: banner hidden");
    }
}
