// The Splash scene: loading screen, first-run settings, and the objects that live through every
// scene (they keep themselves with DontDestroyOnLoad; Splash is loaded once).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildSplash()
	{
		MainCamera();

		// First-run settings before anything reads them.
		Obj("PrefSetUpManager").AddComponent<PrefSetUpManager>();

		GameObject canvas = Canvas("SplashCanvas");
		SplashLoader loader = Obj("SplashLoader").AddComponent<SplashLoader>();
		loader.bg = GuiTex("SplashBg", null, 0, 0, new Rect(0, 0, 800, 1280));
		loader.loadingText = Label("LoadingText", canvas, "LOADING");

		BuildServices();
		BuildAdsHandler();
		BuildMoreGameAction();
	}

	// Ads, analytics, notifications, sign-in, billing, earnings and the online player: one object
	// kept by JAdController's DontDestroyOnLoad. JGameServices comes before PlayerManager, whose
	// Awake signs in through it.
	static void BuildServices()
	{
		GameObject go = Obj("JAdController");
		go.AddComponent<JGoogleAnalytics>();
		go.AddComponent<JGoogleDll>();
		go.AddComponent<ChartboostExample>();
		go.AddComponent<JGplusCaller>();
		go.AddComponent<JNotificationNative>();
		go.AddComponent<JAdController>();
		go.AddComponent<JUnityAds>();
		go.AddComponent<EarningHandler>();
		go.AddComponent<JGameServices>();
		go.AddComponent<JFacebook>();
		go.AddComponent<JInApp>();
		go.AddComponent<PlayerManager>();
	}

	// Big ad, small ad, more games and exit page, shown on their own canvas and camera.
	static void BuildAdsHandler()
	{
		GameObject go = Obj("JAdsHandler");
		JAdsHandler handler = go.AddComponent<JAdsHandler>();
		BigAd2017 bigAd2017 = go.AddComponent<BigAd2017>();
		SmallAd2017 smallAd2017 = go.AddComponent<SmallAd2017>();
		MoreGame2017 moreGame2017 = go.AddComponent<MoreGame2017>();
		go.AddComponent<JGplusCaller>();

		GameObject canvasObj = Canvas("Canvas_Ads", go);
		handler.canvas_Ads = canvasObj.GetComponent<Canvas>();
		handler.canvas_Ads.enabled = false;

		GameObject camObj = Obj("Camera_Ads", go, false);
		camObj.AddComponent<Camera>().depth = 10;
		handler.camera_Ads = camObj;

		// Exit page: the first more-game picture (MoreGame2017.exitPic) and a way back.
		GameObject exitPage = UiObj("ExitPage", canvasObj, false);
		handler.exitPage = exitPage;
		moreGame2017.exitPic = Btn("ExitPic", exitPage, null).GetComponent<Image>();
		Btn("ExitPageMoreGames", exitPage, () => handler.ShowMoreGame());
		Btn("ExitPageClose", exitPage, () => handler.HideAll());

		// Big ad: BigAd2017 clones MObj (with its Image child) once per ad picture beside it and
		// shows one of them with the page. The clones are filled with GetComponentInChildren,
		// which finds nothing under an inactive object, so they live in an active holder (drawn
		// only while the ads canvas is enabled).
		GameObject bigAd = UiObj("BigAd", canvasObj, false);
		handler.bigAd = bigAd;
		GameObject bigAdPics = UiObj("BigAdPics", canvasObj);
		GameObject mObj = UiObj("MObj", bigAdPics);
		Picture("MObjPic", mObj);
		bigAd2017.MObj = mObj;
		GameObject holders = Obj("BigAdTextures", go);
		bigAd2017.GuiTextuerHolder = GuiTex("GuiTextuerHolder", holders, 0, 0, new Rect(0, 0, 0, 0), false).gameObject;
		Btn("BigAdPic", bigAd, () => bigAd2017.OnClickAble());
		Btn("BigAdClose", bigAd, () => handler.OnCloseBigAd());

		// Small ad: its picture is a button that MoreGame2017 and SmallAd2017 point at a game.
		GameObject smallAd = UiObj("SmallAd", canvasObj, false);
		handler.smallAd = smallAd;
		smallAd2017.adPic = Btn("SmallAdPic", smallAd, null).GetComponent<Image>();
		Btn("SmallAdClose", smallAd, () => smallAd2017.Close());

		// More games: MoreGame2017 clones the inactive button template once per game.
		GameObject moreGamePage = UiObj("MoreGamePage", canvasObj, false);
		moreGame2017.moreGameButton = Btn("MoreGameButton", moreGamePage, null, false).gameObject;
		GameObject moreGameClose = Btn("MoreGameClose", canvasObj, () => handler.HideAll(), false).gameObject;
		handler.moreGameContent = new GameObject[] { moreGamePage, moreGameClose };

		// Always-present buttons for the handler's pages (the menus also reach them).
		GameObject bar = UiObj("AdsButtons", go);
		Btn("ShowMoreGame", bar, () => handler.ShowMoreGame());
		Btn("ShowExitPage", bar, () => handler.ShowExitPage());
		Btn("ShowBigAd", bar, () => handler.ShowCBigAds());
		Btn("HideAds", bar, () => handler.HideAll());
	}

	// The older more-games page drawn with GUITextures that MoreGameAction checks for presses.
	// Layout (pixels of the 800 x 1280 screen): the game pictures fill y 200..1110 (the script
	// sizes and places them after loading), the close box sits at the top right, the exit-page
	// picture at the bottom middle; the Menu's sign-in boxes sit at the bottom left.
	static void BuildMoreGameAction()
	{
		GameObject go = Obj("MoreGameAction");
		MoreGameAction action = go.AddComponent<MoreGameAction>();
		// This game's id in the more-games list: its slot shows the list's sixth game instead.
		action.packId = "exampleludo";

		GameObject page = Obj("MoreGameP", go, false);
		action.MoreGameP = page;
		action.bgMoreGame = GuiTex("bgMoreGame", page, 0, 0, new Rect(0, 0, 800, 1280));
		action.titleMoreGame = GuiTex("titleMoreGame", page, 0.3f, 0.9f, new Rect(0, 0, 309, 35));
		action.closeMoregame = GuiTex("closeMoregame", page, 0.88f, 0.92f, new Rect(0, 0, 72, 72));
		action.moregameJoystic = GuiTex("moregameJoystic", page, 0.02f, 0.92f, new Rect(0, 0, 98, 61));
		action.wifiNoTconnectGui = GuiTex("wifiNoTconnectGui", page, 0.23f, 0.36f, new Rect(0, 0, 426, 363));
		action.wifiNoTconnectGui.enabled = false;

		// Five pictures as the script lays out five games; slots 5..7 only hold textures.
		Vector2[] pos = {
			new Vector2(0.3f, 0.6f), new Vector2(0.14f, 0.38f), new Vector2(0.6f, 0.38f),
			new Vector2(0.14f, 0.17f), new Vector2(0.6f, 0.17f)
		};
		action.Moregame = new GUITexture[8];
		for (int i = 0; i < 8; i++) {
			if (i < 5) {
				float size = i == 0 ? 320 : 200;
				action.Moregame[i] = GuiTex("Moregame" + (i + 1), page, pos[i].x, pos[i].y, new Rect(0, 0, size, size));
			} else {
				action.Moregame[i] = GuiTex("Moregame" + (i + 1), page, -1, -1, new Rect(0, 0, 0, 0), false);
			}
		}

		GameObject exitPage = Obj("MoreGameExitPage", go, false);
		action.ExitPage = exitPage;
		action.exitMoreGame = GuiTex("exitMoreGame", exitPage, 0.35f, 0.02f, new Rect(0, 0, 250, 100), false);
		action.CommonOBj = Obj("CommonOBj", go);

		GameObject canvas = Canvas("MoreGameActionCanvas", go);
		Btn("OpenMoreGame", canvas, () => action.OpenMoreGame());
		Btn("ShowExitPageByOther", canvas, () => action.ShowExitPageByOther());
	}
}
