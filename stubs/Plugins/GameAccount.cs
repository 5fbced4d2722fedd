// Stand-in for the account signed in on the device (shared by the Facebook and Google Play Games
// stand-ins): the settings GAME_ACCOUNT_NAME and GAME_ACCOUNT_EMAIL name it; no email means no account.
using System;

internal static class GameAccount
{
    public static string Email
    {
        get { return (Environment.GetEnvironmentVariable("GAME_ACCOUNT_EMAIL") ?? string.Empty).Trim(); }
    }

    public static string Name
    {
        get
        {
            string name = (Environment.GetEnvironmentVariable("GAME_ACCOUNT_NAME") ?? string.Empty).Trim();
            if (name.Length == 0 && Email.Contains("@"))
            {
                name = Email.Substring(0, Email.IndexOf('@'));
            }
            return name;
        }
    }

    public static bool Exists
    {
        get { return Email.Length > 0; }
    }

    // A stable numeric id for the account (the same email always gives the same id).
    public static string IdOf(string email)
    {
        ulong hash = 14695981039346656037UL;
        foreach (char c in email.ToLowerInvariant())
        {
            hash ^= c;
            hash *= 1099511628211UL;
        }
        return (hash % 9000000000000000UL + 1000000000000000UL).ToString();
    }
}
