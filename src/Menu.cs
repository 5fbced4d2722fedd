using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu: shows the player's name, keeps the tokens-per-player choice and starts a local
/// game or the online room.
/// </summary>
public class Menu : MonoBehaviour {
	public Text playerName;
	public Text tokensText;

	void Start ()
	{
		// GameManagerOffline shows playOn[GetPlayOnType()] and index 0 is unused, so an unset
		// choice (0) starts at 1 token.
		if (GameData.GetPlayOnType () == 0)
			GameData.SetPlayOnType (1);
		ShowTokens ();
		// Sign-in usually finishes in the Splash scene, before this menu exists.
		UpdateProfile ();
	}

	public void UpdateProfile()//called by PlayerManager
	{
		playerName.text = GameData.GetName ();
	}

	public void CallBackSignInFacebook()//called by JFacebook
	{
		playerName.text = GameData.GetName ();
		if (FindObjectOfType<SignInFacebook> ())
			FindObjectOfType<SignInFacebook> ().ChangeTextureTo (1);
	}

	public void SetTokens(int n)
	{
		GameData.SetPlayOnType (n);
		ShowTokens ();
	}

	void ShowTokens()
	{
		tokensText.text = "Tokens: " + GameData.GetPlayOnType ();
	}

	// 2, 3 or 4 players on this device; 1 plays against the computer.
	public void PlayOffline(int n)
	{
		GameData.SetNPlayer (n);
		GameData.SetOnlineType (0);
		SceneManager.LoadScene ("InGameOffline");
	}

	public void PlayOnline()
	{
		GameData.SetNPlayer (2);
		GameData.SetOnlineType (1);
		SceneManager.LoadScene ("Room");
	}
}
