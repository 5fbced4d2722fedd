/*
 * Keeps a scene-wide singleton that posts form requests to three server endpoints and logs what
 * comes back. UpdateEarning and UpdateEarningAd send the email from JGameServices.instance.
 * CheckUser sends the email it is given and sets isUserFound from the reply. All three are
 * coroutines, so callers must start them with StartCoroutine. JAdController does this for
 * UpdateEarningAd after it shows an interstitial, but only while isUserFound is true.
 */
using UnityEngine;
using System.Collections;

public class EarningHandler : MonoBehaviour {
    public static EarningHandler instance;
    public string name;
    public string email;

    public bool isUserFound;

    private string mailFormLink = "http://www.studio.example/mobilegames/myapp/updateearning.php";
    private string admob_Link = "http://www.studio.example/mobilegames/myapp/updateearningad.php";


    private string checkisRegister_link = "http://www.studio.example/mobilegames/myapp/checkisregister.php";

    void Awake()
    {
        // The last instance to wake becomes the one that every static caller reaches.
        instance = this;
    }
    // Use this for initialization
    void Start () {
	
	}

    public IEnumerator UpdateEarning()
    {
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", "asd");
        form.AddField("emailPost", JGameServices.instance.getEmailId());
        WWW www = new WWW(mailFormLink, form);
        yield return www;
        // On a network error the coroutine stops here, so CheckUser leaves isUserFound at its
        // previous value.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }

        Debug.Log(www.data);
    }

    public IEnumerator UpdateEarningAd()
    {
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", "asd");
        form.AddField("emailPost", JGameServices.instance.getEmailId());
        WWW www = new WWW(admob_Link, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }

        Debug.Log(www.data);
    }

    public IEnumerator CheckUser(string email)
    {
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", "asd");
        form.AddField("emailPost", email);
        WWW www = new WWW(checkisRegister_link, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }

        Debug.Log(www.data);

        // The reply counts as a match only if it equals the email exactly. Any extra character,
        // such as a trailing newline, makes it not found.
        if(www.data == email)
        {
            isUserFound = true;
            Debug.Log("is Found ");

        }
        else
        {
            isUserFound = false;
            Debug.Log("User not found");
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
