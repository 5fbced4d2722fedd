// The online room, the online match and the room exit (PlayerManager, RoomMananger,
// GameManagerOnline, RoomExitManager) on the server stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
	const string Ann = "ann@mail.example", Bob = "bob@mail.example";

	/// <summary>
	/// Holds the same lock as every other access to server.Users.
	/// </summary>
	Server.User User(string email) { lock (server.Users) return server.Users[email]; }

	// Bob waits in the room on the server; Ann goes online from the Menu and takes him.
	void ToMatch()
	{
		ToMenu(true, "ann");
		// Bob is put in the room before Ann taps Online, so her search finds him and both become
		// Taken.
		lock (server.Users) server.Users[Bob] = new Server.User { Email = Bob, Name = "Bob", Stars = 4, Status = "InRoom1" };
		Tap("Online");
		Assert.True(Until(() => Scene == "InGameOnline", 10));
		Wait(1.5f);
	}

	// Bob's device: his piece and then a message.
	void FromBob(string piece, string message)
	{
		lock (server.Users) {
			// Bob's piece is keyed "p1"; a null piece leaves his last one in place.
			if (piece != null) User(Bob).Pieces["p1"] = piece;
			User(Bob).Message = message;
		}
		// Half a second for the game to read the new values.
		Wait(0.5f);
	}

	[Fact]
	public void AloneInTheRoomThePlayerIsCreatedOnTheServerAndPlaysAFakeOpponent()
	{
		ToMenu(true, "ann");
		Assert.Equal("ann", User(Ann).Name);
		Tap("Online");
		// Alone in the room, Online falls back to the offline scene with one player and a named
		// fake opponent.
		Assert.True(Until(() => Scene == "InGameOffline", 10));
		Assert.StartsWith("InRoom", User(Ann).Status);
		Assert.Equal(1, GameData.GetNPlayer());
		Assert.NotEqual("", GameData.GetOpponentName());
		Wait(1.5f);
		Assert.Equal("it's your turn", Text("MessageBox"));
	}

	[Fact]
	public void WithoutTheServerGoingOnlineEndsInAGameAgainstTheComputer()
	{
		// Without a server, Online also ends in the offline game against the computer.
		ToMenu(false, "ann");
		Tap("Online");
		Assert.True(Until(() => Scene == "InGameOffline", 10));
		Assert.Equal(1, GameData.GetNPlayer());
	}

	[Fact]
	public void TheOnlineMatchIsPlayedWithTheTakenUserToTheRoomExit()
	{
		ToMatch();
		Assert.Equal("Taken", User(Ann).Status);
		Assert.Equal("Taken", User(Bob).Status);
		Assert.Equal("Bob", GameData.GetOpponentName());
		Assert.Contains("Root|0", User(Ann).Pieces["p1"]);
		Assert.Contains("RotationY", User(Ann).Dice);
		Assert.Equal("It's your turn", Text("MessageBox"));

		Throw(3);
		// After Ann's 3, her message passes the turn to seat 2 with count 1 and no cuts, and her
		// die locks.
		Assert.Equal("Turn|2|Count|1|Cut|", User(Ann).Message);
		Assert.False(DiceHandler.instance.CanClickable);
		// Bob's piece sets his token's root and local position, and his Turn|1 message gives Ann
		// the die back.
		FromBob("ptype|p1|PositionX|5|PositionY|7|PositionZ|0|Root|6", "Turn|1|Count|1|Cut|");
		Assert.Equal(6, Token(2, 1).currentRootVal);
		Assert.Equal(new Vector3(5, 7, 0), Token(2, 1).transform.localPosition);
		Assert.True(DiceHandler.instance.CanClickable);

		Place(Token(1, 1), 56);
		Throw(1);
		// Going home from 56 with a 1 sends a Win message; the room exit then clears the message
		// and shows the 1000-coin stake.
		Assert.StartsWith("Win|1", User(Ann).Message);
		Wait(3.5f);
		Assert.Equal("RoomExit", Scene);
		Assert.Null(User(Ann).Message);
		Assert.Equal(1000, GameData.GetCoins());
		Tap("Back");
		Wait(3.5f);
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void ACaptureCutsBobsTokenAndGivesAnotherThrowAndBobsCutSendsAnnsHome()
	{
		ToMatch();
		// Ann moves from 1 by 3 onto Bob's root 43. Her message lists the cut token 1 and keeps
		// the turn.
		Place(Token(1, 1), 1);
		FromBob("ptype|p1|PositionX|5|PositionY|7|PositionZ|0|Root|43", null);
		Throw(3);
		Assert.Equal("Turn|1|Count|1|Cut|1,", User(Ann).Message);
		Assert.True(DiceHandler.instance.CanClickable);
		FromBob("ptype|p1|PositionX|5|PositionY|7|PositionZ|0|Root|0", null);
		Assert.Equal(0, Token(2, 1).currentRootVal);
		Throw(2);
		// Bob's Cut|1 sends Ann's token 1 back to root 0.
		FromBob(null, "Turn|1|Count|1|Cut|1,");
		Assert.Equal(0, Token(1, 1).currentRootVal);
	}

	[Fact]
	public void AnOldTurnMessageIsNotTakenTwiceAndASilentOpponentLosesItsTurn()
	{
		ToMatch();
		Throw(3);
		// This message with count 1 is taken once. After Ann's next throw (count 2), it is still
		// on the server but is not taken again, so her die stays locked until the 20 s without an
		// answer pass.
		FromBob(null, "Turn|1|Count|1|Cut|");
		Assert.True(DiceHandler.instance.CanClickable);
		Throw(3);
		Assert.Equal("Turn|2|Count|2|Cut|", User(Ann).Message);
		Wait(5);
		Assert.False(DiceHandler.instance.CanClickable);
		Wait(15);
		Assert.True(DiceHandler.instance.CanClickable);
		Assert.Equal("It's your turn", Text("MessageBox"));
	}

	[Fact]
	public void AStarProgressMessageSetsTheOpponentsStars()
	{
		ToMatch();
		// A StarProgress message sets the opponent's star progress to the number it carries.
		FromBob(null, "StarProgress|9");
		Assert.Equal(9, GameData.GetOpponentStarProgress());
	}

	[Fact]
	public void TheRoomExitAddsTheStakeToTheWinnersCoinsOnly()
	{
		ToMenu();
		GameData.SetCoins(100);
		// Seat 2 wins, so the coins stay at 100; with seat 1 as winner, the 1000 stake is added,
		// giving 1100.
		GameData.SetWinner(2);
		UnityEngine.SceneManagement.SceneManager.LoadScene("RoomExit");
		Wait(1);
		Assert.Equal("100", Text("CoinsText"));
		GameData.SetWinner(1);
		UnityEngine.SceneManagement.SceneManager.LoadScene("RoomExit");
		Wait(1);
		Assert.Equal("1100", Text("CoinsText"));
		Assert.Equal("1000", Text("WinnerCoins1"));
	}
}
