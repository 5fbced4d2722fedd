// Stand-in for the Unity Ads caller (JUnityAds): shows a video ad through UnityEngine.Advertisements when one is ready.
using UnityEngine;
using UnityEngine.Advertisements;

public class JUnityAds : MonoBehaviour
{
    public void ShowAds()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Debug.Log("Unity Ads: no ad ready");
        }
    }
}
