// Shared steps of the tests: a fresh game in its own data folder, the console player's commands,
// the server stand-in on a free loopback port, and reading the scripts' private fields.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected Server server;

	// A fresh game at the Splash scene; with a server, every address goes to it.
	protected void Launch(bool withServer = false, string account = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Directory.CreateTempSubdirectory("game").FullName);
		if (withServer) server = Server.Start(0);
		Environment.SetEnvironmentVariable("WWW_SERVER", withServer ? "http://127.0.0.1:" + server.Port : null);
		Environment.SetEnvironmentVariable("GAME_ACCOUNT_EMAIL", account == null ? null : account + "@mail.example");
		Environment.SetEnvironmentVariable("GAME_ACCOUNT_NAME", account);
		Facebook.Unity.FB.LogOut();
		Scenes.Register();
		ConsolePlayer.Start("Splash");
	}

	// Launches and waits for the Menu.
	protected void ToMenu(bool withServer = false, string account = null)
	{
		Launch(withServer, account);
		Wait(5);
		Assert.Equal("Menu", Scene);
	}

	public void Dispose()
	{
		Time.timeScale = 1;
		if (server != null) server.Stop();
	}

	protected static void Wait(float seconds) { ConsolePlayer.Wait(seconds); }
	protected static void Tap(string name) { Assert.True(ConsolePlayer.Tap(name), "tap " + name); }
	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static string Text(string name) { return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text; }
	protected static bool Active(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name); }
	protected static bool Logged(string part) { lock (ConsolePlayer.Log) return ConsolePlayer.Log.Any(l => l.Contains(part)); }
	protected static int Count(string part) { lock (ConsolePlayer.Log) return ConsolePlayer.Log.Count(l => l.Contains(part)); }

	// Runs frames until the condition holds, at most the given game seconds.
	protected static bool Until(Func<bool> done, float seconds)
	{
		for (int n = (int)(seconds * 60); n > 0 && !done(); n--) ConsolePlayer.Frame();
		return done();
	}

	// Puts a token on its seat's square root, as if it had walked there.
	protected static void Place(PlayerController token, int root)
	{
		PlayerRoot board = Find<PlayerRoot>();
		GameObject[][] paths = { null, board.p1root, board.p2root, board.p3root, board.p4root };
		token.currentRootVal = root;
		token.currentStepN = paths[token.nPlayer][root].name;
	}

	protected static PlayerController Token(int seat, int no)
	{
		return UnityEngine.Object.FindObjectsOfType<PlayerController>().First(p => p.nPlayer == seat && p.listNo == no);
	}

	// Throws the die so that it lands showing value, and lets it report.
	protected static void Throw(int value)
	{
		Transform die = DiceHandler.instance.transform;
		Transform face = UnityEngine.Object.FindObjectsOfType<DicePoints>().First(d => d.dicePoint == value).transform;
		for (int turn = 0; face.position.y > die.position.y - 0.4f; turn++)
			die.eulerAngles = new Vector3(turn % 4 * 90, 0, turn / 4 * 90);
		typeof(DiceHandler).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(DiceHandler.instance, new object[] { Vector2.zero });
		Wait(0.3f);
		Assert.Equal(value, DiceHandler.dicePoint);
		Wait(1.2f);
	}

	// From the menu, a local game of two with one token each that seat 1 wins with a throw of 1,
	// and the level-completed page's staggered ad, score and achievement calls.
	protected static void WinALevel()
	{
		if (Scene != "Menu") {
			SceneManager.LoadScene("Menu");
			Wait(0.1f);
		}
		Tap("Tokens1");
		Tap("Local2Players");
		Wait(1.5f);
		Place(Token(1, 1), 56);
		Throw(1);
		Wait(1.5f);
		Assert.True(GameManagerOffline.instance.levelcompleted_Page.activeSelf);
	}

	protected static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	protected static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
