// The local game for 2 to 4 players and the game against the computer (GameManagerOffline,
// PlayerController, DiceHandler, DicePoints) and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class OfflineGameTests : GameTest
{
	/// <summary>
	/// Set by StartGame, and replaced in the rematch test because the reloaded scene has a new
	/// instance.
	/// </summary>
	GameManagerOffline manager;

	void StartGame(int players, int tokens)
	{
		ToMenu();
		Tap("Tokens" + tokens);
		// The player count and offline mode are set directly before the scene loads; only the
		// token count goes through a Menu tap.
		GameData.SetNPlayer(players);
		GameData.SetOnlineType(0);
		UnityEngine.SceneManagement.SceneManager.LoadScene("InGameOffline");
		Wait(1.5f);
		manager = GameManagerOffline.instance;
	}

	/// <summary>
	/// Seats are numbered from 1; in a game against the computer, the computer is seat 2.
	/// </summary>
	int Turn { get { return Get<int>(manager, "currentPlayer"); } }

	// Throws by swipes (the computer throws by itself), picking a token when asked, until the
	// level-completed page shows.
	void PlayToTheEnd(float seconds)
	{
		// Varies each swipe so successive throws differ, e.g. the first swipe is (137, -47) and
		// the second (174, 6).
		int throws = 0;
		Assert.True(Until(() => {
			if (manager.levelcompleted_Page.activeSelf) return true;
			// "Click to move" means a choice is open, so the first token of the current seat that
			// can move by the die's value is tapped.
			if (manager.messageBoxText.text == "Click to move")
				ConsolePlayer.Tap(Object.FindObjectsOfType<PlayerController>().First(p => p.nPlayer == Turn && p.CanMoveable(DiceHandler.dicePoint)).name);
			else if (DiceHandler.instance.CanClickable && !(Get<bool>(manager, "isComputer") && Turn == 2))
				ConsolePlayer.Swipe(100 + ++throws * 37 % 300, throws * 53 % 200 - 100);
			return false;
		}, seconds), "the game ends");
	}

	void Roll(int seat, int value)
	{
		// Forcing the seat lets a test throw for any seat, whoever's turn it is.
		Set(manager, "currentPlayer", seat);
		Throw(value);
	}

	[Fact]
	public void TwoPlayersWithOneTokenPlayToTheLevelCompletedPage()
	{
		StartGame(2, 1);
		Assert.Equal("it's Player 1 turn", manager.messageBoxText.text);
		PlayToTheEnd(900);
		string winner = Get<string>(manager, "firstWinner");
		Assert.Equal("Player " + winner + " Win", Text("Winner2_1"));
		Assert.Equal("1", Text("P" + winner + "MedalText"));
		Assert.Equal("100%", Text("P" + winner + "Percent"));
	}

	[Fact]
	public void TheComputerThrowsAndChoosesByItselfToTheEnd()
	{
		StartGame(1, 2);
		GameData.SetOpponentName("ravi");
		PlayToTheEnd(1800);
		Assert.Contains(Text("Winner2_1"), new[] { "You Win", "ravi Win" });
	}

	[Fact]
	public void OnlyASixLeavesTheBaseAndASixGivesAnotherThrow()
	{
		StartGame(2, 1);
		// A 5 keeps the token in the base at root 0 and passes the turn. A 6 brings seat 2 out to
		// root 1 and keeps its turn, and its next 4 takes it to 5.
		Roll(1, 5);
		Assert.Equal(0, Token(1, 1).currentRootVal);
		Assert.Equal(2, Turn);
		Roll(2, 6);
		Assert.Equal(1, Token(2, 1).currentRootVal);
		Assert.Equal("Player 2 get another turn", manager.messageBoxText.text);
		Assert.True(DiceHandler.instance.CanClickable);
		Roll(2, 4);
		Assert.Equal(5, Token(2, 1).currentRootVal);
		Assert.Equal(1, Turn);
	}

	[Fact]
	public void HomeTakesAnExactRollAndEndsTheMatch()
	{
		StartGame(2, 1);
		// From 55, a 3 would pass home at 57, so the token stays; a 2 lands exactly on 57.
		Place(Token(1, 1), 55);
		Roll(1, 3);
		Assert.Equal(55, Token(1, 1).currentRootVal);
		Roll(1, 2);
		Assert.Equal(57, Token(1, 1).currentRootVal);
		Assert.Equal("1", Text("P1MedalText"));
		Assert.Equal("Player 1 Win", Text("Winner2_1"));
		Assert.Equal("Level COmpleted", manager.messageBoxText.text);
		Assert.False(DiceHandler.instance.CanClickable);
	}

	[Fact]
	public void ACaptureSendsTheTokenBackAndGivesAnotherThrowButNotOnASavePoint()
	{
		StartGame(2, 1);
		// Seat 2 moves from 4 by 3 to root 7, the square of seat 1's root 20, and sends that token
		// back to 0. The extra throw keeps the turn until the timer passes it after 17 s.
		Place(Token(1, 1), 20);
		Place(Token(2, 1), 4);
		Roll(2, 3);
		Assert.Equal(0, Token(1, 1).currentRootVal);
		Assert.Equal("Player 2 Get Extra Move", manager.messageBoxText.text);
		Assert.Equal(2, Turn);
		Wait(17);
		Assert.Equal(1, Turn);

		// Root 22 is a SavePoint, so seat 2 landing there from 6 captures nothing and the turn
		// passes.
		Place(Token(1, 1), 22);
		Assert.Equal("SavePoint", Token(1, 1).currentStepN);
		Place(Token(2, 1), 6);
		Roll(2, 3);
		Assert.Equal(22, Token(1, 1).currentRootVal);
		Assert.Equal(1, Turn);
	}

	[Fact]
	public void TheComputerThrowsAgainByItselfAfterACapture()
	{
		StartGame(1, 1);
		Place(Token(1, 1), 20);
		Place(Token(2, 1), 4);
		// No throw is made for the computer; the die moving within a second shows that it threw
		// again by itself.
		Vector3 resting = DiceHandler.instance.transform.position;
		Roll(2, 3);
		Assert.Equal(0, Token(1, 1).currentRootVal);
		Wait(1);
		Assert.NotEqual(resting, DiceHandler.instance.transform.position);
	}

	[Fact]
	public void WithAChoiceOnlyATapOnTheSeatsOwnTokenMovesIt()
	{
		StartGame(2, 2);
		Place(Token(1, 1), 10);
		Place(Token(1, 2), 20);
		Place(Token(2, 1), 10);
		Roll(1, 3);
		Assert.Equal("Click to move", manager.messageBoxText.text);
		// ConsolePlayer.Tap reports false on the other seat's token, and ApplyMoveByPlayer called
		// directly does not move it either; P1T2 then moves from 20 to 23.
		Assert.False(ConsolePlayer.Tap("P2T1"));
		manager.ApplyMoveByPlayer(Token(2, 1));
		Assert.Equal(10, Token(2, 1).currentRootVal);
		Tap("P1T2");
		Wait(1.5f);
		Assert.Equal(23, Token(1, 2).currentRootVal);
		Assert.Equal(10, Token(1, 1).currentRootVal);
	}

	[Fact]
	public void NoTapMovesATokenBeforeItsThrowNotAtTheStartNorAfterAChoiceRanOutOfTime()
	{
		StartGame(2, 2);
		// A die value is set without a throw, so a tap at the start must not move a token out.
		DiceHandler.dicePoint = 6;
		Tap("P1T1");
		Wait(1);
		Assert.Equal(0, Token(1, 1).currentRootVal);
		Place(Token(1, 1), 10);
		Place(Token(1, 2), 20);
		Roll(1, 3);
		Assert.Equal("Click to move", manager.messageBoxText.text);
		// The choice runs out of time and the turn passes; back at seat 1 after seat 2's 1, a tap
		// with no new throw leaves the token at 10.
		Wait(17);
		Assert.Equal(2, Turn);
		Roll(2, 1);
		Assert.Equal(1, Turn);
		Tap("P1T1");
		Wait(1);
		Assert.Equal(10, Token(1, 1).currentRootVal);
	}

	[Fact]
	public void PauseFreezesTheTurnTimerAndTheTurnPassesWhenItRunsOut()
	{
		StartGame(2, 1);
		Tap("Pause");
		// Paused, the turn stays with seat 1 for 30 s; after Resume it still holds at 14 s and has
		// passed by 19 s.
		Wait(30);
		Assert.Equal(1, Turn);
		Tap("Resume");
		Wait(14);
		Assert.Equal(1, Turn);
		Wait(5);
		Assert.Equal(2, Turn);
		// Whichever is still visible: the time-out log line, or the next turn message with its
		// double space.
		Assert.True(Logged("Player 1 run out of time") || manager.messageBoxText.text == "it's  Player 2 turn");
	}

	[Fact]
	public void RematchReloadsTheGameAndHomeLoadsTheMenu()
	{
		StartGame(2, 1);
		Tap("Pause");
		Tap("Rematch");
		Wait(3.5f);
		Assert.Equal("InGameOffline", Scene);
		Assert.NotSame(manager, GameManagerOffline.instance);
		manager = GameManagerOffline.instance;
		Tap("Pause");
		Tap("Home");
		Wait(3.5f);
		Assert.Equal("Menu", Scene);
		// Home after a pause must leave the time scale at 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PlacedPlayersAreSkippedEvenAfterASixAndThreePlayersEndAfterSecondPlace()
	{
		StartGame(3, 1);
		// Seat 2 reaches 57 with a 6 and takes first place. The six gives no extra throw, and the
		// game, with three players, goes on until second place.
		Place(Token(2, 1), 51);
		Roll(2, 6);
		Assert.Equal("1", Text("P2MedalText"));
		Assert.False(manager.levelcompleted_Page.activeSelf);
		Assert.Equal(3, Turn);
		Roll(3, 1);
		Assert.Equal(1, Turn);
		// Seat 1's 1 passes the turn over the placed seat 2 to seat 3.
		Roll(1, 1);
		Assert.Equal(3, Turn);
		Place(Token(3, 1), 56);
		Roll(3, 1);
		Assert.True(manager.levelcompleted_Page.activeSelf);
		Assert.Equal("Player 2", Text("Winner3_1"));
		Assert.Equal("Player 3", Text("Winner3_2"));
	}

	[Fact]
	public void TheLastSeatPlacedByASixPassesTheTurnToTheFirst()
	{
		StartGame(3, 1);
		Place(Token(3, 1), 51);
		// When the last seat is placed, the turn wraps to seat 1.
		Roll(3, 6);
		Assert.Equal("1", Text("P3MedalText"));
		Assert.Equal(1, Turn);
		Assert.Equal("it's  Player 1 turn", manager.messageBoxText.text);
	}

	[Fact]
	public void FourPlayersEndAfterThirdPlaceWithEveryPlaceNamed()
	{
		StartGame(4, 1);
		// Each seat goes home from 56 with a 1; the page must stay closed until the third seat is
		// placed.
		for (int seat = 1; seat <= 3; seat++) {
			Assert.False(manager.levelcompleted_Page.activeSelf);
			Place(Token(seat, 1), 56);
			Roll(seat, 1);
		}
		Assert.True(manager.levelcompleted_Page.activeSelf);
		Assert.Equal(new[] { "Player 1", "Player 2", "Player 3" }, new[] { Text("Winner4_1"), Text("Winner4_2"), Text("Winner4_3") });
	}
}
