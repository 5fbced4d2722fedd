using UnityEngine;

public class PlayerRoot : MonoBehaviour
{
	public GameObject[] rootsDirection;
	
	/// <summary>
	/// Each path is indexed by a piece's root value; moves read indices 1 to 57.
	/// </summary>
	public GameObject[] p1root;
	public GameObject[] p2root;
	public GameObject[] p3root;
	public GameObject[] p4root;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
