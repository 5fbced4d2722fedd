/*
 * Seeds PlayerPrefs with starting values on the first run only, when key FirstTim0 is 0 or unset.
 * The flag is written as 1 first, so later launches skip the whole block. Every NextTime and Time
 * key holds the current local time, while the four bonus times are spaced 0, 24, 48 and 72 hours
 * ahead.
 */
using UnityEngine;
using System;

public class PrefSetUpManager : MonoBehaviour {

    DateTime nextTime;
	void Awake() {
		// GetInt returns 0 for a missing key, so an unset key counts as a first run.
		if (PlayerPrefs.GetInt ("FirstTim0") <= 0)
        {
            PlayerPrefs.SetInt("FirstTim0", 1);
            PlayerPrefs.SetInt("Level", 1);
            // Stored with the current culture's ToString format, so any reader must parse the
            // value with the same culture.
            nextTime = System.DateTime.Now;
            PlayerPrefs.SetString("videoDiamondTime", nextTime.ToString());
            PlayerPrefs.SetString("videoMovesTime", nextTime.ToString());
            PlayerPrefs.SetInt("CurrentLive", 5);
            PlayerPrefs.SetInt("DiamondVideo", 1);
            PlayerPrefs.SetInt("videoMoves", 1);
            PlayerPrefs.SetString("RateTime", nextTime.ToString());
            PlayerPrefs.SetString("CurrentLiveTime", nextTime.ToString());
            PlayerPrefs.SetString("FreeLootNextTime", nextTime.ToString());
            PlayerPrefs.SetString("DailyLootNextTime", nextTime.ToString());
            PlayerPrefs.SetString("TrainingNextTime", nextTime.ToString());
            PlayerPrefs.SetString("FreePowerNextTime", nextTime.ToString());
            PlayerPrefs.SetString("FreeCoinsNextTime", nextTime.ToString());
            PlayerPrefs.SetString("FreeGemsNextTime", nextTime.ToString());
            PlayerPrefs.SetString("DailyChallengeNextTime", nextTime.ToString());
            // Example: a first run at 10:00 sets Bonus1 to 10:00 now, Bonus2 to 10:00 one day
            // later and Bonus4 to 10:00 three days later.
            TimeSpan bonusDelay = new TimeSpan(0, 0, 0);
            DateTime bonusTime = System.DateTime.Now + bonusDelay;
            PlayerPrefs.SetString("Bonus1NextTime", bonusTime.ToString());
            bonusDelay = new TimeSpan(24, 0, 0);
            bonusTime = System.DateTime.Now + bonusDelay;
            PlayerPrefs.SetString("Bonus2NextTime", bonusTime.ToString());
            bonusDelay = new TimeSpan(48, 0, 0);
            bonusTime = System.DateTime.Now + bonusDelay;
            PlayerPrefs.SetString("Bonus3NextTime", bonusTime.ToString());
            bonusDelay = new TimeSpan(72, 0, 0);
            bonusTime = System.DateTime.Now + bonusDelay;
            PlayerPrefs.SetString("Bonus4NextTime", bonusTime.ToString());
            // CurrentLives is a separate key from CurrentLive, which is set to 5 above.
            PlayerPrefs.SetInt("CurrentLives", 4);
            PlayerPrefs.SetInt("NoOfFreeLoot", 0);
            PlayerPrefs.SetInt("NoOfDailyLoot", 0);
            PlayerPrefs.SetInt("NoOfTraining", 0);
            PlayerPrefs.SetInt("FreeRewardCoins", 0);
            PlayerPrefs.SetInt("FreeRewardPower", 0);
            PlayerPrefs.SetInt("FreeRewardGems", 0);
            PlayerPrefs.SetInt("DailyChallenge", 0);
            PlayerPrefs.SetString("Sound", "On");
            PlayerPrefs.SetString("Music", "On");
        }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}





}
