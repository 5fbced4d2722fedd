using UnityEngine;

public class SelfGuitTextSizer : MonoBehaviour
{

	private GUIText thisText;
	public int sizeVal = 24;

	// Use this for initialization
	void Awake ()
	{
		thisText = GetComponent<GUIText> ();
	}

	void Start ()
	{
		// Integer division: 1080 / 24 gives 45. A sizeVal of 0 throws.
		thisText.fontSize = Screen.width / sizeVal;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
