// The Menu scene: player name, token count, local and online games, sound, rate, share,
// sign-in boxes, and the buttons that reach the persistent ad, billing and Facebook objects.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildMenu()
	{
		MainCamera();
		GameObject canvas = Canvas("MenuCanvas");

		Menu menu = Obj("Menu").AddComponent<Menu>();
		menu.playerName = Label("PlayerName", canvas);
		menu.tokensText = Label("TokensText", canvas);
		for (int n = 1; n <= 4; n++) {
			int tokens = n;
			Btn("Tokens" + n, canvas, () => menu.SetTokens(tokens));
		}
		for (int n = 2; n <= 4; n++) {
			int players = n;
			Btn("Local" + n + "Players", canvas, () => menu.PlayOffline(players));
		}
		Btn("Online", canvas, () => menu.PlayOnline());

		// Sound toggle: its Image shows the on or off sprite.
		Button sound = Btn("SoundOnOff", canvas, null);
		SoundOnOff soundOnOff = sound.gameObject.AddComponent<SoundOnOff>();
		soundOnOff.onTexture = Blank("soundOn");
		soundOnOff.OffTexture = Blank("soundOff");
		sound.onClick.AddListener(() => soundOnOff.SwitchSound());

		// Rate with its countdown (RateTime is set on first run).
		Button rate = Btn("Rate", canvas, null);
		RateCallHandler rateHandler = rate.gameObject.AddComponent<RateCallHandler>();
		AddTimer(rate.gameObject, "RateTime", "rate", Label("RateTimer", rate.gameObject));
		rate.onClick.AddListener(() => rateHandler.OnRateStarted());

		// Share with its countdown (on a first-run pref) and the screenshot share it starts.
		GameObject whatsUp = Obj("WhatsUpShare", null, false);
		WhatsUpShare whatsUpShare = whatsUp.AddComponent<WhatsUpShare>();
		whatsUpShare.getTexture = whatsUp.AddComponent<GUIText>();
		whatsUpShare.screenTexture = Tex("screenShot", 800, 1280);
		Button share = Btn("Share", canvas, null);
		NativeShareCallHandler shareHandler = share.gameObject.AddComponent<NativeShareCallHandler>();
		AddTimer(share.gameObject, "FreeCoinsNextTime", "share", Label("ShareTimer", share.gameObject));
		share.onClick.AddListener(() => { shareHandler.OnShareStarted(); whatsUp.SetActive(true); });

		// Sign-in boxes (pressed by position, bottom left, clear of MoreGameAction's boxes).
		SignInGoogle google = GuiTex("SignInGoogle", null, 0.02f, 0.02f, new Rect(0, 0, 100, 100)).gameObject.AddComponent<SignInGoogle>();
		google.signIn = Tex("signIn");
		google.signOut = Tex("signOut");
		google.GetComponent<GUITexture>().texture = google.signIn;
		SignInFacebook facebook = GuiTex("SignInFacebook", null, 0.16f, 0.02f, new Rect(0, 0, 100, 100)).gameObject.AddComponent<SignInFacebook>();
		facebook.signIn = Tex("signIn");
		facebook.signOut = Tex("signOut");
		facebook.GetComponent<GUITexture>().texture = facebook.signIn;

		// Persistent objects are looked up when the button is pressed.
		Btn("MoreGames", canvas, () => { if (JAdsHandler.instance) JAdsHandler.instance.ShowMoreGame(); });
		Btn("Exit", canvas, () => { if (JAdsHandler.instance) JAdsHandler.instance.ShowExitPage(); });
		Btn("RemoveAds", canvas, () => { if (JInApp.instance) JInApp.instance.PurchaseItem(1); });
		Btn("FacebookShare", canvas, () => { if (JFacebook.instance) JFacebook.instance.PostMsg(); });
		Btn("Invite", canvas, () => { if (JFacebook.instance) JFacebook.instance.OnInviteFriends(); });
		Btn("Gifts", canvas, () => { if (JFacebook.instance) JFacebook.instance.RequestGiftsWithUser(); });

		// Self-sizing title text and logo.
		GameObject title = Obj("TitleText");
		title.transform.localPosition = new Vector3(0.5f, 0.95f, 0);
		title.AddComponent<GUIText>().text = "LUDO";
		title.AddComponent<SelfGuitTextSizer>().sizeVal = 24;
		GameObject logo = GuiTex("Logo", null, 0.35f, 0.88f, new Rect(0, 0, 64, 64)).gameObject;
		logo.AddComponent<SelfTextureSizers>().sizeS = new Vector2(200, 100);
	}

	// A SubTimer showing "{0}" (the time left on prefString) on label once a second.
	static SubTimer AddTimer(GameObject go, string prefString, string key, Text label)
	{
		SubTimer timer = go.AddComponent<SubTimer>();
		timer.prefString = prefString;
		timer.dicKeyType = key;
		timer.keys = new string[] { key };
		timer.text = "{0}";
		timer.updateDelay = 1;
		timer.timeText = new TextMesh[0];
		timer.timeTextUI = label;
		return timer;
	}
}
