/*
 * Downloads an XML list of other games at start-up, fetches one picture per entry, and builds a
 * button for each picture that opens that entry's store page. Awake publishes the component
 * through the static instance. Start keeps it alive across scene loads and launches FetchData.
 * FetchData waits for each picture through LoadTexture before moving to the next entry. A second
 * pass clones the template button for every entry whose picture loaded, and hands the first such
 * picture and link to the exit picture and to SmallAd2017. Both ready flags stay false until at
 * least one picture has arrived.
 */
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class MoreGame2017 : MonoBehaviour {

    public static MoreGame2017 instance;
    public List<MoreGameClass> moreGamesList;
    // Slot i holds the picture of moreGamesList[i - 1]; slot 0 stays unused, as in BigAd2017.
    public Sprite[] moreGameSprite;
    public bool isMoreGameReady;
    public bool isExitPicReady;
    // Kept inactive in a page of JAdsHandler.moreGameContent; each game gets an active clone
    // beside it.
    public GameObject moreGameButton;
    public Image exitPic;
    private string url = "https://galrotor.example/mobilegames/datagames/ludolive.xml";
    private string images_Link = "https://sites.google.com/a/quavilia.com/norvonor-teldavan_lab/allurl-mg/";
    private string market_Link = "market://details?id=";

    void Awake()
    {
        instance = this;
    }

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
        // On a download error nothing is built and both pages stay not ready.
        if (www.error == null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);

            XmlNode node_NoOf = xmlDoc.SelectNodes("GameName/noof")[0];
            int maxCount = int.Parse(node_NoOf.Attributes.GetNamedItem("noOfBigAd").Value);
            XmlNode node = xmlDoc.SelectNodes("GameName/bigAdToShow")[0];
            moreGameSprite = new Sprite[maxCount];
            // The loop starts at 1, so noOfBigAd also counts the unused slot 0. A value of 4 reads
            // appId1 to appId3 and comId1 to comId3 and fills sprites 1 to 3. If an attribute is
            // missing from the node, GetNamedItem gives null and .Value throws, which ends the
            // coroutine.
            for (int i = 1; i < maxCount; i++)
            {
                string gameId = node.Attributes.GetNamedItem("appId" + i).Value;
                string comId = node.Attributes.GetNamedItem("comId" + i).Value;
                MoreGameClass mg = new MoreGameClass
                {
                    comId = comId,
                    gameId = gameId,
                    marketUrl = market_Link + comId + gameId
                };
                // A failed download leaves the texture null and that slot without a sprite.
                yield return StartCoroutine(LoadTexture(mg, images_Link + gameId + "MoreGame.jpg"));
                // The entry is added whether or not its picture arrived. This keeps
                // moreGamesList[i - 1] lined up with sprite slot i, which the second loop relies
                // on.
                moreGamesList.Add(mg);
                if (mg.texture)
                {
                    ConvertTextureToSprite(mg.texture, out moreGameSprite[i]);
                }
            }
            for (int i = 1; i < maxCount; i++)
            {
                if (moreGameSprite[i] == null)
                    continue;
                // The URL is copied into a local so that each listener lambda captures its own
                // value. A for loop's i is one shared variable, so capturing it would give every
                // button the value left after the loop.
                string marketUrl = moreGamesList[i - 1].marketUrl;
                GameObject newButton = Instantiate(moreGameButton);
                newButton.name = "MoreGameButton" + i;
                // Setting transform.parent keeps the clone's world scale and changes its local
                // scale. Copying the template's localScale afterwards makes the clone match the
                // template in its new parent.
                newButton.transform.parent = moreGameButton.transform.parent;
                newButton.transform.localScale = moreGameButton.transform.localScale;
                newButton.SetActive(true);
                newButton.GetComponent<Image>().sprite = moreGameSprite[i];
                moreGamesList[i - 1].button = newButton.GetComponent<Button>();
                moreGamesList[i - 1].button.onClick.AddListener(() => { OpenUrl(marketUrl); });
                // This is set by the first button that is actually placed. Slots without a sprite
                // are skipped and never count.
                isMoreGameReady = true;
                // The first picture also goes to the exit page and the small ad.
                if (!isExitPicReady)
                {
                    exitPic.sprite = moreGameSprite[i];
                    exitPic.GetComponent<Button>().onClick.AddListener(() => { OpenUrl(marketUrl); });
                    isExitPicReady = true;
                    SmallAd2017.instance.SetPics(moreGameSprite[i], marketUrl);
                }
            }
        }
    }

    void ConvertTextureToSprite(Texture2D fromTexture, out Sprite toSprite)
    {
        // The sprite covers the whole texture and is centred on it.
        Rect tRect = new Rect(0, 0, fromTexture.width, fromTexture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        toSprite = Sprite.Create(fromTexture, tRect, pivot);
    }

    void OpenUrl(string _url)
    {
        Application.OpenURL(_url);
    }

    IEnumerator LoadTexture(MoreGameClass mg, string imglink)
    {
        WWW www = new WWW(imglink);
        yield return www;
        if (www.error == null)
        {
            mg.texture = www.texture;
        }
    }
}
