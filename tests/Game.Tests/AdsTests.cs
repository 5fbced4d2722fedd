// Ads by placement and the no-ads state (JAdController), the banner and the G+ button, the big ad, small
// ad, more games and exit page (JAdsHandler, BigAd2017, SmallAd2017, MoreGame2017) and MoreGameAction.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdsTests : GameTest
{
	// The games of ludolive.xml, slot 1 first.
	static readonly string[] Ids = { "exampleludo", "examplechess", "examplecarrom", "examplesnakes", "examplecards" };
	/// <summary>
	/// Joined with an entry of Ids, gives the log line of an opened market page, e.g. Market +
	/// Ids[2] for the third listed game, examplecarrom.
	/// </summary>
	const string Market = "OpenURL market://details?id=com.example.";
	const string Interstitial = "AdMob: interstitial ad shown";

	// The Menu, its server reading a copy of the data files with one text of a list replaced.
	void ToMenuWith(string file, string from, string to)
	{
		Launch(true);
		// The list is read from the folder the server serves at launch, before DataFolder is
		// switched; dir is a new, empty temporary folder.
		string dir = Directory.CreateTempSubdirectory("data").FullName, list = File.ReadAllText(Path.Combine(server.DataFolder, file));
		// Stops early if the text is absent, since Replace would then leave the list unchanged and
		// the checks below would read the defaults.
		Assert.Contains(from, list);
		// Every file is copied so the other lists stay as served; only the named file is then
		// overwritten.
		foreach (string f in Directory.GetFiles(server.DataFolder)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		File.WriteAllText(Path.Combine(dir, file), list.Replace(from, to));
		// From here the server reads the copy; the five-second wait is the same one ToMenu uses to
		// reach the Menu.
		server.DataFolder = dir;
		Wait(5);
	}

	static JAdController Ads { get { return JAdController.instance; } }

	[Fact]
	public void PlacementsAndIntervalsComeFromTheList()
	{
		// Only levelcom is replaced, so gamewin, levelfail and both 30-second intervals come from
		// the unchanged list. They differ from the defaults checked in the next test, e.g. timeToC
		// 30 against 10.
		ToMenuWith("sherkhantigersimulator.xml", "levelcom=\"ad\"", "levelcom=\"c\"");
		Assert.Equal("c", Get<string>(Ads, "levelcom"));
		Assert.Equal("c", Get<string>(Ads, "gamewin"));
		Assert.Equal("adc", Get<string>(Ads, "levelfail"));
		Assert.Equal(30, Get<int>(Ads, "timeToC"));
		Assert.Equal(30, Get<int>(Ads, "timeToU"));
	}

	[Fact]
	public void WithoutTheListTheDefaultsHoldAndThePagesStayClosed()
	{
		// No server, so the list is never read and the built-in values stay; More Games then opens
		// the developer page, and Exit and ShowBigAd open no page.
		ToMenu();
		Assert.Equal("ad", Get<string>(Ads, "levelcom"));
		Assert.Equal("adc", Get<string>(Ads, "storepage"));
		Assert.Equal(10, Get<int>(Ads, "timeToC"));
		Assert.Equal(30, Get<int>(Ads, "timeToLoad"));
		Assert.True(Logged("AdMob: banner shown at the upper centre"));
		Tap("MoreGames");
		Assert.True(Logged("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio"));
		Tap("Exit");
		Tap("ShowBigAd");
		Assert.False(Active("ExitPage") || Active("BigAd") || Active("MoreGamePage"));
	}

	[Fact]
	public void ACompletedLevelShowsItsPlacementsAdNoMoreOftenThanTheListsInterval()
	{
		ToMenu(true);
		// Waits out the 30-second interval counted from the start, so the first win shows an
		// interstitial; the second win comes at once after, falls inside the interval and adds
		// none.
		Wait(30);
		WinALevel();
		Assert.Equal(1, Count(Interstitial));
		WinALevel();
		Assert.Equal(1, Count(Interstitial));
		// Another 30 s lets the third win show one, for a count of 2.
		Wait(30);
		WinALevel();
		Assert.Equal(2, Count(Interstitial));
		Assert.False(Logged("Chartboost: interstitial ad shown"));
	}

	[Fact]
	public void APlacementOfZeroShowsNothing()
	{
		// A placement of "0" must show no ad on any network and log no error.
		ToMenuWith("sherkhantigersimulator.xml", "levelcom=\"ad\"", "levelcom=\"0\"");
		Wait(30);
		WinALevel();
		Assert.False(Logged("ad shown") || Logged("Error"));
	}

	[Fact]
	public void ThePurchaseCallbackRecordsNoAds()
	{
		ToMenu(true);
		// The callback is called directly with 1, and the flag is saved as NoAds=1 in the prefs
		// file.
		JInApp.instance.OnCallBackPurchased(1);
		Assert.True(JAdController.isNoAdsPurchased());
		Assert.Contains("NoAds=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
	}

	[Fact]
	public void NoAdsBlocksTheInterstitialTheBannerAndTheBigAd()
	{
		ToMenu(true);
		Wait(30);
		// Set after the banner was already shown on the Menu, so the banner count stays 1 while
		// the banner is hidden.
		JAdController.SetNoAdsPurchased();
		Tap("ShowBigAd");
		Assert.False(Active("BigAd"));
		WinALevel();
		Assert.False(Logged(Interstitial));
		Assert.Equal(1, Count("AdMob: banner shown"));
		Assert.False(Find<JGoogleDll>().isBannerVisible);
		Assert.False(Active("SmallAd"));
	}

	[Fact]
	public void TheBannerHidesInTheGameAndShowsAgainAtHome()
	{
		ToMenu(true);
		Assert.True(Find<JGoogleDll>().isBannerVisible);
		// Entering a game hides the banner, and returning Home shows it again, the second show in
		// the log.
		Tap("Tokens1");
		Tap("Local2Players");
		Wait(1.5f);
		Assert.True(Logged("AdMob: banner hidden"));
		Assert.False(Find<JGoogleDll>().isBannerVisible);
		Tap("Pause");
		Tap("Home");
		Wait(3.5f);
		Assert.Equal(2, Count("AdMob: banner shown"));
		Assert.True(Find<JGoogleDll>().isBannerVisible);
	}

	[Fact]
	public void TheGPlusButtonIsCreatedThenHiddenUnderAnAdPageAndShownAfter()
	{
		ToMenu(true);
		Assert.True(Logged("Google+ button shown at 380,6"));
		Tap("MoreGames");
		Assert.True(Active("MoreGamePage"));
		Assert.Equal(1, Count("Google+ button hidden"));
		Tap("MoreGameClose");
		Assert.False(Active("MoreGamePage"));
		Assert.Equal(2, Count("Google+ button shown"));
	}

	[Fact]
	public void TheBigAdShowsALoadedPictureAndItsCloseOpensTheMarketOnce()
	{
		ToMenu(true);
		Tap("ShowBigAd");
		Assert.True(Active("BigAd"));
		BigAd2017 big = Find<BigAd2017>();
		// Single requires exactly one active picture; currentUrlNo is 1-based, so picture
		// MoreGame3 matches moreGamesList[2] and Ids[2].
		GameObject shown = big.allAdsPic.Single(p => p && p.activeSelf);
		Assert.Equal("MoreGame" + big.currentUrlNo, shown.name);
		Assert.Same(big.moreGamesList[big.currentUrlNo - 1].texture, shown.GetComponentInChildren<Image>().sprite.texture);
		// The first close opens the market and keeps the ad up; the second close hides it, with no
		// second OpenURL.
		Tap("BigAdClose");
		Assert.True(Active("BigAd"));
		Assert.True(Logged(Market + Ids[big.currentUrlNo - 1]));
		Tap("BigAdClose");
		Assert.False(Active("BigAd"));
		Assert.Equal(1, Count("OpenURL"));
	}

	[Fact]
	public void TheSmallAdChangesPictureAndAddressOnClose()
	{
		ToMenu(true);
		WinALevel();
		Assert.True(Active("SmallAd"));
		Image pic = SmallAd2017.instance.adPic;
		Sprite first = pic.sprite;
		// The first picture is moreGameSprite[1]. The loop taps close until the sprite changes, at
		// most 40 times, because a close may land on the same picture again.
		Assert.Same(MoreGame2017.instance.moreGameSprite[1], first);
		for (int n = 0; n < 40 && pic.sprite == first; n++) Tap("SmallAdClose");
		Assert.NotSame(first, pic.sprite);
		Tap("SmallAdPic");
		Assert.Equal(1, Count("OpenURL"));
		// A sprite at index i of moreGameSprite belongs to Ids[i - 1], e.g. index 3 to
		// examplecarrom.
		Assert.True(Logged(Market + Ids[Array.IndexOf(MoreGame2017.instance.moreGameSprite, pic.sprite) - 1]));
	}

	[Fact]
	public void MoreGamesShowsAButtonPerListedGameThatOpensItsAddress()
	{
		ToMenu(true);
		Tap("MoreGames");
		Assert.All(Enumerable.Range(1, 5), i => Assert.True(Active("MoreGameButton" + i)));
		Tap("MoreGameButton3");
		Assert.True(Logged(Market + "examplecarrom"));
	}

	[Fact]
	public void TheExitPageOpensOnceItsPictureIsReady()
	{
		Launch(true);
		// Right after launch the exit picture is not ready and the tap opens nothing; after five
		// seconds the Exit tap opens the page.
		Tap("ShowExitPage");
		Assert.False(Active("ExitPage"));
		Wait(5);
		Tap("Exit");
		Assert.True(Active("ExitPage"));
		Tap("ExitPic");
		Assert.True(Logged(Market + "exampleludo"));
	}

	[Fact]
	public void MoreGameActionsPanelOpensClosesAndOpensATappedGame()
	{
		ToMenu(true);
		Tap("OpenMoreGame");
		Assert.True(Active("MoreGameP"));
		Tap("Moregame2");
		Assert.True(Logged(Market + "examplechess"));
		Tap("closeMoregame");
		Assert.False(Active("MoreGameP"));
	}
}
