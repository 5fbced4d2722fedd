/*
 * Runs the waiting room before a match. Start marks the player as in a room, shows the local
 * player's details, slides both player panels in, and asks PlayerManager to connect. When
 * PlayerManager calls OnConnectedWithOpponent, the opponent's details appear, SetBetting animates
 * both stakes into the pot, and LoadMatch opens the online or offline game scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RoomMananger : MonoBehaviour {
	public Text coinsTxt;
	public Text noteTxt;
	public Text priceText;

	public GameObject betCoins;
	public GameObject betPanel;

	public Text[] coinsMO;

	public Animator[] animCoins;

	public GameObject meObj;
	public GameObject opponentObj;

	public GameObject scroolView;

	/// <summary>
	/// Set in Awake so PlayerManager can reach this room to report the connection.
	/// </summary>
	public static RoomMananger instance;

	public Text myName;
	public Text opponentName;
	public Text starProgressMe, starProgressOp;

	// Use this for initialization
	void Awake () {
			instance = this;
	}

	void Start () 
	{
			PlayerManager.instance.SetStatusTo ("InRoom" + GameData.GetPlayOnType ());  //set in room mode

			myName.text = GameData.GetName ();
			starProgressMe.text = "" + GameData.GetStarProgress ();
			// A star progress of zero is shown as blank.
			if (GameData.GetStarProgress () == 0)
					starProgressMe.text = "";
			starProgressOp.text = "";
			opponentName.text = "";
			UpdateCurrency ();
			TweenRoom ();


			ConnectNow ();
	}

	void ConnectNow()
	{
			PlayerManager.instance.ConnectWithPlayer ();
	}
	IEnumerator SetBetting()
	{
			yield return new WaitForSeconds (0f);
		   	animCoins[0].enabled=true;
		   	animCoins[1].enabled=true;
		   	betPanel.SetActive(true);
		   	betCoins.SetActive(true);

			// With a bet of 500, both stake texts count down from 500 while the pot counts up. At
			// i = 25 the loop shows 0 and 1000 before breaking, and the pot text is then set to
			// twice the bet.
			for(int i=0; i<100;i++)
			{
				
					int priceToDec=GameData.GetBetting()-20*i;
					int priceToInc= GameData.GetBetting()+20*i;
				
					coinsMO[0].text=""+priceToDec;
					coinsMO[1].text=""+priceToDec;
					priceText.text=""+priceToInc;
					if(priceToDec<=0)break;
					yield return new WaitForSeconds (.001F);

			}
			priceText.text=""+(GameData.GetBetting()*2);
		    coinsMO[0].text="";
		    coinsMO[1].text="";
			StartCoroutine (LoadMatch ());
	}

	void UpdateCurrency()
	{
			coinsTxt.text=GameData.GetCoins()+"";
			noteTxt.text = GameData.GetNotes ()+"";
	
	}
	void TweenRoom()
	{
			//tween used here
			scroolView.SetActive (true);
			iTween.MoveTo(meObj,iTween.Hash("x",0,"islocal",true,"time",1,"delay",0,"easetype","spring"));
			iTween.MoveTo(opponentObj,iTween.Hash("x",0,"islocal",true,"time",1,"delay",0,"easetype","spring"));
			
	}
	public void OnConnectedWithOpponent()//this method is called by Playermanager
	{
			//Set values here
			myName.text = GameData.GetName ();
			opponentName.text = GameData.GetOpponentName ();
			starProgressOp.text = "" + GameData.GetOpponentStarProgress ();
			StartCoroutine (SetBetting ());
			scroolView.SetActive (false);
	}

	IEnumerator LoadMatch()
	{
			yield return new WaitForSeconds(2);

			// An online type of 1 loads the online game scene; every other value loads the offline
			// one.
			if(GameData.GetOnlineType()==1)
					SceneManager.LoadScene ("InGameOnline");
			else
					SceneManager.LoadScene ("InGameOffline");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
