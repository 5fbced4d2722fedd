/*
 * Downloads an XML config at startup, and for each advertised app builds a market link, clones a
 * GUITexture holder, waits for its image to load and stores it in moreGamesList. Once every image
 * has been tried, AddImages clones a UI template per app and gives it the image as a sprite.
 * ShowBigAd later shows one random clone and passes its market link to JAdsHandler. Slots are
 * numbered from 1, so slot 0 of both arrays stays empty and list entry i-1 belongs to slot i.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Facebook.Unity;

public class BigAd2017 : MonoBehaviour {


    [HideInInspector]
    public bool canShow;
    GUITexture[] moreGamesTextures;
    public GameObject GuiTextuerHolder;
    public List<MoreGameClass> moreGamesList;
    private string url = "https://galrotor.example/mobilegames/datagames/ludolive.xml";
    // for Advertisement Images,
    private string images_Link = "https://sites.google.com/a/quavilia.com/norvonor-teldavan_lab/allurl-mg/";
    private string market_Link = "market://details?id=";
    public string playMod;
    [HideInInspector]
    public string showExit;
    [HideInInspector]
    public string showBanner;
    [HideInInspector]
    public string showMoreGames;
    public bool canclickable;
    /// <summary>
    /// Static, so every instance shares the count and the one-click limit in OnClickAble holds
    /// across scene loads.
    /// </summary>
    public static int noOfClickDone;
    /// <summary>
    /// Overwritten by the noOfBigAd value from the XML; with a value of N the code builds N-1 ads
    /// in slots 1 to N-1.
    /// </summary>
    public int maxCount = 6;

    public GameObject MObj;
    public GameObject[] allAdsPic;
    public int currentUrlNo;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        moreGamesList = new List<MoreGameClass>();
        StartCoroutine(FetchData());
    }

    IEnumerator FetchData()
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml fetches no external DTDs or entities that the downloaded
            // text refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);

            XmlNode node_NoOf = xmlDoc.SelectNodes("GameName/noof")[0];
            string noOf = node_NoOf.Attributes.GetNamedItem("noOfBigAd").Value;
            string canclickable_ = node_NoOf.Attributes.GetNamedItem("canclickable").Value;

            showExit = node_NoOf.Attributes.GetNamedItem("showexit").Value;
            showBanner = node_NoOf.Attributes.GetNamedItem("showbanner").Value;
            showMoreGames = node_NoOf.Attributes.GetNamedItem("showmoregames").Value;

            // int.Parse throws on non-numeric text, which ends the coroutine before any ad is
            // built.
            maxCount = int.Parse(noOf);
            if (canclickable_ == "1") {
                canclickable = true;
            } 
            moreGamesTextures = new GUITexture[maxCount];
            for (int i = 1; i < maxCount; i++)
            {
                // Every pass reads the same bigAdToShow element; the index only selects the
                // numbered attributes appId1, comId1, appId2 and so on.
                XmlNode node = xmlDoc.SelectNodes("GameName/bigAdToShow")[0];
                string mgName = node.Attributes.GetNamedItem("appName").Value;
                string shouldUse = node.Attributes.GetNamedItem("shouldUse").Value;

                string gameId = node.Attributes.GetNamedItem("appId" + i).Value;
                string comId = node.Attributes.GetNamedItem("comId" + i).Value;

                string marketUrl = market_Link + comId + gameId;

                GameObject newMoreGui = Instantiate(GuiTextuerHolder);
                moreGamesTextures[i] = newMoreGui.GetComponent<GUITexture>();
                newMoreGui.transform.parent = GuiTextuerHolder.transform.parent;
                // Waiting here loads the images one at a time, so list entries stay in slot order;
                // a failed download leaves that entry's texture null.
                yield return StartCoroutine(LoadTexture(moreGamesTextures[i], images_Link + gameId + "BigAd" + playMod + ".jpg"));
                MoreGameClass mg = new MoreGameClass
                {
                    comId = comId,
                    gameId = gameId,
                    marketUrl = marketUrl,
                    texture = moreGamesTextures[i].texture as Texture2D
                }; 
                 
                moreGamesList.Add(mg);
            }
            AddImages();
        }
        
    }

    public void OnClickAble() {
        if (canclickable) {
            if (noOfClickDone == 0) {
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
                noOfClickDone++;
            }
        }
    }

    void AddImages() { 
        allAdsPic = new GameObject[maxCount];
        for (int i = 1; i < maxCount; i++)
        {
            GameObject adsObj = Instantiate(MObj);
            adsObj.name = "MoreGame" + i;
            adsObj.transform.parent = MObj.transform.parent;
            adsObj.transform.localPosition = MObj.transform.localPosition;
            adsObj.transform.localScale = MObj.transform.localScale;
            adsObj.GetComponentInChildren<RectTransform>().sizeDelta = Vector2.zero;
            allAdsPic[i] = adsObj;
            Sprite newsprite = null;
            // A slot whose image failed keeps the template's sprite; canShow becomes true as soon
            // as any slot has an image.
            if (moreGamesTextures[i].texture) {
                ConvertTextureToSprite(moreGamesTextures[i].texture as Texture2D, out newsprite);
                adsObj.GetComponentInChildren<Image>().sprite = newsprite;
                canShow = true;
            }
        }
    }

    /// <summary>
    /// AddImages must have run first, because allAdsPic is null until the fetch finishes.
    /// </summary>
    public void ShowBigAd() {
        for(int i = 1; i < allAdsPic.Length; i++) {
            allAdsPic[i].SetActive(false);
        }

        // The integer Range excludes its maximum, so with maxCount 6 the pick is 1 to 5; a pick of
        // 3 pairs with list entry 2.
        currentUrlNo = UnityEngine.Random.Range(1, maxCount);

        allAdsPic[currentUrlNo].SetActive(true);

        JAdsHandler.instance.closeUrl = moreGamesList[currentUrlNo - 1].marketUrl;
 
    }

    void ConvertTextureToSprite( Texture2D fromTexture, out Sprite toSprite)
    {
        Rect tRect = new Rect(0, 0, fromTexture.width, fromTexture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        toSprite = Sprite.Create(fromTexture, tRect, pivot);
    }

    void OpenUrl(string _url)
    {
        Application.OpenURL(_url);
    }

    IEnumerator LoadTexture(GUITexture texture, string imglink)
    {
        WWW www = new WWW(imglink);
        yield return www;
        // On error the GUITexture keeps whatever texture it already had.
        if (www.error == null)
        {
            texture.texture = www.texture;
        }
    }

    void Update()
    {

    }


}
