/*
 * Saves screenTexture as a timestamped PNG in persistent storage and shares it through Android.
 * Start writes the file, keeps getTexture's object across scene loads and calls a native static
 * ShareMeClick method with the current activity. ShareScreenshot runs as a coroutine. It waits for
 * the end of the frame, writes another PNG and, outside the editor, starts an ACTION_SEND intent
 * that carries the image, a text and a subject.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class WhatsUpShare : MonoBehaviour
{
		private bool isProcessing = false;
    private AndroidJavaClass jo;
    public GUIText getTexture;
    public Texture2D screenTexture;

	void Start() 
	{

       DontDestroyOnLoad(getTexture.gameObject);
		// EncodeToPNG needs screenTexture to be readable.
		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The name is precise only to the second, so two saves in the same second write the same
		// file.
		string destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);


	    AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");
	    AndroidJavaObject uriObject = Uri.CallStatic<AndroidJavaObject>("parse","file://"+destination);

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

 jo = new AndroidJavaClass("com.example.com.galrotor.sharefunda.MainActivity");
 jo.CallStatic("ShareMeClick", currentActivity);
	

    }
    void SpecialShare()
    { 


    }


	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// Waiting until the frame finishes rendering lets the texture be read after drawing
		// completes.
		yield return new WaitForEndOfFrame();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		string destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		Debug.Log(destination);
		File.WriteAllBytes(destination, dataToSave);

		// The Android calls are skipped in the editor, but the file is still written.
		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Play The Best Ball Game https://play.google.com/store/apps/details?id=com.galrotor.dutyarmysniper");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Play The Best Ball Game");
			// The image/png type lets the receiving apps treat the stream as an image.
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
                  

			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			// The intent is started directly, so Android picks or prompts for the app that
			// receives it.
			currentActivity.Call ("startActivity", intentObject);
		}

		isProcessing = false;
	}


}
