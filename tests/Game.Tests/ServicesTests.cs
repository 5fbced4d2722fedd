// Sign-in buttons, Facebook, achievements, purchase, rate and share, screenshot share, sound,
// analytics, earnings and the GUI sizers, as a user meets them on the Menu.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// Name of the texture on the named GUITexture, showing the state of a sign-in button.
	/// </summary>
	static string Texture(string name) { return UnityEngine.Object.FindObjectsOfType<GUITexture>().First(g => g.name == name).texture.name; }
	/// <summary>
	/// Saves a time five seconds past under the pref, in the current culture's DateTime format,
	/// then waits just over a second so the timer reads it as run out.
	/// </summary>
	static void RunOut(string pref) { PlayerPrefs.SetString(pref, DateTime.Now.AddSeconds(-5).ToString()); Wait(1.1f); }
	/// <summary>
	/// Retries the check under the lock on server.Users for up to 3 s.
	/// </summary>
	bool Holds(Func<bool> check) { return Until(() => { lock (server.Users) return check(); }, 3); }

	// A local game for two whose ad time (30 s from the start) has come, paused: the pause shows an ad.
	static void PauseAfterAdTime()
	{
		Tap("Local2Players");
		// Waits until game time reaches 31 s, and at least 1 s; e.g. at Time.time 6 it waits 25 s.
		Wait(Math.Max(1, 31 - Time.time));
		Tap("Pause");
		Wait(0.5f);
	}

	[Fact]
	public void SignInButtonsSignInAndOutAndTheirTexturesFollow()
	{
		ToMenu(true, "ann");
		// The account signs in at launch, so the button first shows signOut, and a tap signs out.
		Assert.Equal("signOut", Texture("SignInGoogle"));
		Tap("SignInGoogle");
		Assert.False(JGameServices.instance.isAlreadyConnected());
		Assert.Equal("signIn", Texture("SignInGoogle"));
		Tap("SignInGoogle");
		Assert.Equal("ann@mail.example", JGameServices.instance.getEmailId());
		Assert.Equal("signOut", Texture("SignInGoogle"));

		Assert.Equal("signIn", Texture("SignInFacebook"));
		Tap("SignInFacebook");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("signOut", Texture("SignInFacebook"));
		Tap("SignInFacebook");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("signIn", Texture("SignInFacebook"));
	}

	[Fact]
	public void AFacebookLoginShowsItsNameOnTheMenuAndTheServerHoldsTheUser()
	{
		ToMenu(true);
		// Set after the Menu loads, so the Facebook login reads this account; the Menu and the
		// server show only the first name, "Ann".
		Environment.SetEnvironmentVariable("GAME_ACCOUNT_EMAIL", "ann@mail.example");
		Environment.SetEnvironmentVariable("GAME_ACCOUNT_NAME", "Ann Lee");
		Tap("SignInFacebook");
		Assert.Equal("Ann", Text("PlayerName"));
		Assert.True(Holds(() => server.Users.TryGetValue("ann@mail.example", out Server.User u) && u.Name == "Ann"));

		// A profile without the email, as when the user declines that permission, still signs in.
		object profile = typeof(FB).Assembly.GetType("Facebook.Unity.Result").GetMethod("Of").Invoke(null, new object[] { new Dictionary<string, object> { { "first_name", "Bo" }, { "id", "7" } } });
		typeof(JFacebook).GetMethod("FetchProfileCallback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(JFacebook.instance, new[] { profile });
		Assert.Equal("Bo", Text("PlayerName"));
	}

	[Fact]
	public void FacebookShareInviteAndGiftsSucceed()
	{
		ToMenu(true, "ann");
		Tap("FacebookShare");
		Assert.True(Logged("Facebook: shared https://play.google.com/store/apps/details?id=example.ludolive"));
		Assert.True(Logged("Toast: Successfully Shared"));
		Tap("Invite");
		Assert.True(Logged("Toast: Successfully Invited"));
		Tap("Gifts");
		Assert.True(Logged("Toast: Successfully Requested"));
	}

	[Fact]
	public void ACompletedLevelUnlocksTheAchievementAndSubmitsTheStarProgress()
	{
		ToMenu(true, "ann");
		// The star progress, 7, is what gets submitted as the score.
		GameData.SetStarProgress(7);
		WinALevel();
		Assert.Equal(1, Count("Google Play Games: achievement unlocked: achievement_level_completed"));
		Assert.True(Logged("Google Play Games: score 7 submitted"));
	}

	[Fact]
	public void RemoveAdsAsksBillingAndTheUnpaidPurchaseLeavesTheAdsOn()
	{
		ToMenu();
		// No server here; the purchase comes back unpaid, so a pause after ad time still shows an
		// interstitial.
		Tap("RemoveAds");
		Assert.True(Logged("Billing: purchase of \"noadspack\" requested"));
		Assert.True(Logged("Billing: \"noadspack\" not paid"));
		PauseAfterAdTime();
		Assert.False(JAdController.isNoAdsPurchased());
		Assert.True(Logged("AdMob: interstitial ad shown"));
	}

	[Fact]
	public void RateOpensTheMarketAndReportsWhenTheAppComesBackAfterItsTimer()
	{
		ToMenu();
		Tap("Rate");
		// Any market page; the rate timer then shows as two-digit minutes and seconds.
		Assert.True(Logged("OpenURL market://details?id="));
		Wait(1.1f);
		Assert.Matches(@"^\d\d:\d\d$", Text("RateTimer"));
		RunOut("RateTime");
		// Focus brings the app back; only after RunOut has expired the timer does a single "App
		// Rated" view get logged.
		ConsolePlayer.Focus();
		Wait(1.1f);
		Assert.Equal(1, Count("Analytics: view \"App Rated\""));
	}

	[Fact]
	public void ARatingBeforeItsTimerRunsOutSendsNothing()
	{
		ToMenu();
		Tap("Rate");
		Wait(1.1f);
		// Coming back while the rate timer still runs logs no rating.
		ConsolePlayer.Focus();
		Wait(1.5f);
		Assert.False(Logged("App Rated"));
	}

	[Fact]
	public void ShareReportsWhenTheAppComesBackAfterItsTimerAndNotBefore()
	{
		ToMenu();
		Tap("Share");
		Wait(1.1f);
		Assert.Matches(@"^\d\d:\d\d$", Text("ShareTimer"));
		ConsolePlayer.Focus();
		Wait(1.5f);
		Assert.False(Logged("App Shared"));
		// The share timer is kept under the FreeCoinsNextTime pref.
		RunOut("FreeCoinsNextTime");
		ConsolePlayer.Focus();
		Wait(1.1f);
		Assert.Equal(1, Count("Analytics: view \"App Shared\""));
	}

	[Fact]
	public void ScreenshotShareWritesAPngAndHandsItToAndroid()
	{
		ToMenu();
		Tap("Share");
		Wait(0.1f);
		// Single requires exactly one PNG in the folder.
		string png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
		byte[] bytes = File.ReadAllBytes(png);
		// The first four bytes of the PNG signature.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4));
		// Bytes 16 to 19 and 20 to 23 are the IHDR width and height, big-endian; the low two bytes
		// of each give 800 and 1280.
		Assert.Equal(800, bytes[18] << 8 | bytes[19]);
		Assert.Equal(1280, bytes[22] << 8 | bytes[23]);
		Assert.True(Logged("file://" + png));
		Assert.True(Logged("ShareMeClick"));
	}

	[Fact]
	public void SoundButtonMutesAndUnmutesAndTheChoiceSurvivesARestart()
	{
		ToMenu();
		Tap("SoundOnOff");
		Assert.Equal(0, AudioListener.volume);
		// Volume is turned back up before the restart, so the 0 afterwards must come from the
		// saved choice.
		AudioListener.volume = 1;
		ConsolePlayer.Start("Splash");
		Wait(5);
		Assert.Equal(0, AudioListener.volume);
		Image button = UnityEngine.Object.FindObjectsOfType<Image>().First(i => i.name == "SoundOnOff");
		Assert.Equal("soundOff", button.sprite.name);
		Tap("SoundOnOff");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("soundOn", button.sprite.name);
	}

	[Fact]
	public void GuiSizersSizeToTheScreen()
	{
		ToMenu();
		// The font size is 800 / 24, which is 33 in integer division.
		Assert.Equal(800 / 24, Find<SelfGuitTextSizer>().GetComponent<GUIText>().fontSize);
		Rect logo = Find<SelfTextureSizers>().GetComponent<GUITexture>().pixelInset;
		Assert.Equal(new Vector2(200, 100), new Vector2(logo.width, logo.height));
	}

	[Fact]
	public void ARegisteredEmailIsFoundAndItsAdViewsAreRecorded()
	{
		// The "player" account is found on the server, and one ad shown at pause records one
		// earning for it.
		ToMenu(true, "player");
		Assert.True(EarningHandler.instance.isUserFound);
		PauseAfterAdTime();
		Assert.True(Holds(() => server.AdEarnings.TryGetValue("player@mail.example", out int n) && n == 1));
	}

	[Fact]
	public void AnUnknownEmailIsNotFound()
	{
		ToMenu(true, "ann");
		// "ann" has no earnings record, so the lookup logs not found.
		Assert.True(Logged("User not found"));
		Assert.False(EarningHandler.instance.isUserFound);
	}
}
