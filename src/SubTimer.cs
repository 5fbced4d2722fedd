/*
 * Shows a countdown to a deadline stored as a date string in PlayerPrefs under prefString.
 * Initialize registers a formatter under dicKeyType. UpdateLabel calls the formatter for each
 * entry of keys, using emptyText for any unknown key, and passes the results as arguments to the
 * format string text. The result is written to each of the three text targets that is set. When
 * the deadline passes, GainSomethingByTime is sent to this object; if shouldContinuToNextTime is
 * set, a new deadline is saved hoursToGo, minuteToGo and secondsToGo ahead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SubTimer : MonoBehaviour
{
#region struct
		public delegate string lootWord ();

		public Dictionary<string,lootWord> lootWords=new Dictionary<string, lootWord> ();

		void Start ()
		{
				
		}
#endregion
		public TextMesh[] timeText;
		public Text timeTextUI;
		public GUIText timeTextGui;
		public string prefString;
		public string dicKeyType;
		bool initialized;
 
		public float updateDelay= 0.0f;
		public bool isbyValue= false;
		public string text;
		public string emptyText=string.Empty;
		public string[] keys;
 
		float lastTime;

		public bool isDone=true;
		public bool shouldContinuToNextTime=false;
		public int secondsToGo;
		public int minuteToGo=30;
		public int hoursToGo=0;

		void Awake ()
		{
				if (!initialized) {
						Initialize ();
				}
		}
		void Initialize ()
		{
				lootWords.Add (dicKeyType, delegate {
						// The stored string is parsed with the current culture, matching the
						// DateTime.ToString used to save it in StartNextTime.
						System.TimeSpan timeLeft=System.Convert.ToDateTime(PlayerPrefs.GetString(prefString))-System.DateTime.Now;
						if(timeLeft.TotalSeconds<=0)
						{
								if(shouldContinuToNextTime)
								{
										Debug.Log("Sala yah ku update hora");

									
										System.TimeSpan period = new System.TimeSpan(hoursToGo, minuteToGo, secondsToGo);
										System.DateTime nextTime = System.DateTime.Now+period;
										PlayerPrefs.SetString(prefString, nextTime.ToString());
			
										UpdateStuff();
								}
								else
								{

										// No new deadline is stored here, so each later refresh
										// sends the message again.
										UpdateStuff();
								}
								return emptyText;
						}
						// For example, 2 days 3 hours shows "2 Days", 1 h 5 min 9 s shows
						// "01:05:09", and 4 min 7 s shows "04:07".
						if(timeLeft.Days>0)
							return timeLeft.Days + " Days";
						if(timeLeft.Hours>0)
							return string.Format("{0:00}:{1:00}:{2:00}",timeLeft.Hours,timeLeft.Minutes,timeLeft.Seconds);
						return string.Format("{0:00}:{1:00}",timeLeft.Minutes,timeLeft.Seconds);
				});
				initialized=true;
		}
void StartNextTime()
{
	System.TimeSpan period = new System.TimeSpan(hoursToGo, minuteToGo, secondsToGo);
	System.DateTime nextTime = System.DateTime.Now+period;
	PlayerPrefs.SetString(prefString, nextTime.ToString());
}
		void UpdateLabel ()
		{
				object[] values=new object[keys.Length];
				for (int i=0; i<keys.Length; i++) {
						if (lootWords.ContainsKey (keys [i])) {
								values [i] = lootWords [keys [i]] ();
						} else {
								values [i] = emptyText;
						}
				}

				if(timeText.Length > 0) {
			for(int i =0 ; i < timeText.Length ; i++)
				timeText[i].text = string.Format(text, values);
		}

		if(timeTextGui)
		{
			timeTextGui.text=string.Format(text, values);
		}
		if(timeTextUI)
		{
			timeTextUI.text = string.Format(text, values);
		}

		}
		void Update ()
		{
				// An updateDelay of zero or less disables refreshing.
				if (updateDelay <= 0.0f)
					return;
				if (lastTime + updateDelay > Time.unscaledTime)
					return;
				// Unscaled time keeps the countdown running while the game's time scale is zero.
				lastTime = Time.unscaledTime;
		
				UpdateLabel();		
		}
void UpdateStuff()
{
	SendMessage("GainSomethingByTime",SendMessageOptions.DontRequireReceiver);
}
}
