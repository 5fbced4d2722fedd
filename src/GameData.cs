/*
 * Static helpers that store player, opponent, match and currency values in PlayerPrefs, plus a
 * parser for pipe-delimited strings like the one DiceHandler posts. Each value lives under its own
 * fixed key. A getter for a key never set returns the PlayerPrefs default, 0 or an empty string,
 * so an unset value looks the same as a stored zero.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

	public static string GetDataValue (string data, string index)
	{
	
		// Takes the text after the first match of index up to the next '|', e.g. "|A|5|B|6" with
		// "|A|" gives "5"; with no match it gives "".
		int at = data.IndexOf (index);
		// A key that is not found gives an empty string rather than an exception.
		if (at < 0)
			return string.Empty;
		// The result starts right after the key, so a key at the very end yields an empty string.
		string value = data.Substring (at + index.Length);
		if (value.Contains ("|")) {
			// The last field has no closing pipe and runs to the end: "|RotationZ|90" with
			// "|RotationZ|" gives "90".
			value = value.Remove (value.IndexOf ("|"));
		}
		return value;
	}

	/// <summary>
	/// Integer settings share one pattern: a Set writes the key and the matching Get reads it back.
	/// </summary>
	public static void SetOnlineType(int val)
	{
		PlayerPrefs.SetInt ("OnlineType",val);
	}
	public static int GetOnlineType()
	{
		return  PlayerPrefs.GetInt ("OnlineType");
	}

	public static void SetPlayOnType(int val)
	{
		PlayerPrefs.SetInt ("PlayOnType",val);
	}

	public static int GetStarProgress()
	{
		return PlayerPrefs.GetInt ("StarProgress");
	}
	public static void SetStarProgress(int val)
	{
		PlayerPrefs.SetInt ("StarProgress",val);
	}
	
	public static void SetOpponentStarProgress(int val)
	{
		PlayerPrefs.SetInt ("OppStarProgress",val);
	}
	public static int GetOpponentStarProgress()
	{
		return PlayerPrefs.GetInt ("OppStarProgress");
	}
	
	
	public static int GetPlayOnType()
	{
		return  PlayerPrefs.GetInt ("PlayOnType");
	}
	public static void SetNPlayer(int val)
	{
		PlayerPrefs.SetInt ("NPlayer",val);
	}
	public static int GetNPlayer()
	{
		return PlayerPrefs.GetInt ("NPlayer");
	}
	/// <summary>
	/// SplashLoader writes this same key directly with "Null" at startup.
	/// </summary>
	public static void SetComeFrom(string val)
	{
		PlayerPrefs.SetString ("ComeFrom",val);
	}
	public static string ComeFrom()
	{
		return PlayerPrefs.GetString ("ComeFrom");
	}
	
	public static string GetOpponentName()
	{
		return PlayerPrefs.GetString ("OpponentName");
	}
	public static void SetOpponentName(string val)
	{
		PlayerPrefs.SetString ("OpponentName",val);
	}
	/// <summary>
	/// Kept apart from the opponent's name and email, which are stored as strings under their own
	/// keys.
	/// </summary>
	public static int GetOpponent()
	{
		return PlayerPrefs.GetInt ("Opponent");
	}
	public static void SetOpponent(int val)
	{
		PlayerPrefs.SetInt ("Opponent",val);
	}
	public static string GetOpponentEmail()
	{
		return PlayerPrefs.GetString ("OpponentEmail");
	}
	public static void SetOpponentEmail(string val)
	{
		PlayerPrefs.SetString ("OpponentEmail",val);
	}
	
	public static void SetWinner(int val)
	{
		PlayerPrefs.SetInt ("Winner",val);
	}
	public static int GetWinner()
	{
		return PlayerPrefs.GetInt ("Winner");
	}
	
	public static void SetEmail(string val)
	{
		PlayerPrefs.SetString ("Email",val);
	}
	public static string GetEmail()
	{
		return PlayerPrefs.GetString ("Email");
	}
	public static void SetName(string val)
	{
		PlayerPrefs.SetString ("Name",val);
	}
	public static string GetName()
	{
		return PlayerPrefs.GetString ("Name");
	}
	
	/// <summary>
	/// The values are stored as given; nothing here checks the range of the bet or coin count.
	/// </summary>
	public static void SetBetting(int val)
	{
		PlayerPrefs.SetInt ("Betting",val);
	}
	public static int GetBetting()
	{
		return PlayerPrefs.GetInt ("Betting");
	}
	public static void SetCoins(int val)
	{
		PlayerPrefs.SetInt ("Coins",val);
	}
	public static int GetCoins()
	{
		return PlayerPrefs.GetInt ("Coins");
	}
	
	public static void SetNotes(int val)
	{
		PlayerPrefs.SetInt ("Notes",val);
	}
	public static int GetNotes()
	{
		return PlayerPrefs.GetInt ("Notes");
	}
}
