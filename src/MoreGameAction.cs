/*
 * Downloads an XML list of promoted games at startup, builds a store link and fetches an image for
 * each of six tiles, then sizes and places the tiles on the MoreGameP panel using the game count
 * given in the XML. Start fills gameUrl from index 1, so tile i opens gameUrl[i + 1]. CheckSameId
 * records which tile matches packId, and Update keeps copying the sixth tile's image and link into
 * that tile. Layout runs two seconds after the XML arrives, whether or not the images have
 * finished loading. ButtonClick polls every frame for clicks on the tiles, the close button and
 * the exit-page tile.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class MoreGameAction : MonoBehaviour {

    /// <summary>
    /// Tile i is drawn with image i and opens gameUrl[i + 1]. The layout code sizes and moves only
    /// indices 0 to 4.
    /// </summary>
    public GUITexture[] Moregame = new GUITexture[8] ;
    string[] mgName = new string[6];
    string mgName1, mgName2, mgName3, mgName4, mgName5, mgName6;
	string[] appId =new string[6];
    string appId1, appId2, appId3, appId4, appId5, appId6;
    string noOfMg;
    XmlNode node1, node2, node3, node4, node5, node6, node7;
    XmlNode[] node = new XmlNode[6];
    public string packId;
    string comMarketLink = "market://details?id=";
    string comImageLink = "https://images.example/allurl-mg/";
    string comId1, comId2, comId3, comId4, comId5, comId6;
    public string currentComId;
    /// <summary>
    /// Slots 1 to 6 match XML nodes mg1 to mg6. Start never fills slot 0.
    /// </summary>
    string[] gameUrl = new string[7];
    bool isInterNetOn;
    // The tile showing this game itself, which the sixth game replaces; without one, the sixth
    // tile replaces only itself.
    int sameIdNo = 5;
    GameObject appTexture1, appTexture2, appTexture3, appTexture4, appTexture5, appTexture6;
    int arrayI;
    public GameObject MoreGameP, CommonOBj;
    /// <summary>
    /// Reference layout that every GuiTextureSizer size is given in.
    /// </summary>
    float buildTexPageWidth = 800.0f;
    float buildTexPageHeight = 1280.0f;
    public GUITexture bgMoreGame,
        titleMoreGame,
        closeMoregame,
        moregameJoystic, wifiNoTconnectGui;
    /// <summary>
    /// Parsed from noOfMg and used to choose the layout. A value outside 1 to 5 leaves the tiles
    /// unsized and unmoved.
    /// </summary>
    int currentMoreGame;

	public GUITexture exitMoreGame;
	public GameObject ExitPage;
	/// <summary>
	/// Set when the panel or exit page opens. It is cleared 0.3 s after the panel closes through
	/// MoreGameFalse.
	/// </summary>
	public static  bool ismoreGameShowing=false;
	void Awake()
	{
		SetExitPage ();
        // Covers the whole screen in pixels, independent of the reference layout.
        bgMoreGame.pixelInset = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
        GuiTextureSizer(closeMoregame, 72.0f, 72.0f);
        GuiTextureSizer(titleMoreGame, 309.0f, 35.0f);
        GuiTextureSizer(moregameJoystic, 98.0f, 61.0f);
    }
    IEnumerator Start()
    {
        // Keeps the downloaded links and the layout across scene loads.
        DontDestroyOnLoad(this.gameObject);
        string url = "http://games.example/mobilegames/datagames/carparkingsimulation.xml";
        WWW www = new WWW(url);
        // Waits until the request finishes, whether it succeeds or fails.
        yield return www;
        if (www.error == null)
        {
            var xmlDocument = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external references such as DTDs.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(www.text);
            // Expects root GameName with children mg1 to mg6, each carrying appName, appId and
            // comId attributes. A missing node or attribute throws NullReferenceException here,
            // which ends the coroutine before isInterNetOn is set.
            node1 = xmlDocument.SelectNodes("GameName/mg1")[0];
            mgName1 = node1.Attributes.GetNamedItem("appName").Value;
            appId1 = node1.Attributes.GetNamedItem("appId").Value;
            comId1 = node1.Attributes.GetNamedItem("comId").Value;
            node2 = xmlDocument.SelectNodes("GameName/mg2")[0];
            mgName2 = node2.Attributes.GetNamedItem("appName").Value;
            appId2 = node2.Attributes.GetNamedItem("appId").Value;
            comId2 = node2.Attributes.GetNamedItem("comId").Value;
            node3 = xmlDocument.SelectNodes("GameName/mg3")[0];
            mgName3 = node3.Attributes.GetNamedItem("appName").Value;
            appId3 = node3.Attributes.GetNamedItem("appId").Value;
            comId3 = node3.Attributes.GetNamedItem("comId").Value;
            node4 = xmlDocument.SelectNodes("GameName/mg4")[0];
            mgName4 = node4.Attributes.GetNamedItem("appName").Value;
            appId4 = node4.Attributes.GetNamedItem("appId").Value;
            comId4 = node4.Attributes.GetNamedItem("comId").Value;
            node5 = xmlDocument.SelectNodes("GameName/mg5")[0];
            mgName5 = node5.Attributes.GetNamedItem("appName").Value;
            appId5 = node5.Attributes.GetNamedItem("appId").Value;
            comId5 = node5.Attributes.GetNamedItem("comId").Value;
            node6 = xmlDocument.SelectNodes("GameName/mg6")[0];
            mgName6 = node6.Attributes.GetNamedItem("appName").Value;
            appId6 = node6.Attributes.GetNamedItem("appId").Value;
            comId6 = node6.Attributes.GetNamedItem("comId").Value;

            node7 = xmlDocument.SelectNodes("GameName/moregames")[0];
            noOfMg = node7.Attributes.GetNamedItem("noOfMg").Value;

            // int.Parse throws on a non-numeric noOfMg.
            currentMoreGame = int.Parse(noOfMg);
            Debug.Log(currentMoreGame);
            // Each link is the market prefix, comId and appId joined with no separator.
            gameUrl[1] = comMarketLink + comId1 + appId1;
            gameUrl[2] = comMarketLink + comId2 + appId2;
            gameUrl[3] = comMarketLink + comId3 + appId3;
            gameUrl[4] = comMarketLink + comId4 + appId4;
            gameUrl[5] = comMarketLink + comId5 + appId5;
            gameUrl[6] = comMarketLink + comId6 + appId6;
            // Each image loads in its own coroutine, all in parallel, from the image prefix plus
            // appId plus ".jpg". CheckSameId runs after each start, so the last tile that matches
            // packId wins.
            StartCoroutine(LoadTexture(Moregame[0].gameObject, (comImageLink + appId1 + ".jpg")));
            CheckSameId(appId1, 0);
            StartCoroutine(LoadTexture(Moregame[1].gameObject, (comImageLink + appId2 + ".jpg")));
            CheckSameId(appId2, 1);
            StartCoroutine(LoadTexture(Moregame[2].gameObject, (comImageLink + appId3 + ".jpg")));
            CheckSameId(appId3, 2);
            StartCoroutine(LoadTexture(Moregame[3].gameObject, (comImageLink + appId4 + ".jpg")));
            CheckSameId(appId4, 3);
            StartCoroutine(LoadTexture(Moregame[4].gameObject, (comImageLink + appId5 + ".jpg")));
            CheckSameId(appId5, 4);
            StartCoroutine(LoadTexture(Moregame[5].gameObject, (comImageLink + appId6 + ".jpg")));
            CheckSameId(appId6, 5);
            // Positions end up set up to three times about 2 s later, by this coroutine and the
            // Invoke below. Setting them again is harmless because the values are fixed. None of
            // these calls waits for the images.
            StartCoroutine(AssignTextureToMoreGame());
            Invoke("SetMoreGameTexture", 2.0f);
            Invoke("SetMoreGameTexPos", 2.0f);
            isInterNetOn = true;
        }
        else
        {
            isInterNetOn = false;
            // Layout never runs on this path, so the tiles keep whatever the scene gave them.
            wifiNoTconnectGui.enabled = true;
        }
    }

    /// <summary>
    /// Compares the XML appId with packId exactly, including case.
    /// </summary>
    void CheckSameId(string id, int val)
    {
        if (id == packId)
        {
            sameIdNo = val;
        }
    }
    /// <summary>
    /// On a failed download the tile keeps its previous texture.
    /// </summary>
    IEnumerator LoadTexture(GameObject texturename, string imglink)
    {
        WWW www = new WWW(imglink);
        yield return www;
        if (www.error == null)
        {
            DontDestroyOnLoad(texturename);
            texturename.GetComponent<GUITexture>().texture = www.texture;
        }
    }
    IEnumerator AssignTextureToMoreGame()
    {
        yield return new WaitForSeconds(2.0f);
        SetMoreGameTexPos();
        SetMoreGameTexPos();
    }
    void Update()
    {
        // Runs every frame, even before the download. When sameIdNo is 5, the tile is compared
        // with itself and nothing happens. Example: packId equals appId3, so sameIdNo is 2; tile 2
        // takes tile 5's image, and gameUrl[3] becomes gameUrl[6]. Because this check repeats
        // every frame, an image for tile 5 that arrives late is still copied.
        if (Moregame[sameIdNo].texture != Moregame[5].texture)
        {
            Moregame[sameIdNo].texture = Moregame[5].texture;
            gameUrl[sameIdNo + 1] = gameUrl[6];
            Debug.Log(string.Empty);
        }
        ButtonClick();
    }

    void ButtonClick()
    {
        // A tile click opens its link only while the panel is active.
        for (int i = 0; i < Moregame.Length; i++)
        {
            if (Moregame[i].GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
            {
                if (MoreGameP.activeInHierarchy)
                {
                    Application.OpenURL(gameUrl[i + 1]);
                }
            }
        }
        if (closeMoregame.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
        {
            if (MoreGameP.activeInHierarchy)
            {
                // ismoreGameShowing stays true for 0.3 s after the panel hides.
                MoreGameP.SetActive(false);

                Invoke("MoreGameFalse", 0.3f);
            }
        }
		if (exitMoreGame.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			if (ExitPage.activeInHierarchy)
			{
				// Opens the first game's link, which matches the tile 0 image that
				// ShowExitPageByOther puts on this button.
				Application.OpenURL((gameUrl[1]));
			}
		}
    }
	/// <summary>
	/// Hides the panel without scheduling MoreGameFalse, then toggles the exit page.
	/// </summary>
	public void ShowExitPageByOther()
	{
		MoreGameP.SetActive (false);
		exitMoreGame.texture =Moregame[0].texture;
		ShowExitPage ( );

	}
    void MoreGameFalse()
    {
          ismoreGameShowing = false;
    }
    /// <summary>
    /// Scales a reference-layout size by the screen-to-reference ratio on each axis. Example: 72 by
    /// 72 on a 1080 by 1920 screen gives 97.2 by 108 pixels.
    /// </summary>
    void GuiTextureSizer(GUITexture guitextureName, float textureWidth, float textureHeight)
    {
        guitextureName.pixelInset = new Rect(0.0f, 0.0f, Screen.width * (textureWidth / buildTexPageWidth), Screen.height * (textureHeight / buildTexPageHeight));
    }

    /// <summary>
    /// Toggles the panel. Opening sets the flag at once; closing clears it after 0.3 s.
    /// </summary>
    public void OpenMoreGame()
    {
        if (!MoreGameP.activeInHierarchy)
        {
            ismoreGameShowing = true;
            MoreGameP.SetActive(true);
        }
        else
        {
            Invoke("MoreGameFalse", 0.3f);
            MoreGameP.SetActive(false);
        }
    }
    /// <summary>
    /// Only the exact string "true" under key Exit moves CommonOBj to the origin. Any other value,
    /// including an unset key, puts it at y 50.
    /// </summary>
    void SetCommonStuffPos()
    {
        if (PlayerPrefs.GetString("Exit") == "true")
        {
            CommonOBj.transform.position = new Vector3(0, 0, 0);
        }
        else
        {
            CommonOBj.transform.position = new Vector3(0, 50, 0);
        }
    }
    void SetMoreGameTexture()
    {
        // Only reached after a successful download, so the no-connection image is hidden here.
        wifiNoTconnectGui.enabled = false;
        GuiTextureSizer(wifiNoTconnectGui, 426.0f, 363.0f);
        // Tiles past the count, up to index 4, are deactivated. Example: a count of 3 makes tile 0
        // 400, tiles 1 and 2 300, and turns off tiles 3 and 4.
        switch (currentMoreGame)
        {
            case 1:
                GuiTextureSizer(Moregame[0], 512.0f, 512.0f);
                for (int i = 1; i < 5; i++)
                {
                    Moregame[i].gameObject.SetActive(false);
                }
                break;
            case 2:
                GuiTextureSizer(Moregame[0], 400.0f, 400.0f);
                GuiTextureSizer(Moregame[1], 400.0f, 400.0f);
                for (int i = 2; i < 5; i++)
                {
                    Moregame[i].gameObject.SetActive(false);
                }
                break;
            case 3:
                GuiTextureSizer(Moregame[0], 400.0f, 400.0f);
                GuiTextureSizer(Moregame[1], 300.0f, 300.0f);
                GuiTextureSizer(Moregame[2], 300.0f, 300.0f);
                for (int i = 3; i < 5; i++)
                {
                    Moregame[i].gameObject.SetActive(false);
                }
                break;
            case 4:
                GuiTextureSizer(Moregame[0], 300.0f, 300.0f);
                GuiTextureSizer(Moregame[1], 300.0f, 300.0f);
                GuiTextureSizer(Moregame[2], 300.0f, 300.0f);
                GuiTextureSizer(Moregame[3], 300.0f, 300.0f);
                for (int i = 4; i < 5; i++)
                {
                    Moregame[i].gameObject.SetActive(false);
                }
                break;
            // One large tile on top and four small tiles in two rows.
            case 5:
                GuiTextureSizer(Moregame[0], 320.0f, 320.0f);
                for (int i = 1; i < 5; i++)
                {
                    GuiTextureSizer(Moregame[i], 200.0f, 200.0f);
                }
                break;
        }
    }
    void SetMoreGameTexPos()
    {
        // x and y are viewport fractions from the bottom left. z orders drawing among the GUI
        // elements.
        switch (currentMoreGame)
        {
            case 1:
                Moregame[0].transform.position = new Vector3(0.185f, 0.45f, 32.0f);
                break;
            case 2:
                Moregame[0].transform.position = new Vector3(0.26f, 0.55f, 32.0f);
                Moregame[1].transform.position = new Vector3(0.26f, 0.16f, 32.0f);
                break;
            case 3:
                Moregame[0].transform.position = new Vector3(0.26f, 0.55f, 32.0f);
                Moregame[1].transform.position = new Vector3(0.10f, 0.20f, 32.0f);
                Moregame[2].transform.position = new Vector3(0.54f, 0.20f, 32.0f);
                break;
            case 4:
                Moregame[0].transform.position = new Vector3(0.10f, 0.55f, 32.0f);
                Moregame[1].transform.position = new Vector3(0.55f, 0.55f, 32.0f);
                Moregame[2].transform.position = new Vector3(0.10f, 0.20f, 32.0f);
                Moregame[3].transform.position = new Vector3(0.55f, 0.20f, 32.0f);
                break;
            case 5:
                Moregame[0].transform.position = new Vector3(0.3f, 0.60f, 32.0f);
                Moregame[1].transform.position = new Vector3(0.14f, 0.38f, 32.0f);
                Moregame[2].transform.position = new Vector3(0.6f, 0.38f, 32.0f);
                Moregame[3].transform.position = new Vector3(0.14f, 0.17f, 32.0f);
                Moregame[4].transform.position = new Vector3(0.6f, 0.17f, 32.0f);
                break;
        }
    }
	void SetExitPage ()
	{
	}

	/// <summary>
	/// Sets the flag on both open and close. The page and its tile toggle together.
	/// </summary>
	void ShowExitPage()
	{
		ismoreGameShowing=true;
		if (ExitPage.activeInHierarchy) {
			ExitPage.SetActive (false);
			exitMoreGame.gameObject.SetActive (false);
		}
		else {
			ExitPage.SetActive (true);
			exitMoreGame.gameObject.SetActive (true);
		}

	}
   
}
