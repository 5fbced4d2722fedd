/*
 * Throws a physics die from a mouse swipe or a delayed computer click, and reports the rolled
 * value to whichever game manager exists once the die comes to rest. OnClick pushes and spins the
 * body, clears canClickable and stamps applyTime. Update then reports the static dicePoint once
 * the die's speed is exactly zero and the grace period has passed. A separate coroutine keeps
 * posting the die's local position and rotation to a web form.
 */
using UnityEngine;
using System;
using System.Collections;

public class DiceHandler : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other scripts reach the most recently awakened die through it.
	/// </summary>
	public static DiceHandler instance;
	Rigidbody rig;
	private Vector3 defaultRotation;
	/// <summary>
	/// Seconds a throw must age before zero speed counts as a finished roll, since the body can
	/// still read zero just after AddForce.
	/// </summary>
	private float nextTimeToApply=.2f;

	[HideInInspector]
	public
	string _piececallbackUpdateLink= "http://www.galrotor.example/mobilegames/ludolive/dicecallbackUpdatelink.php";
	/// <summary>
	/// Written by each face's DicePoints trigger, so it holds the face last seen touching the
	/// board.
	/// </summary>
	public static int dicePoint;
	bool canClickable=true;
	bool isApplied;
	float applyTime;
	Vector3 defaultPosition;
	public Material[] mat;
	public Material[] dotsMat;
	void Awake()
	{
		instance=this;
	}
	void Start () {
		defaultPosition=transform.position;
		defaultRotation=transform.eulerAngles;
		rig=GetComponent<Rigidbody>();
		applyTime=Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// isApplied latches so each throw is reported once; only OnClick clears it.
		if(rig.velocity.magnitude==0&&!isApplied&&Time.time>applyTime+nextTimeToApply&&!canClickable)
		{
			GetComponent<AudioSource>().Stop();
			isApplied=true;
			ApplyMoveToPlayer();

		}
		if(canClickable)
		{
			Swipe();
		}
	}
	void ApplyMoveToPlayer()
	{
		if(GameManagerOffline.instance)
		{
			GameManagerOffline.instance.ApplyMoveToPlayer(dicePoint);
		}
		if(GameManagerOnline.instance)
		{
			GameManagerOnline.instance.ApplyMoveToPlayer(dicePoint);
		}
	}
	public bool CanClickable {
		get {
			return canClickable;
		}
		set {
			canClickable = value;
		}
	}
	public void OnClickByComputer()
	{
		// After the 0.55 s wait, ClickWithDelay rechecks canClickable so no second throw starts.
		Invoke("ClickWithDelay",.55f);
	}
	void ClickWithDelay()
	{
		if(canClickable)
		OnClick(new Vector2(UnityEngine.Random.Range(-200,200),UnityEngine.Random.Range(-200,200)));
	}
	public void ChangeColorTo(int playerNo)
	{
		// Renderer.materials returns a copy, so it is edited and assigned back; playerNo indexes
		// both arrays.
		Material[] tempM=GetComponent<Renderer>().materials;
		tempM[0]=mat[playerNo];
		tempM[1]=dotsMat[playerNo];
		GetComponent<Renderer>().materials=tempM;
	}
	public void ChangePosTo(Vector3 pos)
	{
		transform.position=pos;
	}
	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;
	public void Swipe()
	{
		 // if left button pressed...
		if(Input.GetMouseButtonDown(0))
		{
			// ... set the startPos to the cursor's current position.
			firstPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		}
		
		
		// if left button released...
		if(Input.GetMouseButtonUp(0))
		{
			// ... set the endPos to be the cursor's position.
			secondPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			
			// create a vector from the first (x,y) and second (x,y) position.
			currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
			
			// normalize the 2d vector
			currentSwipe.Normalize();
			
			// swipe upwards
			if(currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
			{
				
			}
			// swipe down
			if(currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
			{
			}
			// swipe left
			if(currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			{
			}
			// swipe right
			if(currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			{
			}
			
			// The normalized swipe is scaled to length 400, so a straight right swipe gives (400,
			// 0); a tap or purely vertical swipe has x of 0 and throws nothing.
			if(currentSwipe.x!=0)
			{
				OnClick(new Vector2(currentSwipe.x*400,currentSwipe.y*400));
			}
		}
	}
	void OnClick(Vector2 force)
	{
		GetComponent<AudioSource>().Play();
		if(!rig.useGravity)
		{
			rig.useGravity=true;
		}
		// Swipe and ClickWithDelay stay blocked until CanClickable is set true again.
		canClickable=false;
		applyTime=Time.time;
		// The 2D vector maps to world X and Z with no vertical part.
		rig.AddTorque(new Vector3(force.x,0,force.y));
		rig.AddForce(new Vector3(force.x,0,force.y));
		isApplied=false;
	}
	void OnMouseDown()
	{
			
	}
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag=="Right")
		{
		}
	}
	public void UpdatePieceCallBackSelf()
	{
		StartCoroutine(UpdatePieceCallBack());
	}
	
	IEnumerator UpdatePieceCallBack()
	{
		
		// Pipe-delimited name and value pairs, the layout GameData.GetDataValue reads back with
		// keys such as "|PositionX|".
		string st="|PositionX|"+transform.localPosition.x+"|PositionY|"+transform.localPosition.y+"|PositionZ|"+transform.localPosition.z+"|RotationX|"+transform.localEulerAngles.x
			+"|RotationY|"+transform.localEulerAngles.y+"|RotationZ|"+transform.localEulerAngles.z;
		#region For spell + pos
		_piececallbackUpdateLink= "http://www.galrotor.example/mobilegames/ludolive/dicecallbackUpdatelink.php";
		WWWForm form = new WWWForm();
		form.AddField("myPost", GameData.GetEmail());
		form.AddField("callbackPost", st);
		#endregion
		
		WWW www = new WWW(_piececallbackUpdateLink,form);
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("ConnectionLost");
		
			
		}
		// The next post starts whether or not this one failed.
		UpdatePieceCallBackSelf();
	}

}
