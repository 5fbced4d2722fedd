using UnityEngine;
using UnityEngine.UI;

public class JAdsHandler : MonoBehaviour
{
    #region variable
    public static JAdsHandler instance;

    public Canvas canvas_Ads;


    BigAd2017 _bigAd2017;
    SmallAd2017 _smallAd2017;

    MoreGame2017 _moreGame2017;
    JGplusCaller _jGPlus;

    public bool isShowing;
    public GameObject exitPage,
     bigAd,
     smallAd,
     camera_Ads;
    public GameObject[] moreGameContent;
    string JPlusState;

    public string closeUrl;
    public int noOfTimeClose = 0;
    #endregion
    #region In Built Functions
    void Awake()
    {
        instance = this;
        _bigAd2017 = GetComponent<BigAd2017>();
        _smallAd2017 = GetComponent<SmallAd2017>();
        _jGPlus = GetComponent<JGplusCaller>();
        _moreGame2017 = GetComponent<MoreGame2017>();
    }
    void Start()
    {
    }
    #endregion
    #region Private Function
    void CheckJPlusState()
    {
        if(JPlusState == "Show")
        {
            _jGPlus.ShoweButtons();
        }
        JPlusState = string.Empty;
    }
    void HideGPlus()
    {
        _jGPlus.HideButtons();
    }

    /// <summary>
    /// Exit And BigAd Function
    /// </summary>
    /// 
    public void ShowExitPage()
    {
        if (!_moreGame2017.isExitPicReady || _bigAd2017.showExit == "0")
        {

            return;
        }
        JPlusState = _jGPlus.state;
        HideAllToShow();

        exitPage.SetActive(true);
#if UNITY_ANDROID || UNITY_EDITOR
        canvas_Ads.enabled = true;
#endif
        camera_Ads.SetActive(true);
        isShowing = true;
    }




    void HideBanner()
    {
        if (JAdController.instance)
        {
            JAdController.instance.HideBanner();
        }
    }

    public void ShowCBigAds()
    {
        if (!_bigAd2017.canShow)
        {
            return;
        }
        if (JAdController.isNoAdsPurchased())
        {
            return;
        }
        JPlusState = _jGPlus.state;
        HideAllToShow();

        _bigAd2017.ShowBigAd();
        bigAd.SetActive(true);
#if UNITY_ANDROID || UNITY_EDITOR
        canvas_Ads.enabled = true;
#endif
        camera_Ads.SetActive(true);
        isShowing = true;
    }

    public void HideAll()
    {
        CheckJPlusState();
        HideMoreGame();
        smallAd.SetActive(false);
        _smallAd2017.DeTween();
        bigAd.SetActive(false);
        exitPage.SetActive(false);
        camera_Ads.SetActive(false);
        canvas_Ads.enabled = false;

        Invoke("ResetIsShowing", 0.25f);
    }
    void ResetIsShowing()
    {
        isShowing = false;
    }
    public void HideAllToShow()
    {
        HideBanner();
        HideMoreGame();
        smallAd.SetActive(false);
        bigAd.SetActive(false);
        exitPage.SetActive(false);
        camera_Ads.SetActive(false);
        canvas_Ads.enabled = false;
        HideGPlus();
    }
    /// <summary>
    /// More Game Function 
    /// </summary>
    public void HideMoreGame()
    {
        for (int i = 0; i < moreGameContent.Length; i++)
        {
            moreGameContent[i].SetActive(false);
        }
    }
    public void ShowMoreGame()
    {
        if (!_moreGame2017.isMoreGameReady || _bigAd2017.showMoreGames == "0")
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
            return;
        }
        JPlusState = _jGPlus.state;
        HideAllToShow();
        for (int i = 0; i < moreGameContent.Length; i++)
        {
            moreGameContent[i].SetActive(true);
        }
#if UNITY_ANDROID || UNITY_EDITOR
        canvas_Ads.enabled = true;
#endif
        camera_Ads.SetActive(true);
        isShowing = true;
    }



    /// <summary>
    /// Small Ads Function
    /// </summary>
    public void ShowCBannerAds()
    {
        if (!_smallAd2017.canShow || _bigAd2017.showBanner == "0")
        {
            return;
        }

        if (JAdController.isNoAdsPurchased())
        {
            return;
        }
        JPlusState = _jGPlus.state;
        HideAllToShow();

        smallAd.SetActive(true);
#if UNITY_ANDROID || UNITY_EDITOR
        canvas_Ads.enabled = true;
#endif
        camera_Ads.SetActive(true);
    }

    public void OnCloseBigAd()
    {
        if(noOfTimeClose  < 1 && _bigAd2017.canclickable)
        {
            noOfTimeClose++;
            OpenUrl(closeUrl);
            return;

        }
        HideAll();
    }
    void OpenUrl(string _url)
    {
        Application.OpenURL(_url);
    }
    /// <summary>
    /// Change Position Of Small Ad Pic
    /// </summary>
    public void ChangePositionOfCBanner(string type)
    {
        switch (type)
        {
            case "Fail":
                _smallAd2017.adPic.GetComponent<RectTransform>().anchoredPosition = new Vector3(-120, 53, 0);
                break;
            case "Com":
                _smallAd2017.adPic.GetComponent<RectTransform>().anchoredPosition = new Vector3(-120, 53, 0);
                break;
        }
    }



    #endregion

}
