/*
 * Keeps the local player's identity and online-match state in step with a web backend through form
 * POSTs made in coroutines, and exposes itself through a static instance. At start it signs in,
 * faking the sign-in in the editor, checks the email against the server and registers it if the
 * server does not know it. Matchmaking fetches the players whose status is InRoom and takes the
 * first one whose email is not the local one. It then marks both players as taken, starts polling
 * the opponent's message field and posts its own StartGame and StarProgress messages. A shared
 * error counter decides whether a failed request is retried or whether a generated offline
 * opponent takes the real one's place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlayerManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake with no duplicate check, so the last component to wake is the one other
	/// code reaches.
	/// </summary>
	public static PlayerManager instance;

	/// <summary>
	/// Posted as the player key by most requests. It is filled in Awake in the editor and in
	/// CheckIsUser elsewhere, and it stays null until then.
	/// </summary>
	private string email;
	/// <summary>
	/// The last value given to SetStatusTo, which UpdateStatus reads back through GetStatus when it
	/// builds its form.
	/// </summary>
	private string status;
	/// <summary>
	/// StartGame sets this to 2 on the side that learns of the match from a polled message; nothing
	/// here sets it for the side that made the match.
	/// </summary>
	public int playerNo;

	/// <summary>
	/// Backend endpoints: each coroutine posts a WWWForm to one of them and reads the reply text.
	/// </summary>
	private string checkUserLink				= "http://www.ludo-server.example/mobilegames/ludolive/checkuser.php";
	private string createUserLink				= "http://www.ludo-server.example/mobilegames/ludolive/insertuser.php";
	private string updateStatusLink				= "http://www.ludo-server.example/mobilegames/ludolive/updatestatus.php";
	private string userstatusInRoomLink			= "http://www.ludo-server.example/mobilegames/ludolive/getstatusofusers.php";
	private string updateOpponentLink			= "http://www.ludo-server.example/mobilegames/ludolive/updatestatusofoppenet.php";
	/// <summary>
	/// These two links are public and serialized, so a value stored on the component replaces the
	/// initializer; HideInInspector keeps only the first one out of the Inspector.
	/// </summary>
	[HideInInspector]
	public	string _msgcallbackLink				= "http://www.ludo-server.example/mobilegames/ludolive/msgcallback.php";
	public	string _msgcallbackUpdateLink		= "http://www.ludo-server.example/mobilegames/ludolive/msgcallbackUpdatelink.php";
	private string _resetallfieldsLink			= "http://www.ludo-server.example/mobilegames/ludolive/resetallfields.php";

	/// <summary>
	/// Counts consecutive failures across UpdateStatus, GetUserStatusWithInRoom and
	/// UpdateOpponentStatus, and any success there resets it to 0. At 0 the first and last of these
	/// retry once; at 1 or more they call LoadFakeUser instead.
	/// </summary>
	private int countConnectError;
	/// <summary>
	/// Guards StartGame so a polled StartGame message is handled once. UpdateOpponentStatus sets it
	/// before polling begins, so the side that made the match ignores StartGame replies.
	/// </summary>
	public bool isAlreadyStarted;
	#region Awake
	/// <summary>
	/// In the editor a fixed test identity is stored and sign-in is completed directly. Here `name`
	/// is the inherited Object.name, so assigning it renames the GameObject.
	/// </summary>
	void Awake () {
		if(Application.isEditor){
			GameData.SetName("Tester");
			GameData.SetEmail("tester@mail.example");
			email = GameData.GetEmail();
			name = GameData.GetName();		
		}
		instance = this;
		// On devices nothing in this class calls CallBackSignIn, so email stays unset until some
		// caller passes the signed-in identity to it.
		if(JGameServices.instance){
			JGameServices.instance.SignIn();
		}
		if(Application.isEditor){

			Debug.Log("is Editor");
			CallBackSignIn(email,name);
		}
	}
	#endregion
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Starts matchmaking; the outcome arrives later through the coroutine chain, not as a return
	/// value.
	/// </summary>
	public void ConnectWithPlayer(){
		StartCoroutine(GetUserStatusWithInRoom());
	}

	// Update is called once per frame
	void Update () {

	}
	#region CheckIsUser
	public void CallBackSignIn(string _email , string _name){
		StartCoroutine(CheckIsUser(_email,_name));
	}
	/// <summary>
	/// Stores the identity, except in the editor where Awake already did, refreshes the menu
	/// profile, then asks the server whether the email exists. A reply of exactly "0 results" leads
	/// to CreateUser, and a transport error restarts the whole check with no limit or delay. Any
	/// other reply counts as an existing account and ends the flow.
	/// </summary>
	IEnumerator CheckIsUser(string _email , string _name)
	{
		if(JNotificationNative.instance)
			JNotificationNative.instance.ToastMsg("Checking user");
		if(Application.isEditor){
		}else{
			email = _email;
			name = _name;
			GameData.SetEmail(email);
			GameData.SetName(name);
		}
		if(FindObjectOfType<Menu>()){
			FindObjectOfType<Menu>().UpdateProfile();
		}
		
		// Waiting zero seconds still yields, so the request goes out on a later frame.
		yield return new WaitForSeconds(0);
		WWWForm form = new WWWForm();
		form.AddField("emailPost", email);
		WWW www = new WWW(checkUserLink, form);		
		yield return www;
		string result = www.data;
		if (result == "0 results"){
			StartCoroutine(CreateUser());

		}else if(!string.IsNullOrEmpty(www.error)) {
			StartCoroutine(CheckIsUser(_email,_name));
		}	
		
	}
	/// <summary>
	/// Registers the current email and name, and only logs the reply. On error it starts itself
	/// again, with no limit or delay.
	/// </summary>
	IEnumerator CreateUser(){
		Debug.Log("Geting status");
		yield return new WaitForSeconds(0);
		WWWForm form = new WWWForm();
		form.AddField("emailPost", email);
		form.AddField("usernamePost", name);
		WWW www = new WWW(createUserLink, form);
		Debug.Log("Geting status");
		yield return www;
		string result = www.data;	
		Debug.Log (result);

		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log("Failed to connect trying again");
			StartCoroutine(CreateUser());
		}
		
	}
	#endregion


	#region UpdateStatus	
	
	/// <summary>
	/// Stores the status first, because UpdateStatus reads it through GetStatus when it builds the
	/// form.
	/// </summary>
	public void SetStatusTo(string _status){
		status = _status;
		StartCoroutine(UpdateStatus());
	}


	public string GetStatus(){
		return status;
	}


	/// <summary>
	/// Posts the local email and status. Trace: a first failure with the counter at 0 starts a
	/// retry and raises the counter to 1. If the retry also fails, the counter is 1, so
	/// LoadFakeUser runs and the counter becomes 2. A success puts it back to 0.
	/// </summary>
	IEnumerator UpdateStatus()
	{
		yield return new WaitForSeconds(0);
		WWWForm form = new WWWForm();
		form.AddField("myuserPost", GameData.GetEmail());
		form.AddField("statusPost", GetStatus());
		WWW www = new WWW(updateStatusLink, form);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			if(countConnectError <1){

				StartCoroutine(UpdateStatus());
			}else{
				LoadFakeUser();
				Debug.Log("Fake User");
			}	
			countConnectError ++;
			Debug.Log("ConnectionLost"+www.error);
		}else{
			countConnectError =0;
		}
	}

	/// <summary>
	/// Builds an offline opponent entirely on the client: a generated name, one-player mode, online
	/// type 0 and a star value near the local one, then tells the room manager the opponent is
	/// connected. Random.Range on ints excludes the upper bound, so the offset runs from -3 to 3;
	/// with 10 local stars the opponent gets 7 to 13.
	/// </summary>
	void LoadFakeUser(){
		GameData.SetOpponentName(SetFakeName());
		GameData.SetNPlayer(1);
		GameData.SetOnlineType(0);
		GameData.SetOpponentStarProgress(GameData.GetStarProgress() + Random.Range(-3,4));
		RoomMananger.instance.OnConnectedWithOpponent();
	}
	#endregion

	#region AutoSearch for other players
	/// <summary>
	/// Draws an integer from 0 to 99, since the int overload excludes 100, and returns the name
	/// listed under the matching case; otherwise it returns the initial value.
	/// </summary>
	string SetFakeName(){
		string playerName = "Bhalla";
		switch(Random.Range(0,100)){
		case 0:
			playerName = "Kartik";
			break;
		case 1:
			playerName = "ravi";
			break;
		case 2:
			playerName = "ali";
			break;
		case 3:
			playerName = "ali";
			break;
		case 4:
			playerName = "mazher";
			break;
		case 5:
			playerName = "prakas";
			break;
		case 6:
			playerName = "jacob";
			break;
		case 7:
			playerName = "mason";
			break;
		case 8:
			playerName = "arnav";
			break;
		case 9:
			playerName = "darshit";
			break;
		case 10:
			playerName = "faiyaz";
			break;
		case 11:
			playerName = "hansh9";
			break;
		case 12:
			playerName = "jayesh";
			break;
		case 13:
			playerName = "kiaan";
			break;
		case 14:
			playerName = "ojas";
			break;
		case 15:
			playerName = "sahil";
			break;
		case 16:
			playerName = "anayah";
			break;
		case 17:
			playerName = "jiyah";
			break;
		case 18:
			playerName = "okkk";
			break;
		case 19:
			playerName = "parish";
			break;
		case 20:
			playerName = "riyah";
			break;
		case 21:
			playerName = "sara";
			break;
		case 22:
			playerName = "zara";
			break;
		case 23:
			playerName = "misti001";
			break;
		case 24:
			playerName = "khushi";
			break;
		case 25:
			playerName = "khushi856";
			break;
		case 26:
			playerName = "kavya";
			break;
		case 27:
			playerName = "abby9090";
			break;
		case 28:
			playerName = "bai";
			break;
		case 29:
			playerName = "banu";
			break;
		case 30:
			playerName = "bella";
			break;
		case 31:
			playerName = "siraj";
			break;
		case 32:
			playerName = "ben10";
			break;
		case 33:
			playerName = "bheem";
			break;
		case 34:
			playerName = "fairy";
			break;
		case 35:
			playerName = "fan";
			break;
		case 36:
			playerName = "bodygard";
			break;
		case 37:
			playerName = "fedora";
			break;
		case 38:
			playerName = "fonda";
			break;
		case 39:
			playerName = "frankie";
			break;
		case 40:
			playerName = "hai50";
			break;
		case 41:
			playerName = "manhoor";
			break;
		case 42:
			playerName = "wagner";
			break;
		case 43:
			playerName = "wangu";
			break;
		case 44:
			playerName = "jabaz";
			break;
		case 45:
			playerName = "jac0214";
			break;
		case 46:
			playerName = "ravi001";
			break;
		case 47:
			playerName = "krishna";
			break;
		case 48:
			playerName = "kishan";
			break;
		case 49:
			playerName = "belson";
			break;
		case 50:
			playerName = "famous";
			break;
		case 51:
			playerName = "ghouse024";
			break;
		case 52:
			playerName = "abdul";
			break;
		case 53:
			playerName = "ahmed";
			break;
		case 54:
			playerName = "naseer";
			break;
		case 55:
			playerName = "gopal";
			break;
		case 56:
			playerName = "reddy00025";
			break;
		case 57:
			playerName = "billal";
			break;
		case 58:
			playerName = "virat";
			break;
		case 59:
			playerName = "bmw890";
			break;
		case 60:
			playerName = "kahil";
			break;
		case 61:
			playerName = "sathya";
			break;
		case 62:
			playerName = "kattapa";
			break;
		case 63:
			playerName = "raja8921";
			break;
		case 64:
			playerName = "santhiil";
			break;
		case 65:
			playerName = "kumar";
			break;
		case 66:
			playerName = "venki";
			break;
		case 67:
			playerName = "venkates";
			break;
		case 68:
			playerName = "kk";
			break;
		case 69:
			playerName = "ballu";
			break;
		case 70:
			playerName = "arka";
			break;
		case 71:
			playerName = "rao001";
			break;
		case 72:
			playerName = "bijjala";
			break;
		case 73:
			playerName = "sivagami";
			break;
		case 74:
			playerName = "rana";
			break;
		case 75:
			playerName = "tammannah";
			break;
		case 76:
			playerName = "nassar";
			break;
		case 77:
			playerName = "viraj";
			break;
		case 78:
			playerName = "shetty";
			break;
		case 79:
			playerName = "gorav";
			break;
		case 80:
			playerName = "aamair";
			break;
		case 81:
			playerName = "aliza";
			break;
		case 82:
			playerName = "simba";
			break;
		case 83:
			playerName = "mahe5621";
			break;
		case 84:
			playerName = "sesh";
			break;
		case 85:
			playerName = "rocky";
			break;
		case 86:
			playerName = "sohail";
			break;
		case 87:
			playerName = "soaib";
			break;
		case 88:
			playerName = "mahboob";
			break;
		case 89:
			playerName = "asif";
			break;
		case 90:
			playerName = "krinhna88";
			break;
		case 91:
			playerName = "wahed";
			break;
		case 92:
			playerName = "santosh";
			break;
		case 93:
			playerName = "david";
			break;
		case 94:
			playerName = "mike";
			break;
		case 95:
			playerName = "paninda";
			break;
		case 96:
			playerName = "juhe45";
			break;
		case 97:
			playerName = "keylo";
			break;
		case 98:
			playerName = "angry";
			break;
		case 99:
			playerName = "gamerz";
			break;
		case 100:
			playerName = "ffffffff";
			break;
		}
		return playerName;
	}
	
	#endregion
	#region CheckOnlineUsers
	/// <summary>
	/// Fetches the players whose status is InRoom and picks an opponent. The reply holds records
	/// separated by ';', and each record is read with GameData.GetDataValue for the Name:, Email:
	/// and Stars: keys. Empty pieces, such as the one after a trailing separator, are skipped. The
	/// first record whose email differs from the local one wins, so the player's own row is passed
	/// over.
	/// </summary>
	IEnumerator GetUserStatusWithInRoom()
	{
		Debug.Log("Geting status");
		yield return new WaitForSeconds(0);
		WWWForm form = new WWWForm();
		form.AddField("statusType", "InRoom");
		WWW www = new WWW(userstatusInRoomLink, form);
		Debug.Log("Geting status");
		yield return www;
		string result = www.data;
		Debug.Log(www.data);
		// This is checked before the error test: "0 results" ends the search without loading any
		// opponent, unlike a list that yields no match after filtering.
		if (result == "0 results"){
			Debug.Log( "No user Online Found");
			yield break;
		}
		// On a transport error both counter branches load a fake opponent. The counter still
		// rises, so a later UpdateStatus or UpdateOpponentStatus failure goes straight to the
		// fallback.
		if(!string.IsNullOrEmpty(www.error)) {
			if(countConnectError <1){

			LoadFakeUser();
			}else{
				LoadFakeUser();
				Debug.Log("LoadFakeUser");
			}	
			countConnectError ++;
			Debug.Log("ConnectionLost"+www.error);
			yield break;
		}else{
			countConnectError =0;
		}	
		
		
		string [] tabledata = result.Split(';');
		bool isFoundPlayer =false;
		for(int i = 0 ; i < tabledata.Length ; i++){
			if(tabledata[i].Length >0){
				string  nm = GameData.GetDataValue(tabledata[i],"Name:");
				string  em = GameData.GetDataValue(tabledata[i],"Email:");
				string  st = GameData.GetDataValue(tabledata[i],"Stars:");
				if(em != GameData.GetEmail()){
					isFoundPlayer =true;
					GameData.SetOpponentName(nm);
					GameData.SetOpponentEmail(em);
					int opponentStarProgress =0;
					// A missing Stars: value counts as 0; a non-numeric one makes int.Parse throw,
					// which stops the coroutine.
					if(string.IsNullOrEmpty(st)){
						opponentStarProgress = 0;
					}else{
						opponentStarProgress = int.Parse(st);
					}
					GameData.SetOpponentStarProgress(opponentStarProgress);
					Debug.Log( nm);
					Debug.Log( em);

					// Marks the local player Taken, then the opponent through
					// UpdateOpponentStatus; the two requests run as separate coroutines. The break
					// keeps only the first match.
					SetStatusTo("Taken");
					

					SetOpponentStatusToTaken();
					break;
				}
				Debug.Log( nm);
				Debug.Log( em);

			}
		}
		// Reached when every record was empty or carried the local email, for example when only
		// the player's own row came back.
		if(!isFoundPlayer){
			LoadFakeUser();
		}
		Debug.Log( result);
	}
	#endregion

	void SetOpponentStatusToTaken(){
		StartCoroutine(UpdateOpponentStatus());
	}
	/// <summary>
	/// Records the chosen opponent on the server, with the same retry-once-then-fake rule as
	/// UpdateStatus. On success it sets isAlreadyStarted, starts the poll and posts StartGame
	/// followed by the local name. It then waits half a second, posts StarProgress with the local
	/// stars, and only after that reports the connection to the room manager.
	/// </summary>
	IEnumerator UpdateOpponentStatus()
	{
		yield return new WaitForSeconds(0);
		Debug.Log("Geting status");
		yield return new WaitForSeconds(0);
		WWWForm form = new WWWForm();
		form.AddField("myemail", GameData.GetEmail());
		form.AddField("selectedUser", GameData.GetOpponentEmail());
		
		WWW www = new WWW(updateOpponentLink, form);
		
		Debug.Log("Geting status");
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			if(countConnectError <1){
				StartCoroutine(UpdateOpponentStatus());
			}else{
				LoadFakeUser();
				Debug.Log("Load Fake Connection");
			}	
			countConnectError ++;
			Debug.Log("ConnectionLost"+www.error);
			yield break;
		}else{
			countConnectError =0;
		}	
		isAlreadyStarted =true;
		StartCoroutine(GetMsgCallBack());
		UpdateMsgCallBackSelf("StartGame|"+GameData.GetName());
		yield return new WaitForSeconds(0.5f);
		UpdateMsgCallBackSelf("StarProgress|"+GameData.GetStarProgress());
		RoomMananger.instance.OnConnectedWithOpponent();
	}

	
	#region CallBack
	/// <summary>
	/// Polls the opponent's message field and, after acting on each reply, starts a new copy of
	/// itself at once, with no wait and no stop condition; errors also restart it. "None" means
	/// there is no message. A reply containing StartGame starts the match for this side, and one
	/// containing StarProgress updates the opponent's stars; both checks run, so one reply can
	/// trigger both.
	/// </summary>
	IEnumerator GetMsgCallBack(){
		WWWForm form = new WWWForm();
		form.AddField("opponentUserPost", GameData.GetOpponentEmail());
		
		WWW www = new WWW(_msgcallbackLink, form);
		yield return www;
		string result = www.data;
		
		if(!string.IsNullOrEmpty(www.error)) {
			StartCoroutine(GetMsgCallBack());
			Debug.Log("ConnectionLost"+www.error);
			yield break;
		}
		if(result == "None"){
			
		}else{
			if((result.Contains("StartGame"))){
				StartGame(result);
			}
			if(result.Contains("StarProgress")){
				SetOpponentStar(result);
			}
		}
		StartCoroutine(GetMsgCallBack());
	}
	/// <summary>
	/// The name is everything after the first '|': "StartGame|Tester" gives "Tester". With no '|',
	/// IndexOf returns -1, so the whole string is kept. This side becomes player 2 with opponent
	/// mode 1.
	/// </summary>
	void StartGame(string st ){
		if(isAlreadyStarted){
			return;
		}
		isAlreadyStarted =true;
		GameData.SetOpponent(1);
		string opponentName = st.Substring(st.IndexOf("|") + 1);
		GameData.SetOpponentName(opponentName);
		playerNo =2;
		RoomMananger.instance.OnConnectedWithOpponent();
	}
	/// <summary>
	/// Uses the same split as StartGame, so "StarProgress|7" stores 7; text after '|' that is not a
	/// plain integer makes int.Parse throw.
	/// </summary>
	void SetOpponentStar(string st){
		string value = st.Substring(st.IndexOf("|") + 1);
		GameData.SetOpponentStarProgress(int.Parse(value));
	}

	/// <summary>
	/// Posts to the local player's message field, which the opponent's poll reads, without waiting
	/// for the result; the overload with a delay waits before posting.
	/// </summary>
	public void UpdateMsgCallBackSelf(string st){
		StartCoroutine(UpdateMsgCallBack(st));
	}
	public void UpdateMsgCallBackSelf(string st , float waitFor){
		StartCoroutine(UpdateMsgCallBack(st,waitFor));
	}
	/// <summary>
	/// Posts the message under the local email. On error it starts a fresh attempt through the
	/// public wrapper and repeats until one succeeds.
	/// </summary>
	IEnumerator UpdateMsgCallBack(string st){
		Debug.Log("Updating "+st);
		WWWForm form = new WWWForm();
		form.AddField("myPost", email);
		form.AddField("callbackPost", st);
		WWW www = new WWW(_msgcallbackUpdateLink, form);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log("ConnectionLost");
			UpdateMsgCallBackSelf(st);

		}
	}
	/// <summary>
	/// A failed delayed post retries through the overload without a delay, so only the first
	/// attempt waits timeToWait.
	/// </summary>
	IEnumerator UpdateMsgCallBack(string st , float timeToWait){
		yield return new WaitForSeconds(timeToWait);
		Debug.Log("Updating "+st);
		WWWForm form = new WWWForm();
		form.AddField("myPost", email);
		form.AddField("callbackPost", st);
		WWW www = new WWW(_msgcallbackUpdateLink, form);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log("ConnectionLost");
			UpdateMsgCallBackSelf(st);
		}
	}
	#endregion
	#region  RESET STATUS

	public void ResetFields(){
		Debug.Log("Reseting fileds");
		StartCoroutine(ResetAllFields());
	}

	/// <summary>
	/// Posts the local email to the reset endpoint and only logs the reply; an error restarts the
	/// request with no limit.
	/// </summary>
	IEnumerator ResetAllFields()
	{
		yield return new WaitForSeconds(0);

		WWWForm form = new WWWForm();
		form.AddField("myPost", email);	
		WWW www = new WWW(_resetallfieldsLink, form);

		yield return www;
		Debug.Log(www.data);
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log("ConnectionLost");
			StartCoroutine(ResetAllFields());
		}
	}
	#endregion
}
