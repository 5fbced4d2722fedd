/*
 * Stretches the splash background to the screen, resets ComeFrom to "Null" and animates a loading
 * label. The Menu scene loads after four seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashLoader : MonoBehaviour
{
		public GUITexture bg;
		public Text loadingText;
		string loadingTexts="LOADING";
		string dots=".........";
		void Start ()
		{
				bg.pixelInset = new Rect (0, 0, Screen.width, Screen.height);
				StartCoroutine (LoadMenu ());
				PlayerPrefs.SetString ("ComeFrom", "Null");
				StartCoroutine (AnimateLoadingText ());
		}

		IEnumerator LoadMenu ()
		{
				yield return new WaitForSeconds (4);
				Application.LoadLevel ("Menu");
		}

		IEnumerator AnimateLoadingText ()
		{
				yield return new WaitForSeconds (0);
				// Shows LOADING plus zero to four dots, one step every 0.1 s, then starts a fresh
				// copy of itself.
				for (int i=0; i<5; i++) {
						loadingText.text=loadingTexts+dots.Substring(0,i);
						yield return new WaitForSeconds (0.1f);
				}
				StartCoroutine (AnimateLoadingText ());
		}
	
		void Update ()
		{
	
		}
}
