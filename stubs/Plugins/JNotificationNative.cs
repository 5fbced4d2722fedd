// Stand-in for the Android toast and local-notification plug-in (JNotificationNative).
using UnityEngine;

public class JNotificationNative : MonoBehaviour
{
    public static JNotificationNative instance;

    void Awake()
    {
        instance = this;
    }

    public void ToastMsg(string msg)
    {
        ConsolePlayer.Print("Toast: " + msg);
    }

    public void SetLocalNotification()
    {
        Debug.Log("Local notification set: a reminder to come back and play");
    }
}
