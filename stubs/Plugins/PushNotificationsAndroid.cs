// Stand-in for the Pushwoosh push-notification plug-in (PushNotificationsAndroid).
using UnityEngine;

public class PushNotificationsAndroid : MonoBehaviour
{
    public bool isRegistered;

    void Start()
    {
        isRegistered = true;
        Debug.Log("Pushwoosh: registered for push notifications");
    }
}
