/*
 * While touching the collider named Board, this face writes its value into DiceHandler.dicePoint;
 * leaving any trigger plays its audio unless the root's audio is playing.
 */
using UnityEngine;

public class DicePoints : MonoBehaviour {
	public int dicePoint;
	bool isStay;
	void Start () {
	
	}
	
	void Update () {
	
	}
	void OnTriggerStay(Collider other)
	{
		if(other.name=="Board")
		{
			DiceHandler.dicePoint=dicePoint;
			isStay=true;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(!transform.root.GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
		isStay=false;
	}
}
