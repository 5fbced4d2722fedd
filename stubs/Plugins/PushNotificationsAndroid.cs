// Stand-in for the Pushwoosh push-notification plug-in (PushNotificationsAndroid).
using UnityEngine;

public class PushNotificationsAndroid : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Pushwoosh: registered for push notifications");
    }
}
