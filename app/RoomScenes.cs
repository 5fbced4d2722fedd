// The online Room (search for an opponent, bet) and RoomExit (result, back to the menu) scenes.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildRoom()
	{
		MainCamera();
		GameObject canvas = Canvas("RoomCanvas");
		RoomMananger room = Obj("RoomMananger").AddComponent<RoomMananger>();

		room.coinsTxt = Label("CoinsText", canvas);
		room.noteTxt = Label("NotesText", canvas);

		// The two players' cards slide in from the sides to x 0.
		room.meObj = UiObj("MeObj", canvas);
		room.meObj.transform.localPosition = new Vector3(-400, 200, 0);
		room.myName = Label("MyName", room.meObj);
		room.starProgressMe = Label("StarProgressMe", room.meObj);
		room.opponentObj = UiObj("OpponentObj", canvas);
		room.opponentObj.transform.localPosition = new Vector3(400, -200, 0);
		room.opponentName = Label("OpponentName", room.opponentObj);
		room.starProgressOp = Label("StarProgressOp", room.opponentObj);

		// The searching animation, shown until an opponent is found.
		room.scroolView = UiObj("ScrollView", canvas, false);
		Label("SearchingText", room.scroolView, "Searching...");

		// The bet: coins flying from both players into the pot.
		room.betPanel = UiObj("BetPanel", canvas, false);
		room.priceText = Label("PriceText", room.betPanel);
		room.betCoins = UiObj("BetCoins", canvas, false);
		room.coinsMO = new Text[2];
		room.animCoins = new Animator[2];
		for (int i = 0; i < 2; i++) {
			GameObject coin = UiObj("CoinsMO" + (i + 1), room.betCoins);
			room.coinsMO[i] = coin.AddComponent<Text>();
			room.animCoins[i] = coin.AddComponent<Animator>();
			room.animCoins[i].enabled = false;
		}
	}

	static void BuildRoomExit()
	{
		MainCamera();
		GameObject canvas = Canvas("RoomExitCanvas");
		RoomExitManager exit = Obj("RoomExitManager").AddComponent<RoomExitManager>();

		exit.coinsTxt = Label("CoinsText", canvas);
		exit.noteTxt = Label("NotesText", canvas);
		exit.yourName = Label("YourName", canvas);
		exit.opponentName = Label("OpponentName", canvas);
		exit.starMe = Label("StarMe", canvas);
		exit.starOpponent = Label("StarOpponent", canvas);
		exit.priceText = Label("PriceText", canvas);

		// Winner 1 is this player, winner 2 the opponent: crown and banner of each, shown for the
		// winner, with the coins won counting up.
		exit.winnerObj1 = new GameObject[] { UiObj("CrownW1", canvas, false), UiObj("BannerW1", canvas, false) };
		exit.winnerObj2 = new GameObject[] { UiObj("CrownW2", canvas, false), UiObj("BannerW2", canvas, false) };
		exit.animObjW1 = UiObj("AnimW1", canvas, false);
		exit.animObjW2 = UiObj("AnimW2", canvas, false);
		// Indexed by winner number 1 and 2; slot 0 (no winner recorded) is a hidden label.
		exit.winnerCoinsText = new Text[] {
			Label("WinnerCoins0", UiObj("NoWinner", canvas, false)),
			Label("WinnerCoins1", canvas),
			Label("WinnerCoins2", canvas)
		};

		exit.loadingObj = UiObj("Loading", canvas, false);
		Label("LoadingText", exit.loadingObj, "Loading...");
		Btn("Back", canvas, () => exit.OnBack());
	}
}
