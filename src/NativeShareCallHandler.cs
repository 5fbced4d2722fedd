/*
 * Reports a share to JGoogleAnalytics once three things have happened: a share was started,
 * GainSomethingByTime has been called, and the app's focus changes. OnShareStarted sets the
 * pending flag, sends StartNextTime to this object's components and clears the timer flag. Every
 * focus change schedules a check one second later, and the check reports at most once per share.
 */
using UnityEngine;

public class NativeShareCallHandler : MonoBehaviour
{
    JGoogleAnalytics jGoogleAnalytics;

    bool isSharedClick;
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
        Invoke("CheckisShared", 1.0f);

    }

    void CheckisShared()
    {
        if (isSharedClick && isTimerFinishBy)
        {
            isSharedClick = false;
            SendDataToGoogle();
        }
    }
    void SendDataToGoogle()
    {
        if (jGoogleAnalytics)
        {
            jGoogleAnalytics.SendView("App Shared");
            jGoogleAnalytics.SetKey("SCREEN", "Shared Successfully");
            // Sends the saved Level as the event value, or 0 if it is unset.
            jGoogleAnalytics.SendEvent("Level ", string.Empty + PlayerPrefs.GetInt("Level"), " Shared At Level");
        }
    }

    public void OnShareStarted()
    {

        isSharedClick = true;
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
