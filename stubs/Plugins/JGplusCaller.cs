// Stand-in for the native Google+ button plug-in (JGplusCaller): one button drawn over the game at a
// screen position, shown or hidden; state is "Show" or "Hide".
using UnityEngine;

public class JGplusCaller : MonoBehaviour
{
    // The device has one native button: every caller shows and hides the one a caller created.
    static JGplusCaller creator;
    static string sharedState = "Hide";
    public string state { get { return creator ? sharedState : "Hide"; } }
    bool isCreated { get { return creator; } }
    int x, y;

    int defaultX, defaultY;

    public void CreateGPlusButton(int x, int y)
    {
        creator = this;
        defaultX = this.x = x;
        defaultY = this.y = y;
        sharedState = "Show";
        ConsolePlayer.Print("Google+ button shown at " + x + "," + y);
    }

    public void ShoweButtons()
    {
        sharedState = "Show";
        if (isCreated)
        {
            ConsolePlayer.Print("Google+ button shown");
        }
    }

    public void HideButtons()
    {
        sharedState = "Hide";
        if (isCreated)
        {
            ConsolePlayer.Print("Google+ button hidden");
        }
    }

    public void ChangePositionToDefault()
    {
        MoveTo(defaultX, defaultY);
    }

    public void ChangePositionToLeft()
    {
        MoveTo(0, defaultY);
    }

    void MoveTo(int newX, int newY)
    {
        x = newX;
        y = newY;
        if (isCreated)
        {
            Debug.Log("Google+ button moved to " + x + "," + y);
        }
    }
}
