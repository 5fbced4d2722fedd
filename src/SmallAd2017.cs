/*
 * Shows one promoted game's sprite as a clickable ad, fed by MoreGame2017. SetPics enables the ad,
 * sets its first picture and link, and records the game count. Close then shows a random entry.
 * instance points to the copy that woke most recently.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallAd2017 : MonoBehaviour
{
	public static SmallAd2017 instance;
    [HideInInspector]
    public bool canShow;
	int currentMoreGameCount;
	public Image adPic;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
	}
    public void SetPics(Sprite newSprite, string urlToOpen)
    {
        canShow = true;
        adPic.sprite = newSprite;
        Button tempBtn = adPic.GetComponent<Button>();
        tempBtn.onClick.AddListener(()=> { OpenUrl(urlToOpen); });
        currentMoreGameCount = MoreGame2017.instance.moreGamesList.Count;
    }
	void OpenUrl(string _url)
	{
		Application.OpenURL (_url);
	}
	public void Close()
	{
		DeTween ();
	}

	public void DeTween()
	{
		GetANewPic ();
	}

    void GetANewPic ()
    {
        
        if (canShow == false)
            return;
		// Random.Range with ints excludes the upper bound, so this gives 1 to the count. Sprite
		// index newPic pairs with list entry newPic - 1; with a count of 4, sprite 3 opens list
		// entry 2.
		int newPic = Random.Range (1, currentMoreGameCount + 1);
	
		if (MoreGame2017.instance.moreGameSprite[newPic] == null) {
			return;
		}
        adPic.sprite = MoreGame2017.instance.moreGameSprite[newPic];
        Button tempBtn = adPic.GetComponent<Button>();
        // Clears earlier listeners, including the one from SetPics, so a click opens only the link
        // for the picture now shown.
        tempBtn.onClick.RemoveAllListeners();
        tempBtn.onClick.AddListener(()=> { OpenUrl(MoreGame2017.instance.moreGamesList[newPic - 1].marketUrl); });
    }

    void Update()
    {
    }
}
