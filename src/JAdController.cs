/*
 * Downloads an XML ad configuration at startup and maps each game screen to an ad-network key. It
 * then loads and shows ads by sending method names built from those keys through SendMessage.
 * Start parses the GameName/ads element's attributes into placement keys and cooldown seconds, and
 * uses hard-coded defaults if the download fails. SetAdsSequenceVal stores the keys and starts
 * CreatesAds, which caches interstitials, creates the banner, places the G+ button and schedules a
 * local notification. LoadAd sends the key itself, and ShowAd sends "Show" plus the key; the Show
 * methods apply per-network cooldowns against Time.time. A PlayerPrefs "NoAds" flag stops ShowAd
 * and ShowBanner.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;


public class JAdController : MonoBehaviour
{

    #region fields

    JGoogleDll jgoogleDll;
    JGoogleAnalytics jGoogleAnalytics;
    ChartboostExample jChartBoost;
    JGplusCaller jGplusCaller;
    JNotificationNative jNotificationNative;

    /// <summary>
    /// Holds raw attribute text. Indexes 0–6 and 9–10 are placement keys or the adc flag; 7 and 8
    /// are cooldown seconds.
    /// </summary>
    string[] nodeVal = new string[11];
    string[] nodeTime = new string[4];

    /// <summary>
    /// These are the cooldowns used when the config fails to load. timeToU has no default, so it
    /// stays 0 and Showu then never waits.
    /// </summary>
    int timeToLoad = 30, timeToC = 10, timeToAmz = 10, timeToLoadAdc = 5;

    XmlNode node1;

    public static JAdController instance;
    /// <summary>
    /// Each placement holds a key that AdType accepts: "ad", "c", "adc", "u" or "0". ShowAd with
    /// "0" reaches the empty Show0. LoadAd with "0" or "u" finds no receiver and does nothing.
    /// </summary>
    [HideInInspector]
    string menu, levelsel, levelcom, levelfail, levelpas, gamewin, upgradepage, storepage;

    int timeToU;

    /// <summary>
    /// bool adc
    /// </summary>
    string shouldShowAdcolony;

    /// <summary>
    /// previousTime is shared by Showad, Showadc and ShowChartBoost, so any of them restarts the
    /// AdMob cooldown. Showc uses previousTimec and Showu uses previousTimeu.
    /// </summary>
    float currentTime;
    float previousTime, previousTimec, previousTimeu;

    static Dictionary<string, int> jg;
    private static Dictionary<string, int> jh;
    #endregion

    #region functions
    void Awake()
    {
        instance = this;
    }
    public static void SetNoAdsPurchased()
    {
        PlayerPrefs.SetInt("NoAds", 1);
    }
    public static bool isNoAdsPurchased()
    {
        // GetInt returns 0 for a missing key, so this stays false until SetNoAdsPurchased runs.
        if(PlayerPrefs.GetInt("NoAds") == 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    public void NoAdsPurchasedSucc()
    {
        SetNoAdsPurchased();
    }

    IEnumerator Start()
    {
        jGoogleAnalytics = GetComponent<JGoogleAnalytics>();
        jgoogleDll = GetComponent<JGoogleDll>();
        jChartBoost = GetComponent<ChartboostExample>();
        jGplusCaller = GetComponent<JGplusCaller>();
        jNotificationNative = GetComponent<JNotificationNative>();

        DontDestroyOnLoad(gameObject);

        string url = "http://studio.example/mobilegames/datagames/sherkhantigersimulator.xml";
        WWW www = new WWW(url);
        // Unity runs an IEnumerator Start as a coroutine, so this waits until the download
        // finishes.
        yield return www;
        /// once load completes
        if (www.error == null)
        {
            // Setting the timestamp at load time makes the first AdMob show wait the full
            // timeToLoad.
            previousTime = Time.time;
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(www.text);
            // If the element or any attribute below is missing, or int.Parse fails, an exception
            // ends the coroutine before SetAdsSequenceVal runs, so no ads are created.
            node1 = doc.SelectNodes("GameName/ads")[0];
            nodeVal[0] = node1.Attributes.GetNamedItem("menu").Value;
            nodeVal[1] = node1.Attributes.GetNamedItem("levelsel").Value;
            nodeVal[2] = node1.Attributes.GetNamedItem("levelcom").Value;
            nodeVal[3] = node1.Attributes.GetNamedItem("levelfail").Value;
            nodeVal[4] = node1.Attributes.GetNamedItem("levelpas").Value;
            nodeVal[5] = node1.Attributes.GetNamedItem("gamewin").Value;
            nodeVal[6] = node1.Attributes.GetNamedItem("adc").Value;
            nodeVal[7] = node1.Attributes.GetNamedItem("adtime").Value;
            nodeVal[8] = node1.Attributes.GetNamedItem("adctime").Value;
            nodeVal[9] = node1.Attributes.GetNamedItem("upgradepage").Value;
            nodeVal[10] = node1.Attributes.GetNamedItem("storepage").Value;
            nodeTime[0] = node1.Attributes.GetNamedItem("ctime").Value;
            nodeTime[1] = node1.Attributes.GetNamedItem("utime").Value;
            nodeTime[2] = node1.Attributes.GetNamedItem("utime").Value;

            timeToC = int.Parse(nodeTime[0]);
            timeToU = int.Parse(nodeTime[1]);
            timeToAmz = int.Parse(nodeTime[2]);
            timeToLoad = int.Parse(nodeVal[7]);
            timeToLoadAdc = int.Parse(nodeVal[8]);

            // An unrecognised value falls back per placement. For example, menu="xyz" becomes "ad"
            // and levelfail="" becomes "adc". The adc flag at index 6 is passed through without
            // checking.
            SetAdsSequenceVal(AdType(nodeVal[0], "ad"), AdType(nodeVal[1], "c"), AdType(nodeVal[2], "ad"), AdType(nodeVal[3], "adc"), AdType(nodeVal[4], "ad"), AdType(nodeVal[5], "c"), nodeVal[6], AdType(nodeVal[9], "ad"), AdType(nodeVal[10], "adc"));
        }
        else
        {
            SetAdsSequenceVal("ad", "c", "ad", "adc", "ad", "c", "false", "ad","adc");
        }
    }

    /// <summary>
    /// Whitelists keys. AdType("c","ad") returns "c", and AdType("banner","c") returns "c".
    /// </summary>
    string AdType(string value, string fallback)
    {
        if (value == "ad" || value == "c" || value == "adc" || value == "u" || value == "0")
        {
            return value;
        }
        return fallback;
    }

    void SetAdsSequenceVal(string m, string ls, string lc, string lf, string lp, string gw, string adc, string up,string sp)
    {
        menu = m;
        levelsel = ls;
        levelcom = lc;

        levelfail = lf;
        levelpas = lp;
        gamewin = gw;
        upgradepage = up;
        shouldShowAdcolony = adc;
        storepage = sp;
        StartCoroutine(CreatesAds());
    }


    /// <summary>
    /// The ads are started first. After 2 seconds the G+ button is placed; on a 1080×1920 screen
    /// that is 1080×0.475=513 and 1920×0.005=9.6, truncated to (513, 9). The notification is set 10
    /// seconds later.
    /// </summary>
    IEnumerator CreatesAds()
    {
        yield return new WaitForSeconds(0);
        LoadChartBoost();
        yield return new WaitForSeconds(0);
        CreateFullAdmob();
        CreateBanner();
        yield return new WaitForSeconds(2);
        float xval = Screen.width * 0.475f;
        float yval = Screen.height * 0.005f;
        jGplusCaller.CreateGPlusButton((int)(xval), (int)(yval));
        yield return new WaitForSeconds(10);
        jNotificationNative.SetLocalNotification();
    }

    public void ChangePositionToDefaultGplus()
    {
        jGplusCaller.ChangePositionToDefault();
    }
    public void ChangePositionToLeft()
    {
        jGplusCaller.ChangePositionToLeft();
    }

    void menu0()
    {

    }
    void Show0()
    {

    }
    /// <summary>
    /// The key is used directly as a method name: "ad" calls ad(), which loads the AdMob
    /// interstitial. A screen name with no case does nothing. "Null" always calls ad().
    /// </summary>
    public void LoadAd(string at)
    {
        switch (at)
        {
            case "menu":
                SendMessage(menu, SendMessageOptions.DontRequireReceiver);

                break;
            case "levelsel":
                SendMessage(levelsel, SendMessageOptions.DontRequireReceiver);

                break;
            case "levelcom":
                SendMessage(levelcom, SendMessageOptions.DontRequireReceiver);

                break;
            case "levelfail":
                SendMessage(levelfail, SendMessageOptions.DontRequireReceiver);

                break;
            case "levelpas":
                SendMessage(levelpas, SendMessageOptions.DontRequireReceiver);

                break;
            case "gamewin":
                SendMessage(gamewin, SendMessageOptions.DontRequireReceiver);

                break;
            case "upgradepage":
                SendMessage(upgradepage, SendMessageOptions.DontRequireReceiver);

                break;
            case "storepage":
                SendMessage(storepage, SendMessageOptions.DontRequireReceiver);

                break;
            case "Null":
                SendMessage("ad");
                break;



        }
    }
    public void ShowAd(string at)
    {
        // The check comes first, so a purchase blocks every placement, including cooldown updates.
        if (isNoAdsPurchased())
        {
            return;
        }
        switch (at)
        {
            case "menu":
                SendMessage("Show" + menu, SendMessageOptions.DontRequireReceiver);                
                break;
            case "levelsel":
                SendMessage("Show" + levelsel, SendMessageOptions.DontRequireReceiver);
                
                break;
            case "levelcom":
                SendMessage("Show" + levelcom, SendMessageOptions.DontRequireReceiver);
                
                break;
            case "levelfail":
                SendMessage("Show" + levelfail, SendMessageOptions.DontRequireReceiver);
                
                break;
            case "levelpas":
                SendMessage("Show" + levelpas, SendMessageOptions.DontRequireReceiver);
                
                break;
            case "gamewin":
                SendMessage("Show" + gamewin, SendMessageOptions.DontRequireReceiver);
                
                break;
            case "upgradepage":
                SendMessage("Show" + upgradepage, SendMessageOptions.DontRequireReceiver);
                
                break;
            case "storepage":
                SendMessage("Show" + storepage, SendMessageOptions.DontRequireReceiver);
                break;

        }
    }
    public void AddPushWoosh()
    {
        // The OnTimeAdd flag is stored, so the component is added at most once across sessions,
        // and only from level 3 onward.
        if ((PlayerPrefs.GetInt("Level") >= 3) && (PlayerPrefs.GetInt("OnTimeAdd") <= 0))
        {
            gameObject.AddComponent<PushNotificationsAndroid>();
            PlayerPrefs.SetInt("OnTimeAdd", 1);
        }
    }
    #endregion

    #region Method
    void c()
    {
        LoadChartBoost();
    }

    void ad()
    {
        LoadAdmob();
    }

    void adc()
    {
        LoadAdColony();
    }
    void Showc()
    {
        // With timeToC=10 and previousTimec=0, a call at Time.time 7 gives 3 and is skipped; a
        // call at 12 gives −2, so it shows and restarts the timer. ShowChartBoost also sets
        // previousTime.
        currentTime = timeToC - (Time.time - previousTimec);
        if (currentTime <= 0)
        {
            ShowChartBoost();
            previousTimec = Time.time;
        }
    }

    void Showu()
    {
        currentTime = timeToU - (Time.time - previousTimeu);
        if (currentTime <= 0)
        {
            // The timestamp is reset even when no JUnityAds is found in the scene.
            if (UnityEngine.Object.FindObjectOfType<JUnityAds>())
            {
                UnityEngine.Object.FindObjectOfType<JUnityAds>().ShowAds();
            }
            previousTimeu = Time.time;
        }
    }

    void Showad()
    {
        // A Chartboost or AdColony show resets this same previousTime, which also delays the next
        // AdMob interstitial.
        currentTime = timeToLoad - (Time.time - previousTime);

        if (currentTime <= 0)
        {
           
            ShowAdmob();
            previousTime = Time.time;
        }
    }
    void Showadc()
    {
        // Only the exact string "true" from the config enables this; the defaults pass "false".
        if ((shouldShowAdcolony == "true"))
        {
            currentTime = timeToLoadAdc - (Time.time - previousTime);

            if (currentTime <= 0)
            {

                ShowAdColony();
                previousTime = Time.time;
            }
        }
    }


    #endregion

    #region Admob

    public void CreateFullAdmob()
    {
        jgoogleDll.LoadInterstitialAd();
    }

    public void LoadAdmob()
    {
        jgoogleDll.LoadInterstitialAd();
    }
    void ShowAdmob()
    {
        jgoogleDll.ShowInterstitialAd();
        // The earning update depends on an earlier CheckUser having succeeded.
        // EarningHandler.instance must already exist when this runs.
        if (EarningHandler.instance.isUserFound)
        {
            StartCoroutine(EarningHandler.instance.UpdateEarningAd());
            
        }
    }


    #endregion
    #region Chartboost
    void LoadChartBoost()
    {
        jChartBoost.CacheChartBoost();
    }
    void ShowChartBoost()
    {
        Debug.Log("Show  C ");
        // This restarts the AdMob timer; Showc then sets its own timer.
        previousTime = Time.time;
        jChartBoost.ShowChartBoost();

    }

    #endregion
    #region AdColony
    void LoadAdColony()
    {
    }

    void ShowAdColony()
    {
    }
    #endregion

    #region Banner
    public void CreateBanner()
    {
        jgoogleDll.CreateBannerUpperCneter();
    }

    /// <summary>
    /// Unlike ShowBanner, hiding ignores the NoAds flag.
    /// </summary>
    public void HideBanner()
    {
        jgoogleDll.B1Hide();

    }
    public void ShowBanner()
    {
        if (isNoAdsPurchased())
        {
            return;
        }

        jgoogleDll.B1Show();
    }
    #endregion

    public void OpenMoreGame()
    {
    }

    public void ShowGPlus()
    {
        // A Unity object tests false when it is missing or destroyed, so scenes without
        // JGplusCaller skip the call.
        if (jGplusCaller)
        {
            jGplusCaller.ShoweButtons();
        }
    }

    public void HideGPlus()
    {
        if (jGplusCaller)
        {
            jGplusCaller.HideButtons();
        }
    }

    public void ToastMsg(string msg)
    {
        jNotificationNative.ToastMsg(msg);
    }

}
