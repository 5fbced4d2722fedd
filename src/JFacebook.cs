/*
 * Wraps the Facebook Unity SDK. It initializes the SDK on Awake, logs in with the perms list and
 * fetches the user's profile through the Graph API. Login runs through SignIn, AuthCallback,
 * FetchFBProfile and FetchProfileCallback. That last step fills FBUserDetails and hands the email
 * and first name to a PlayerManager if one is in the scene. currentRequest records whether a gift
 * request or an invite was started, so the shared HandleResult can choose its toast. OnHideUnity
 * pauses game time while the SDK's UI covers the game.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

using UnityEngine;

public class JFacebook : MonoBehaviour
{

    #region public

    public static JFacebook instance;

    #endregion

    #region private
    string _email;
    string _name;

    /// <summary>
    /// _perms are the permission for the app
    /// </summary>
    private List<string> perms = new List<string>() {
        "public_profile",
        "email",
        "user_friends"
    };

    string currentRequest;
    string appUrl = "https://fb.me/YOUR_APP_LINK_ID";
    string lastResponse = string.Empty;

    #endregion

    #region In Built Functions
    public void Awake()
    {
        instance = this;
        // Init runs only once per process. A later instance only reports app activation, and it
        // becomes the static instance.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // timeScale 0 freezes time-scaled updates until the SDK reports that the game is shown
        // again.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void PostMsg()
    {
        if (!isAlreadyConnected())
        {
            // Login is asynchronous and is not awaited, so ShareLink runs immediately whatever the
            // login outcome.
            SignIn();
        }
        FB.ShareLink(
                new Uri("https://play.google.com/store/apps/details?id=example.ludolive"),
                string.Empty, 
                string.Empty,
                null,
                ShareCallback);
    }
    public bool isAlreadyConnected()
    {

        return FB.IsLoggedIn;
    }
    public void SignOut()
    {
        FB.LogOut();
    }
    void AuthCallback(ILoginResult result)
    {
        // This checks the SDK's login state rather than result; a cancel and an error both take
        // the else branch.
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            FetchFBProfile();
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
            // The Menu callback runs when login succeeds, before the profile request below has
            // returned.
            if (FindObjectOfType<Menu>())
            {
                FindObjectOfType<Menu>().CallBackSignInFacebook();
            }

        }
        else
        {
            JNotificationNative.instance.ToastMsg("User Error");
            Debug.Log("User cancelled login");
        }
    }


    void FetchFBProfile()
    {
        // The fields are listed explicitly because the Graph API returns only requested fields;
        // the empty dictionary adds no extra form data.
        FB.API("/me?fields=first_name,last_name,email", HttpMethod.GET, FetchProfileCallback, new Dictionary<string, string>());
    }

    void FetchProfileCallback(IGraphResult result)
    {

        Debug.Log(result.RawResult);

        // A declined permission or a failed request leaves fields out; they read as empty.
        FBUserDetails = new Dictionary<string, object>(result.ResultDictionary ?? new Dictionary<string, object>());
        // Without these defaults, indexing a missing key below would throw KeyNotFoundException
        // and end the callback before the sign-in hand-off.
        foreach (string field in new[] { "first_name", "last_name", "id", "email" })
        {
            if (!FBUserDetails.ContainsKey(field))
            {
                FBUserDetails[field] = string.Empty;
            }
        }

        JNotificationNative.instance.ToastMsg(FBUserDetails["first_name"] + string.Empty);
        Debug.Log("Profile: first name: " + FBUserDetails["first_name"]);
        Debug.Log("Profile: last name: " + FBUserDetails["last_name"]);
        Debug.Log("Profile: id: " + FBUserDetails["id"]);
        Debug.Log("Profile: email: " + FBUserDetails["email"]);
        // Concatenating with string.Empty turns the stored object into text, and a null value
        // becomes "".
        _email = FBUserDetails["email"] + string.Empty;
        _name = FBUserDetails["first_name"] + string.Empty;

        JNotificationNative.instance.ToastMsg("Welcome " + FBUserDetails["first_name"] + string.Empty);

        if (FindObjectOfType<PlayerManager>())
        {
            FindObjectOfType<PlayerManager>().CallBackSignIn(_email, _name);
        }
    }

    #endregion
    /// <summary>
    /// SignIn.
    /// </summary>
    public void SignIn()
    {

        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    public void RequestGiftsWithUser()
    {
        List<object> filters = new List<object>() { "app_users" };
        // This is set before the dialog opens so HandleResult can tell the request apart from an
        // invite.
        currentRequest = "Request";
        FB.AppRequest(
            "Test Message",
            null,
            filters,
            null,
            0,
            string.Empty,
            string.Empty,
            HandleResult);
    }
    public void OnInviteFriends()
    {
        currentRequest = "Invite";
        FB.Mobile.AppInvite(
            new Uri(appUrl),
            null,
            HandleResult);
    }
    protected string LastResponse
    {
        get
        {
            return lastResponse;
        }
        set
        {
            lastResponse = value;
        }
    }
    protected Texture2D LastResponseTexture
    {
        get;
        set;
    }

    public Dictionary<string, object> FBUserDetails { get; private set; }

    /// <summary>
    /// The checks run in order: null, then error, then cancelled, then raw text. A cancel leaves
    /// LastResponse unchanged. A success toast needs "Success" or "success" in the raw result and a
    /// currentRequest of "Request" or "Invite".
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            LastResponse = "Null Response\n";
            
            return;
        }

        LastResponseTexture = null;

        if (!string.IsNullOrEmpty(result.Error))
        {
            LastResponse = "Error Response:\n" + result.Error;
            JNotificationNative.instance.ToastMsg(result.Error);
        }
        else if (result.Cancelled)
        {
           
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            if(result.RawResult.Contains("Success") || result.RawResult.Contains("success"))
            {
                switch (currentRequest)
                {
                    case "Request":
                        JNotificationNative.instance.ToastMsg("Successfully Requested");

                        break;
                    case "Invite":
                        JNotificationNative.instance.ToastMsg("Successfully Invited");

                        break;
                }
            }

            
        }
        else
        {
            LastResponse = "Empty Response\n";
        }
    }

    void ShareCallback(IShareResult result)
    {
        // Cancel and error share this branch; on a cancel Error may be empty, so only the prefix
        // is logged.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
            JNotificationNative.instance.ToastMsg("Successfully Shared");
        }
        else
        {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
            // Both success paths show the same toast; only the log differs.
            JNotificationNative.instance.ToastMsg("Successfully Shared");
        }
    }
}
