/*
 * Shows the result screen after a multiplayer match. Start sets the player status, fixes the bet,
 * fills in names and star progress, and shows either the winner's or the loser's objects depending
 * on GameData.GetWinner. A coroutine then animates the prize moving to the winner's text and
 * refreshes the coin and note balances. OnBack returns to the menu after a loading delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RoomExitManager : MonoBehaviour {
	public Text coinsTxt;
	public Text noteTxt;
	public Text yourName;
	public Text opponentName;

	public GameObject[] winnerObj1;
	public GameObject[] winnerObj2;

	public GameObject animObjW1;
	public GameObject animObjW2;

	public Text priceText;
	public Text[] winnerCoinsText;
	int winner;

	public Text starMe, starOpponent;

	public GameObject loadingObj;

	// Use this for initialization
	void Start () {
			PlayerManager.instance.SetStatusTo ("Online");  //set in search mode

			// The bet is fixed at 500 before anything reads it, so the prize text shows 1000.
			GameData.SetBetting(500);
			priceText.text =""+(GameData.GetBetting ()*2);
			winner=GameData.GetWinner();
		
			yourName.text=GameData.GetName()+"";
			opponentName.text=GameData.GetOpponentName()+"";
			SetWinnerStuff ();

			starMe.text = "" + GameData.GetStarProgress();
			starOpponent.text = "" + GameData.GetOpponentStarProgress();
	}
	
	void UpdateCurrency()
	{
		coinsTxt.text=GameData.GetCoins()+"";
		noteTxt.text = GameData.GetNotes ()+"";
	}
	void SetWinnerStuff()
	{
		if(winner==1)
		{
			Debug.Log ("YOu is the winner");
			for(int i=0; i<winnerObj1.Length; i++)
			{
				winnerObj1[i].SetActive(true);
			}
			animObjW1.SetActive(true);
			// Only a winner value of 1 credits twice the bet; any other value shows the second set
			// of objects.
			GameData.SetCoins(GameData.GetCoins () + GameData.GetBetting()*2);
		}
		else
		{
			Debug.Log ("Oops Not you");
			for(int i=0; i<winnerObj2.Length; i++)
			{
				winnerObj2[i].SetActive(true);
			}
			animObjW2.SetActive(true);
		}
		StartCoroutine (ZeroOutPriceText ());
	}

	IEnumerator ZeroOutPriceText()
	{
		yield return new WaitForSeconds (0f);
		// With a bet of 500, i from 0 to 24 shows the prize falling 500 to 20 while the winner's
		// text rises 0 to 480. At i = 25 the prize reaches 0 and the loop stops. The winner's text
		// is indexed by the winner value.
		for (int i = 0; i < 100; i++) {
				int priceDec = GameData.GetBetting () - 20 * i;
				if (priceDec <= 0)
						break;
			
				priceText.text = "" + priceDec;
				winnerCoinsText[winner].text = "" + 20 * i;
				yield return new WaitForSeconds (.001F);
				
		}
		winnerCoinsText[winner].text = "" + (GameData.GetBetting () * 2);
		UpdateCurrency ();
		priceText.text = "";
			}

	// Update is called once per frame
	void Update () {
		
	}
	public void OnBack()
	{
		GameData.SetComeFrom ("Multiplayer");
		StartCoroutine (LoadHome ());
	}

	IEnumerator LoadHome()
	{
		loadingObj.SetActive (true);
		yield return new WaitForSeconds(3);
		SceneManager.LoadScene ("Menu");
	}


}
