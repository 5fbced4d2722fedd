// Stand-in for the native Google+ button plug-in (JGplusCaller): one button drawn over the game at a
// screen position, shown or hidden; state is "Show" or "Hide".
using UnityEngine;

public class JGplusCaller : MonoBehaviour
{
    public string state = "Hide";
    public bool isCreated;
    public int x, y;

    int defaultX, defaultY;

    public void CreateGPlusButton(int x, int y)
    {
        isCreated = true;
        defaultX = this.x = x;
        defaultY = this.y = y;
        state = "Show";
        ConsolePlayer.Print("Google+ button shown at " + x + "," + y);
    }

    public void ShoweButtons()
    {
        state = "Show";
        if (isCreated)
        {
            ConsolePlayer.Print("Google+ button shown");
        }
    }

    public void HideButtons()
    {
        state = "Hide";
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
