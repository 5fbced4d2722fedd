/*
 * Opens the store rating page, then reports a rating to JGoogleAnalytics once three things have
 * happened: the page was opened, GainSomethingByTime has been called, and the app's focus changes.
 * OnRateStarted sets the pending flag, sends StartNextTime to this object's components and clears
 * the timer flag. Every focus change schedules a check one second later, and the check reports at
 * most once per rating.
 */
using UnityEngine;

public class RateCallHandler : MonoBehaviour
{

    JGoogleAnalytics jGoogleAnalytics;

    bool isRatedClick;
    bool isTimerFinishBy;

    // Use this for initialization
    void Start()
    {

        if (FindObjectOfType<JGoogleAnalytics>())
        {
            jGoogleAnalytics = FindObjectOfType<JGoogleAnalytics>();
        }

    }

    void OnApplicationFocus(bool hasFocus)
    {
        Invoke("CheckisRated", 1.0f);

    }

    void CheckisRated()
    {
        if (isRatedClick && isTimerFinishBy)
        {
            isRatedClick = false;
            SendDataToGoogle();
        }
    }
    void SendDataToGoogle()
    {
        if (jGoogleAnalytics)
        {
            jGoogleAnalytics.SendView("App Rated");
            jGoogleAnalytics.SetKey("SCREEN", "RatedSuccessfully");
            jGoogleAnalytics.SendEvent("Level", string.Empty + PlayerPrefs.GetInt("Level"), "Rated");
        }
    }
    public void OnRateStarted()
    {
        // The store opens before the flags are set, so the focus change it causes already checks
        // the new state.
        Application.OpenURL("market://details?id=com.example.carparkingsimulationgame");

        isRatedClick = true;
		SendMessage ("StartNextTime", SendMessageOptions.DontRequireReceiver);
        isTimerFinishBy = false;
    }

    public void GainSomethingByTime()
    {
        isTimerFinishBy = true;

    }
    // Update is called once per frame
    void Update()
    {
    }
}
