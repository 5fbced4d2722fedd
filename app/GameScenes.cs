// The game scenes InGameOffline (GameManagerOffline) and InGameOnline (GameManagerOnline): one
// builder makes the board, the tokens, the die and the pages; each scene wires its manager.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// What a game manager's inspector fields point at.
	class GameParts
	{
		public GameObject[] playOn;
		public GameObject nplayer_root;
		public Camera diceCam;
		public Text p1Percent, p2Percent, p3Percent, p4Percent;
		public Image[] playerTimerFilled;
		public GameObject[] playerTimer_Obj;
		public Text messageBoxText;
		public GameObject[] maddle;
		public Text[] maddleTxt;
		public Text[] winner_LC_4, winner_LC_3, winner_LC_2;
		public GameObject levelcompleted_Page, NplayBoard_4, NplayBoard3, NplayBoard_2;
		public GameObject loadingObj;
		public GameObject pause_Page;
	}

	// The handlers a manager offers to the tokens and the buttons.
	class GameHandlers
	{
		public Action<PlayerController> onToken;
		public Action onPause, onRematch, onHome, onMoreGames;
	}

	static void BuildInGameOffline()
	{
		GameManagerOffline manager = Obj("GameManager").AddComponent<GameManagerOffline>();
		GameParts p = BuildGame(new GameHandlers {
			onToken = token => GameManagerOffline.instance.ApplyMoveByPlayer(token),
			onPause = () => GameManagerOffline.instance.OnPause(),
			onRematch = () => GameManagerOffline.instance.OnRematch(),
			onHome = () => GameManagerOffline.instance.OnHome(),
			onMoreGames = () => GameManagerOffline.instance.OnMoreGames()
		});
		manager.playOn = p.playOn;
		manager.nplayer_root = p.nplayer_root;
		manager.diceCam = p.diceCam;
		manager.p1Percent = p.p1Percent;
		manager.p2Percent = p.p2Percent;
		manager.p3Percent = p.p3Percent;
		manager.p4Percent = p.p4Percent;
		manager.playerTimerFilled = p.playerTimerFilled;
		manager.playerTimer_Obj = p.playerTimer_Obj;
		manager.messageBoxText = p.messageBoxText;
		manager.maddle = p.maddle;
		manager.maddleTxt = p.maddleTxt;
		manager.winner_LC_4 = p.winner_LC_4;
		manager.winner_LC_3 = p.winner_LC_3;
		manager.winner_LC_2 = p.winner_LC_2;
		manager.levelcompleted_Page = p.levelcompleted_Page;
		manager.NplayBoard_4 = p.NplayBoard_4;
		manager.NplayBoard3 = p.NplayBoard3;
		manager.NplayBoard_2 = p.NplayBoard_2;
		manager.loadingObj = p.loadingObj;
		manager.pause_Page = p.pause_Page;
	}

	// GameManagerOnline has no pause, rematch or home handlers, so this scene has no pause or
	// level-completed page: the match ends by loading RoomExit.
	static void BuildInGameOnline()
	{
		GameManagerOnline manager = Obj("GameManager").AddComponent<GameManagerOnline>();
		GameParts p = BuildGame(new GameHandlers {
			onToken = token => GameManagerOnline.instance.ApplyMoveByPlayer(token)
		});
		manager.playOn = p.playOn;
		manager.nplayer_root = p.nplayer_root;
		manager.diceCam = p.diceCam;
		manager.p1Percent = p.p1Percent;
		manager.p2Percent = p.p2Percent;
		manager.playerTimerFilled = p.playerTimerFilled;
		manager.playerTimer_Obj = p.playerTimer_Obj;
		manager.messageBoxText = p.messageBoxText;
		manager.loadingObj = p.loadingObj;
		// Only seats 1 and 2 play online.
		p.p3Percent.gameObject.SetActive(false);
		p.p4Percent.gameObject.SetActive(false);
	}

	// The board with its waypoints, playOn[1..4] with the tokens, the die on its board collider,
	// the percent texts, turn timers, medals, message box, and the pause, level-completed and
	// loading pages (the pause and level-completed pages only for a manager that handles them).
	static GameParts BuildGame(GameHandlers h)
	{
		GameParts p = new GameParts();
		MainCamera();
		GameObject canvas = Canvas("GameCanvas");

		// Board and tokens share one space, so a token moves to a waypoint's localPosition.
		GameObject boardUi = UiObj("BoardCanvas", canvas);
		p.nplayer_root = BuildPlayerRoot(boardUi);
		p.playOn = new GameObject[5];
		for (int n = 1; n <= 4; n++)
			p.playOn[n] = BuildTokens(boardUi, n, h.onToken);

		p.diceCam = BuildDice();

		// Per seat 1..4 (slot 0 unused): percent, turn timer with its bar, medal with its place.
		p.p1Percent = Label("P1Percent", canvas, "0%");
		p.p2Percent = Label("P2Percent", canvas, "0%");
		p.p3Percent = Label("P3Percent", canvas, "0%");
		p.p4Percent = Label("P4Percent", canvas, "0%");
		p.playerTimer_Obj = new GameObject[5];
		p.playerTimerFilled = new Image[5];
		p.maddle = new GameObject[5];
		p.maddleTxt = new Text[5];
		for (int n = 0; n <= 4; n++) {
			// Slot 0 exists (the timer code clears every bar) but stays hidden.
			p.playerTimer_Obj[n] = UiObj("P" + n + "Timer", canvas, false);
			p.playerTimerFilled[n] = Picture("P" + n + "TimerBar", p.playerTimer_Obj[n]);
			p.maddle[n] = UiObj("P" + n + "Medal", canvas, false);
			p.maddleTxt[n] = Label("P" + n + "MedalText", p.maddle[n]);
		}
		p.messageBoxText = Label("MessageBox", canvas);

		p.loadingObj = UiObj("Loading", canvas, false);
		Label("LoadingText", p.loadingObj, "Loading...");
		if (h.onPause == null)
			return p;

		Btn("Pause", canvas, h.onPause);

		// Pause page: resume, rematch, home, more games.
		p.pause_Page = UiObj("PausePage", canvas, false);
		Btn("Resume", p.pause_Page, h.onPause);
		Btn("Rematch", p.pause_Page, h.onRematch);
		Btn("Home", p.pause_Page, h.onHome);
		Btn("MoreGames", p.pause_Page, h.onMoreGames);

		// Level completed: the winner board for 2 (or against the computer), 3 or 4 players,
		// its places from index 1.
		p.levelcompleted_Page = UiObj("LevelCompletedPage", canvas, false);
		p.NplayBoard_2 = UiObj("NplayBoard_2", p.levelcompleted_Page, false);
		p.winner_LC_2 = WinnerTexts(p.NplayBoard_2, 2, 1);
		p.NplayBoard3 = UiObj("NplayBoard3", p.levelcompleted_Page, false);
		p.winner_LC_3 = WinnerTexts(p.NplayBoard3, 3, 2);
		p.NplayBoard_4 = UiObj("NplayBoard_4", p.levelcompleted_Page, false);
		p.winner_LC_4 = WinnerTexts(p.NplayBoard_4, 4, 3);
		Btn("LevelRematch", p.levelcompleted_Page, h.onRematch);
		Btn("LevelHome", p.levelcompleted_Page, h.onHome);
		return p;
	}

	// winner_LC texts for places 1..places; slot 0 unused.
	static Text[] WinnerTexts(GameObject board, int players, int places)
	{
		Text[] texts = new Text[places + 1];
		for (int i = 1; i <= places; i++)
			texts[i] = Label("Winner" + players + "_" + i, board);
		return texts;
	}

	// The ring of 52 squares shared by all seats. Seat N's square k (1..51) is ring square
	// (13 * (N - 1) + k - 1) % 52, so a square has one object (one name) for every seat passing
	// it; each seat's first square and the square 8 ahead of it are "SavePoint". 52..57 are the
	// seat's home column and home, 0 its base.
	static GameObject BuildPlayerRoot(GameObject parent)
	{
		GameObject rootObj = UiObj("PlayerRoot", parent, false);
		PlayerRoot root = rootObj.AddComponent<PlayerRoot>();

		bool[] safe = new bool[52];
		for (int n = 1; n <= 4; n++) {
			safe[13 * (n - 1)] = true;
			safe[13 * (n - 1) + 8] = true;
		}
		GameObject[] ring = new GameObject[52];
		for (int r = 0; r < 52; r++) {
			ring[r] = Obj(safe[r] ? "SavePoint" : "Sq" + r, rootObj);
			ring[r].transform.localPosition = OnCircle(r, 300);
		}

		GameObject[][] seats = new GameObject[5][];
		for (int n = 1; n <= 4; n++) {
			GameObject[] path = new GameObject[58];
			path[0] = Obj("Base" + n, rootObj);
			path[0].transform.localPosition = OnCircle(13 * (n - 1) + 6, 420);
			for (int k = 1; k <= 51; k++)
				path[k] = ring[(13 * (n - 1) + k - 1) % 52];
			// The home column runs from beside the seat's last square in to the centre.
			for (int j = 1; j <= 6; j++) {
				path[51 + j] = Obj("Home" + n + "_" + j, rootObj);
				path[51 + j].transform.localPosition = OnCircle(13 * (n - 1) - 1, 260 - 40 * j);
			}
			seats[n] = path;
		}
		root.p1root = seats[1];
		root.p2root = seats[2];
		root.p3root = seats[3];
		root.p4root = seats[4];
		root.rootsDirection = new GameObject[0];
		return rootObj;
	}

	static Vector3 OnCircle(float index, float radius)
	{
		double a = 2 * Math.PI * index / 52;
		return new Vector3((float)(radius * Math.Cos(a)), (float)(radius * Math.Sin(a)), 0);
	}

	// playOn[tokens]: an inactive group with that many tokens for each of the four seats,
	// "P<seat>T<token>", each a button that hands itself to the manager.
	static GameObject BuildTokens(GameObject parent, int tokens, Action<PlayerController> onToken)
	{
		GameObject group = UiObj("PlayOn" + tokens, parent, false);
		for (int n = 1; n <= 4; n++) {
			for (int t = 1; t <= tokens; t++) {
				Button button = Btn("P" + n + "T" + t, group, null);
				PlayerController token = button.gameObject.AddComponent<PlayerController>();
				token.nPlayer = n;
				token.listNo = t;
				// Waiting in the seat's base, each token on its own spot.
				token.transform.localPosition = OnCircle(13 * (n - 1) + 4 + t, 420);
				button.onClick.AddListener(() => onToken(token));
			}
		}
		return group;
	}

	// The die resting on the board collider "Board": six faces (opposite faces sum to 7) at the
	// face centres, each with a trigger that reports the roll while it touches the board, and
	// the camera that shows it. Returns that camera.
	static Camera BuildDice()
	{
		GameObject board = Obj("Board");
		board.transform.position = new Vector3(0, -0.5f, 0);
		// Wide enough that the die, which slides a few units a throw and is never put back, stays on it.
		board.AddComponent<BoxCollider>().size = new Vector3(1000000, 1, 1000000);

		// A root object: each face finds the die's rolling sound through transform.root.
		GameObject dice = Obj("Dice");
		dice.transform.position = new Vector3(0, 0.5f, 0);
		Rigidbody rig = dice.AddComponent<Rigidbody>();
		rig.useGravity = false;
		dice.AddComponent<BoxCollider>().size = Vector3.one;
		dice.AddComponent<AudioSource>();
		Renderer renderer = dice.AddComponent<Renderer>();
		renderer.materials = new Material[] { Mat("DiceBody"), Mat("DiceDots") };
		DiceHandler handler = dice.AddComponent<DiceHandler>();
		handler.mat = new Material[5];
		handler.dotsMat = new Material[5];
		string[] colours = { "White", "Red", "Green", "Yellow", "Blue" };
		for (int n = 0; n <= 4; n++) {
			handler.mat[n] = Mat("Dice" + colours[n]);
			handler.dotsMat[n] = Mat("Dots" + colours[n]);
		}

		Vector3[] faces = {
			new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0, 0, 0.5f),
			new Vector3(0, 0, -0.5f), new Vector3(0, -0.5f, 0), new Vector3(-0.5f, 0, 0)
		};
		for (int i = 0; i < 6; i++) {
			GameObject face = Obj("DicePoint" + (i + 1), dice);
			face.transform.localPosition = faces[i];
			// The face on the board reports the number on top, the opposite face's.
			face.AddComponent<DicePoints>().dicePoint = 6 - i;
			BoxCollider trigger = face.AddComponent<BoxCollider>();
			trigger.size = new Vector3(0.2f, 0.2f, 0.2f);
			trigger.isTrigger = true;
			face.AddComponent<AudioSource>();
		}

		GameObject camObj = Obj("DiceCamera");
		camObj.transform.position = new Vector3(0, 10, 0);
		camObj.transform.eulerAngles = new Vector3(90, 0, 0);
		Camera cam = camObj.AddComponent<Camera>();
		cam.depth = 4;
		return cam;
	}
}
