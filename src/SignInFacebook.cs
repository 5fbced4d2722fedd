/*
 * Makes this GUITexture a sign-in and sign-out toggle for JFacebook. The image shown is the state:
 * Start shows signOut if already connected, and a click signs in or out depending on which image
 * is showing, then logs a screen view. Sign-out switches back to signIn here. After a sign-in, the
 * image changes only when ChangeTextureTo(1) is called.
 */
using UnityEngine;

public class SignInFacebook : MonoBehaviour
{
    public Texture2D signIn, signOut;
    JFacebook jFacebook;
    JGoogleAnalytics jGoogleAnalytics;

    // Use this for initialization
    void Start()
    {
        if (FindObjectOfType<JFacebook>())
        {
            jFacebook = FindObjectOfType<JFacebook>();
            if (jFacebook.isAlreadyConnected())
            {
                GetComponent<GUITexture>().texture = signOut;
            }
        }

        if (FindObjectOfType<JGoogleAnalytics>())
        {
            jGoogleAnalytics = FindObjectOfType<JGoogleAnalytics>();
        }
    }

    void CheckParticularAction()
    {

        // Compares texture names, so signIn and signOut must have different names.
        if (GetComponent<GUITexture>().texture.name == signIn.name)
        {
            Debug.Log("Doing That");
            MakeSignIn();
        }
        else
        {
            MakeSignOut();
        }
    }

    void MakeSignOut()
    {

        if (!jFacebook)
        {
            jFacebook = FindObjectOfType<JFacebook>();
        }
        jFacebook.SignOut();
        ChangeTextureTo(0);
    }

    void MakeSignIn()
    {
        if (!jFacebook)
        {
            jFacebook = FindObjectOfType<JFacebook>();
        }
        jFacebook.SignIn();
    }

    /// <summary>
    /// 1 shows signOut; any other value shows signIn.
    /// </summary>
    public void ChangeTextureTo(int val)
    {
        if (val == 1)
        {
            GetComponent<GUITexture>().texture = signOut;
        }
        else
        {
            GetComponent<GUITexture>().texture = signIn;
        }
    }

    // Update is called once per frame
    void Update()
    {
        ButtonClick();
    }

    void ButtonClick()
    {
        // Clicks are ignored unless a JGameServices object exists. The scene is searched for it
        // every frame.
        if (FindObjectOfType<JGameServices>())
        {
            if (GetComponent<GUITexture>().GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
            {
                Debug.Log("Doing This");
                CheckParticularAction();
                SendDataTypeScreen();
            }
        }
    }

    void SendDataTypeScreen()
    {
        if (jGoogleAnalytics)
        {
            jGoogleAnalytics.SendView("Facebook Page");
        }
    }
}
