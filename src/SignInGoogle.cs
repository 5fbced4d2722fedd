/*
 * Makes this GUITexture a sign-in and sign-out toggle for JGameServices. The image shown is the
 * state: Start shows signOut if already connected, and a click signs in or out depending on which
 * image is showing, then logs a screen view. Neither sign-in nor sign-out changes the image here.
 * Only ChangeTextureTo does.
 */
using UnityEngine;

public class SignInGoogle : MonoBehaviour
{

    public Texture2D signIn, signOut;
    JGameServices jGameServices;
    JGoogleAnalytics jGoogleAnalytics;


    void Start()
    {
        if (FindObjectOfType<JGameServices>())
        {
            jGameServices = FindObjectOfType<JGameServices>();
            if (jGameServices.isAlreadyConnected())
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
        if (!jGameServices)
        {
            jGameServices = FindObjectOfType<JGameServices>();
        }

        jGameServices.SignOut();
    }

    void MakeSignIn()
    {
        if (!jGameServices)
        {
            jGameServices = FindObjectOfType<JGameServices>();
        }

        jGameServices.SignIn();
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
            jGoogleAnalytics.SendView("Google Sign Page");
        }
    }
}
