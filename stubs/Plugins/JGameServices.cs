// Stand-in for the Google Play Games plug-in (JGameServices): signs in the device's account named by
// GAME_ACCOUNT_NAME and GAME_ACCOUNT_EMAIL, unlocks the achievement and submits scores while signed in.
using System.Collections.Generic;
using UnityEngine;

public class JGameServices : MonoBehaviour
{
    public static JGameServices instance;

    const string achievementId = "achievement_level_completed";
    const string leaderboardId = "leaderboard_stars";

    public List<string> unlockedAchievements = new List<string>();
    public int lastScore;

    bool isSignedIn;
    string email = string.Empty;
    string userName = string.Empty;

    void Awake()
    {
        instance = this;
    }

    public void SignIn()
    {
        if (!GameAccount.Exists)
        {
            ConsolePlayer.Print("Google Play Games: sign-in failed (no account on this device)");
            return;
        }
        isSignedIn = true;
        email = GameAccount.Email;
        userName = GameAccount.Name;
        ConsolePlayer.Print("Google Play Games: signed in as " + userName + " (" + email + ")");

        if (PlayerManager.instance)
        {
            PlayerManager.instance.CallBackSignIn(email, userName);
        }
        if (EarningHandler.instance)
        {
            EarningHandler.instance.StartCoroutine(EarningHandler.instance.CheckUser(email));
        }
        SignInGoogle button = FindObjectOfType<SignInGoogle>();
        if (button)
        {
            button.ChangeTextureTo(1);
        }
    }

    public void SignOut()
    {
        if (isSignedIn)
        {
            ConsolePlayer.Print("Google Play Games: signed out");
        }
        isSignedIn = false;
        email = string.Empty;
        userName = string.Empty;
        SignInGoogle button = FindObjectOfType<SignInGoogle>();
        if (button)
        {
            button.ChangeTextureTo(0);
        }
    }

    public bool isAlreadyConnected()
    {
        return isSignedIn;
    }

    public string getEmailId()
    {
        return email;
    }

    public void UnLockAch()
    {
        if (!isSignedIn)
        {
            Debug.Log("Google Play Games: not signed in, achievement not unlocked");
            return;
        }
        if (unlockedAchievements.Contains(achievementId))
        {
            return;
        }
        unlockedAchievements.Add(achievementId);
        ConsolePlayer.Print("Google Play Games: achievement unlocked: " + achievementId);
    }

    public void submitScore(int score)
    {
        if (!isSignedIn)
        {
            Debug.Log("Google Play Games: not signed in, score not submitted");
            return;
        }
        lastScore = score;
        ConsolePlayer.Print("Google Play Games: score " + score + " submitted to " + leaderboardId);
    }
}
