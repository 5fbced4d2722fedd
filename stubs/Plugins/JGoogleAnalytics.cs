// Stand-in for the Google Analytics plug-in (JGoogleAnalytics): prints every hit it would send.
using UnityEngine;

public class JGoogleAnalytics : MonoBehaviour
{
    public void SendView(string screen)
    {
        Hit("view \"" + screen + "\"");
    }

    public void SetKey(string key, string value)
    {
        Hit("set " + key + " = \"" + value + "\"");
    }

    public void SendEvent(string category, string action, string label)
    {
        Hit("event \"" + category + "\" / \"" + action + "\" / \"" + label + "\"");
    }

    void Hit(string what)
    {
        Debug.Log("Analytics: " + what);
    }
}
