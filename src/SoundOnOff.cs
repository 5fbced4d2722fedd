/*
 * Keeps a sound toggle button's sprite, the stored "Sound" preference and the global AudioListener
 * volume in step. Awake switches sound on the first time the app runs, marked by the
 * OneTimeSoundCheck flag, then applies the saved state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundOnOff : MonoBehaviour {
	public Sprite onTexture;
	public Sprite OffTexture;
	void Awake()
	{
		FirstTimeSoundOn();
		CheckSound ();
	}

	void FirstTimeSoundOn()
	{
		if (PlayerPrefs.GetInt ("OneTimeSoundCheck") == 0) { 
			Debug.Log ("SoundOn");
			PlayerPrefs.SetString ("Sound", "On");
			PlayerPrefs.SetInt ("OneTimeSoundCheck",1);
			AudioListener.volume=1;
		}
	}

	void CheckSound()
	{
		// Any value other than "On" counts as off.
		if (PlayerPrefs.GetString ("Sound") != "On") {
			AudioListener.volume=0;
			transform.GetComponent <Image>().sprite=OffTexture;
		} 
		else {
			AudioListener.volume=1;
			transform.GetComponent <Image>().sprite=onTexture;
		}
	}

	public void SwitchSound()
	{
		if(PlayerPrefs.GetString ("Sound")!="On")
		{
			transform.GetComponent <Image>().sprite=onTexture;
			Debug.Log("On");
			PlayerPrefs.SetString ("Sound","On");
			AudioListener.volume=1;
		}
		else 
		{
			AudioListener.volume=0;
			transform.GetComponent <Image>().sprite=OffTexture;
			PlayerPrefs.SetString ("Sound","Off");
			Debug.Log("Off");
		}
	}
}
