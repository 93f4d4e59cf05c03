// Ads, the rating dialog and analytics, each started by what the player does.
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game under chosen PlayerPrefs and checks the ad, rating and analytics effects through
/// facades that record what was shown or sent. Banners stay hidden when the remote switch cannot be
/// reached or when the profile has ads off. One full-screen ad is shown per game over only while
/// ads are on. A first game over after owning a car asks for a rating. The analytics session opens
/// at start and closes on quit. PlayerPrefs are saved before StartGame so that the launch reads
/// them.
/// </summary>
public class MetaTests : GameTest
{
	[Fact]
	public void NoBannerWithoutTheRemoteSwitch_FullscreenAtGameOverOnlyWhileAdsAreOn()
	{
		PlayerPrefs.SetInt("Owns_Subscription_Cars", 1);   // no subscription offer: the game over may show a full-screen ad
		PlayerPrefs.Save();
		// Starting with the banner marked shown lets the wait below see the game hide it.
		AdMobFacade.Instance.shown = true;
		int requested = AdMobFacade.Instance.bannersRequested;
		StartGame();
		WaitForTheNetwork(() => !AdMobFacade.Instance.shown);   // the ads' remote switch fails
		Assert.False(AdMobFacade.Instance.shown);           // unreachable switch: banners stay hidden
		Play();
		Tap("Pause Button");
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.False(AdMobFacade.Instance.shown);
		// An unchanged request count shows that pausing and resuming asked for no new banner.
		Assert.Equal(requested, AdMobFacade.Instance.bannersRequested);
		Host.Frames(60, Dt);
		Tap("Resume");
		Host.Frames(30, Dt);

		int fullscreens = RevMob.SDK.fullscreensShown;
		Die();
		WaitForGameOverMenu();
		Assert.Equal(fullscreens + 1, RevMob.SDK.fullscreensShown);
		// With ads turned off through the profile, the next game over adds no full-screen ad.
		Profile.ShowAds = false;
		Tap("Play Again");
		Host.Frames(30, Dt);
		Die();
		WaitForGameOverMenu();
		Assert.Equal(fullscreens + 1, RevMob.SDK.fullscreensShown);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void AProfileWithAdsOff_GetsNoBannerWhenTheAppResumes()
	{
		PlayerPrefs.SetInt("ShowAds", 0);
		PlayerPrefs.Save();
		AdMobFacade.Instance.shown = false;
		StartGame();
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.False(AdMobFacade.Instance.shown);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void AfterBuyingACar_TheFirstGameOverAsksForARating_NoIsKept()
	{
		PlayerPrefs.SetInt("OwnsCar_Leonardo", 1);
		PlayerPrefs.Save();
		StartGame();
		Play();
		Host.Frames(30, Dt);
		Die();
		// The dialog is polled for up to 60 frames after the crash.
		for (int i = 0; i < 60 && AlertDialogFacade.OpenDialog == null; i++)
			Host.Frame(Dt);

		Assert.Equal("Having fun?", AlertDialogFacade.OpenDialog.title);
		// Answer 1 is logged as NO, yet RatedApp is stored as 1, so the question is not asked
		// again.
		Answer(1);
		Assert.True(Profile.RatedApp);
		Assert.Equal(1, PlayerPrefs.GetInt("RatedApp"));
		Assert.Contains("Rating Alert Dialog / Rating / NO / 1", GoogleAnalyticsFacade.events);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void SessionOpensAtStart_RunsAreTracked_AndQuitSendsTheDayAndEndsIt()
	{
		StartGame();
		Assert.True(GoogleAnalyticsFacade.sessionOpen);
		GoogleAnalytics copy = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();   // as when its scene loads again
		Host.Frame(Dt);
		// Unity's == reports a destroyed object as null, so the duplicate was removed after one
		// frame.
		Assert.True(copy == null);
		Play();
		Host.Frames(90, Dt);
		Die();
		WaitForGameOverMenu();
		Application.Quit();

		Assert.True(Host.QuitRequested);
		Assert.False(GoogleAnalyticsFacade.sessionOpen);
		Assert.Contains("Missions / Drive 1 mile. mission completed /  / 0", GoogleAnalyticsFacade.events);
		Assert.Contains(GoogleAnalyticsFacade.events, e => e.StartsWith("Level Death Category / level name: "));
		// Exactly one play time event is sent, on quit.
		Assert.Single(GoogleAnalyticsFacade.events, e => e.StartsWith("Play Time / "));
		Assert.Equal("", Errors);
	}
}
