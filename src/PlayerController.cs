/*
 * Moves one game piece along its player's path of board waypoints and keeps its position in step
 * with a remote server. MoveByValue and MoveByValueOppenent store the step count and player.
 * MoveBy or MoveByOpponent then advances one waypoint per tween and calls itself again from the
 * tween's completion callback until no steps remain. StartUpdatingPosition starts one of two
 * server loops: a local piece keeps posting its position and path index, and an opponent piece
 * keeps polling and applying reported positions. The isMovingOpponent flag stops polled positions
 * from overriding an animated opponent move.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
	public int nPlayer;
	public PlayerRoot _root;
	public bool isOpponentMultiplayer;

	[HideInInspector]
	public string _turncallbackLink="http://www.ludo-server.example/mobilegames/ludolive/piececallbacklink.php";
	[HideInInspector]
	public string _piececallbackUpdateLink="http://www.ludo-server.example/mobilegames/ludolive/piececallbackUpdatelink.php";

	private Vector3 defaultScale;
	private Vector3 defaultPosition;
	public int listNo;

	private int currentPlayer;
	/// <summary>
	/// Index into the current player's waypoint array; 0 means the piece sits at its start position
	/// off the path.
	/// </summary>
	public int currentRootVal=0;
	private int currentMove;
	private bool isMovingOpponent;
	/// <summary>
	/// Name of the waypoint the piece occupies, passed to the managers' overlap checks.
	/// </summary>
	public string currentStepN;

	/// <summary>
	/// Index of the last waypoint: CanMoveable and ApplyPosition reject path indexes beyond it, and
	/// reaching it with no steps left triggers the winner check.
	/// </summary>
	private int maxMove=57;

	public void StartUpdatingPosition(bool isOpponent)
	{
		if(isOpponent)
		{
			StartCoroutine(GetPositionCallBack());
		}else
		{
			// The message is pipe-delimited key|value pairs, the same keys ApplyPosition reads
			// back on the opponent's side.
			UpdatePieceCallBackSelf("ptype|p"+listNo+"|PositionX|"+transform.localPosition.x+"|PositionY|"+transform.localPosition.y+"|PositionZ|"+transform.localPosition.z+"|Root|"+currentRootVal);
		}
	}

	/// <summary>
	/// Posts the opponent's email and this piece's id to an endpoint chosen by listNo. Each run
	/// ends by starting exactly one new run, after an error or after a reply, so polling continues
	/// with one request in flight at a time.
	/// </summary>
	IEnumerator GetPositionCallBack()
	{
		_turncallbackLink="http://www.ludo-server.example/mobilegames/ludolive/piececallbacklink"+listNo+".php";
		WWWForm form = new WWWForm ();		
		form.AddField ("opponentUserPost", GameData.GetOpponentEmail ());
		form.AddField ("piecePost", "p"+listNo+"");
		
		WWW www = new WWW (_turncallbackLink,form);
		yield return www;
		string st = www.data;
		string err = www.error;
		
		
		if (!string.IsNullOrEmpty (err)) {
			StartCoroutine(GetPositionCallBack());
			
			Debug.Log ("ConnectionLost" + err);
			yield break;
		}		
		// Any reply that is neither "None" nor contains "Position" is ignored, and polling
		// continues.
		if (st == "None") {
			//no value found so do nothing
		} else if(st.Contains("Position")){
			ApplyPosition(st);
		}
		
		StartCoroutine(GetPositionCallBack()); 
	}

	public void UpdatePieceCallBackSelf(string st)
	{
		StartCoroutine(UpdatePieceCallBack(st));
	}
	/// <summary>
	/// After each post finishes, whether it succeeded or not, the current position is sent again.
	/// The st argument therefore only shapes the first post; later posts always carry the live
	/// transform and path index.
	/// </summary>
	IEnumerator UpdatePieceCallBack(string st)
	{
		_piececallbackUpdateLink="http://www.ludo-server.example/mobilegames/ludolive/piececallbackUpdatelink"+listNo+".php";
		WWWForm form = new WWWForm ();		
		form.AddField ("myPost", GameData.GetEmail ());
		form.AddField ("piecePost", "p"+listNo+"");
		form.AddField ("callbackPost", st);
		
		WWW www = new WWW (_piececallbackUpdateLink,form);
		yield return www;
		
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log ("ConnectionLost");
		}
		//send update again
		UpdatePieceCallBackSelf("ptype|p"+listNo+"|PositionX|"+transform.localPosition.x+"|PositionY|"+transform.localPosition.y+"|PositionZ|"+transform.localPosition.z+"|Root|"+currentRootVal);
	}

	/// <summary>
	/// If Root is not an integer in 0..maxMove, or any coordinate fails TryParseCoordinate, the
	/// piece is left untouched. Otherwise position, scale and path index are replaced together.
	/// </summary>
	public void ApplyPosition(string st)
	{
		// Skips while an opponent move is animating, so a server position cannot jump the piece
		// mid-tween.
		if (isMovingOpponent)
						return;
		string dataPosiX=GameData.GetDataValue(st, "PositionX|") ;
		string dataPosiY=GameData.GetDataValue(st, "PositionY|" );
		string dataPosiZ=GameData.GetDataValue(st, "PositionZ|");
		string dataRoot=GameData.GetDataValue(st, "Root|");
		int root;
		float posX, posY, posZ;
		if (!int.TryParse(dataRoot, out root) || root < 0 || root > maxMove)
			return;
		if (!TryParseCoordinate(dataPosiX, out posX) || !TryParseCoordinate(dataPosiY, out posY) || !TryParseCoordinate(dataPosiZ, out posZ))
			return;

		//set transform position, scale, root
		transform.localPosition=new Vector3(posX,posY,posZ);

		// A nonzero path index means the piece is on the board, so it gets the small on-path scale
		// also used when leaving start. Index 0 restores the scale cached in Start.
		if (root != 0)
				transform.localScale = new Vector3(0.05f,0.05f,0.05f);
		else
						transform.localScale = defaultScale;

		if (currentRootVal != root) 
		{
			currentRootVal = root;
		}
	}

	/// <summary>
	/// float.TryParse can accept NaN and infinity, so these are rejected here before they reach
	/// transform.localPosition.
	/// </summary>
	private static bool TryParseCoordinate(string value, out float result)
	{
		if (!float.TryParse(value, out result))
			return false;
		return !float.IsNaN(result) && !float.IsInfinity(result);
	}

	// Use this for initialization
	void Start ()
	{
		// The path comes from whichever manager exists, with the offline manager checked first.
		// The default scale and position cached below are what SetToDefaultPostion returns to.
		if (GameManagerOffline.instance)
			_root = GameManagerOffline.instance.nplayer_root.GetComponent<PlayerRoot> ();
		else
			_root = GameManagerOnline.instance.nplayer_root.GetComponent<PlayerRoot> ();

		defaultScale = transform.localScale;
		defaultPosition = transform.localPosition;
	}

	public void MoveByValue(int moveByVal, int curntPlayer)
	{
		currentPlayer = curntPlayer;
		currentMove=moveByVal;
		MoveBy ();
	}

	public void MoveByValueOppenent(int moveByVal, int curntPlayer)
	{
		currentPlayer = curntPlayer;
		currentMove=moveByVal;
		MoveByOpponent ();
	}

	/// <summary>
	/// Sends the piece back to start: path index 0, no waypoint name, and a tween to the scale and
	/// position cached in Start.
	/// </summary>
	public void SetToDefaultPostion()
	{
		currentRootVal = 0;
		currentStepN = string.Empty;
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", defaultScale, "islocal", true, "speed", 1, "easetype", "linear"));
		iTween.MoveTo (gameObject, iTween.Hash ("x", defaultPosition.x, "y", defaultPosition.y, "z", defaultPosition.z, "islocal", true, "time", .15, "delay", 0, "easetype", iTween.EaseType.easeInSine));
	}

	void ResetIsMovingOpponent()
	{
		isMovingOpponent = false;
	}

	/// <summary>
	/// Runs the same step loop as MoveBy, but with 0.5 s tweens and no turn, winner or overlap
	/// callbacks. After the last step, isMovingOpponent stays true for 0.55 s, just longer than one
	/// tween; a refused move clears it at once.
	/// </summary>
	void MoveByOpponent()
	{
		isMovingOpponent = true; // When opponent move set it to true
		if (currentMove == 0) {
			Invoke("ResetIsMovingOpponent",.55f);
			return;
		}

		if (CanMoveable (currentMove) == false) {
			isMovingOpponent = false;
			return;
		}

		if (currentRootVal == 0 && currentMove != 6) {
			isMovingOpponent = false;
			return;
		}
		// Leaving start on a six moves only one waypoint: currentMove becomes 1 and then 0. For
		// example, index 0 with a roll of 6 ends at index 1.
		if (currentRootVal == 0 && currentMove == 6) {
			currentMove = 1;
			
		}
		currentMove--;

		if (currentRootVal == 0) //came from start
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (.05f, .05f, .05f), "islocal", true, "speed", .5, "easetype", "linear"));

		currentRootVal++;

		Vector3 tar = Vector3.zero;
		switch (currentPlayer) {
		case 1:
			tar = _root.p1root [currentRootVal].transform.localPosition;
			currentStepN = _root.p1root [currentRootVal].name;
			break;
		case 2:
			tar = _root.p2root [currentRootVal].transform.localPosition;
			currentStepN = _root.p2root [currentRootVal].name;
			break;
		case 3:
			tar = _root.p3root [currentRootVal].transform.localPosition;
			currentStepN = _root.p3root [currentRootVal].name;
			break;
		case 4:
			tar = _root.p4root [currentRootVal].transform.localPosition;
			currentStepN = _root.p4root [currentRootVal].name;
			break;
		}
		
		
		// The onComplete callback re-enters MoveByOpponent on this object when the tween ends,
		// which drives the next step.
		iTween.MoveTo (gameObject, iTween.Hash ("x", tar.x, "y", tar.y, "z", tar.z, "islocal", true, "time", .5, "delay", 0, "easetype", iTween.EaseType.easeInSine, "onComplete", "MoveByOpponent", "oncompletetarget", gameObject));
		
		StepSoundEffect ();
	}

	/// <summary>
	/// Each call advances one waypoint with a 0.15 s tween and re-enters through onComplete. When
	/// the steps run out, it checks for a winner if the piece is at maxMove, then checks for
	/// overlap. A refused move hands control back to the active manager instead.
	/// </summary>
	void MoveBy()
	{
		if (currentMove == 0) {
			if(currentRootVal == maxMove && GameManagerOffline.instance)
				GameManagerOffline.instance.CheckForWinner(nPlayer);
			
			if(currentRootVal == maxMove && GameManagerOnline.instance)
				GameManagerOnline.instance.CheckForWinner(nPlayer);
			
			
			CheckOverlapPlayer();
			
			return;
		}
		
		// The remaining step count is checked on every step, but the target index stays the same
		// because each step adds one and removes one.
		if (CanMoveable (currentMove) == false) {
			if(GameManagerOffline.instance)
				GameManagerOffline.instance.CallbackDice();
			else
				GameManagerOnline.instance.ChangeTurnByPlayerController();
			return;
		}
		
		if (currentRootVal == 0 && currentMove != 6) {
			if(GameManagerOffline.instance)
				GameManagerOffline.instance.CallbackDice();
			else
				GameManagerOnline.instance.ChangeTurnByPlayerController();
			return;
		}
		if (currentRootVal == 0 && currentMove == 6) {
			currentMove = 1;
			
		}
		currentMove--;
		
		if (currentRootVal == 0) //came from start
						iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (.05f, .05f, .05f), "islocal", true,"speed",1,"easetype","linear"));
		
		currentRootVal++;
		Vector3 tar = Vector3.zero;
		
		switch (currentPlayer) {
		case 1:
			tar = _root.p1root [currentRootVal].transform.localPosition;
			currentStepN = _root.p1root [currentRootVal].name;
			break;
		case 2:
			tar = _root.p2root [currentRootVal].transform.localPosition;
			currentStepN = _root.p2root [currentRootVal].name;
			break;
		case 3:
			tar = _root.p3root [currentRootVal].transform.localPosition;
			currentStepN = _root.p3root [currentRootVal].name;
			break;
		case 4:
			tar = _root.p4root [currentRootVal].transform.localPosition;
			currentStepN = _root.p4root [currentRootVal].name;
			break;
		}
		
		
		iTween.MoveTo (gameObject, iTween.Hash ("x", tar.x, "y", tar.y, "z", tar.z, "islocal", true, "time", .15, "delay", 0, "easetype", iTween.EaseType.easeInSine, "onComplete", "MoveBy", "oncompletetarget", gameObject));
		
		StepSoundEffect ();
	}
	
	//called in recursive function when this cube is ready to cut
	void CheckOverlapPlayer()
	{ 
		if (GameManagerOffline.instance)
			GameManagerOffline.instance.CheckOverLapPlayer (currentPlayer, currentStepN);
		if (GameManagerOnline.instance)
			GameManagerOnline.instance.CheckOverLapPlayer (currentPlayer, currentStepN);
	}
	
	/// <summary>
	/// A piece at start may only move on a six; otherwise the target index must not pass maxMove.
	/// For example, index 54 with a roll of 4 gives 58 and is refused, while index 52 with a roll
	/// of 5 gives exactly 57 and is allowed.
	/// </summary>
	public bool CanMoveable(int moveBy)
	{ 
		//condition just for avoiding error
		if (currentRootVal == 0 && moveBy != 6)
			return false;
		
		int testVal = currentRootVal + moveBy;
		if (testVal > maxMove)
			return false;
		
		return true;
	}

	/// <summary>
	/// Spawns the "Walk" resource prefab at the main camera's position and destroys it after one
	/// second.
	/// </summary>
	void StepSoundEffect()
	{
		GameObject obj = Instantiate (Resources.Load ("Walk")) as GameObject;
		obj.transform.position = Camera.main.transform.position;
		Destroy (obj,1);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
