// The start: Splash to Menu with the first-run settings, and the menu's play buttons.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through the GameTest helpers and ConsolePlayer, then checks scene names, label
/// text, saved prefs and GameData counts after fixed waits.
/// </summary>
public class StartTests : GameTest
{
	[Fact]
	public void SplashCyclesItsLabelThenLoadsTheMenuWithFirstRunSettingsSaved()
	{
		Launch();
		Wait(0.3f);
		Assert.Equal("Splash", Scene);
		Assert.StartsWith("LOADING", Text("LoadingText"));
		// By 0.3 seconds the label must already differ from the bare word, showing it has begun to
		// cycle.
		Assert.NotEqual("LOADING", Text("LoadingText"));
		Wait(5);
		Assert.Equal("Menu", Scene);
		// The prefs are read from the file on disk, so the settings must already have been saved.
		string prefs = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
		Assert.Contains("FirstTim0=1", prefs);
		Assert.Contains("CurrentLive=5", prefs);
	}

	[Fact]
	public void ASecondRunKeepsWhatChanged()
	{
		ToMenu();
		PlayerPrefs.SetInt("CurrentLive", 2);
		// Restarting at Splash runs the first-run step again, and the lowered value must survive
		// it.
		ConsolePlayer.Start("Splash");
		Wait(5);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLive"));
	}

	[Fact]
	public void MenuButtonsSetTheCountsAndLoadTheirScene()
	{
		ToMenu();
		Tap("Tokens3");
		Tap("Local4Players");
		Wait(0.1f);
		Assert.Equal("InGameOffline", Scene);
		Assert.Equal(3, GameData.GetPlayOnType());
		Assert.Equal(4, GameData.GetNPlayer());
		Assert.Equal(0, GameData.GetOnlineType());
		// Starts the menu again so the Online button is tested from a fresh menu.
		ConsolePlayer.Start("Menu");
		Tap("Online");
		Wait(0.1f);
		Assert.Equal("Room", Scene);
		Assert.Equal(2, GameData.GetNPlayer());
		Assert.Equal(1, GameData.GetOnlineType());
	}
}
