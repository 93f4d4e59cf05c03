// The popup schedules (MetaSystem) when their files cannot be read (no network here: the offline
// fallback runs), and the banner rules of AdSystemListener after its remote switch failed.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MetaRulesTests : GameTest
{
	// The three schedules on one object, as the scene has them, once their downloads have failed.
	static MetaSystem[] OfflineSchedules()
	{
		GameObject meta = new GameObject("Meta Systems");
		MetaSystem[] all = { meta.AddComponent<RevMobMetaSystem>(), meta.AddComponent<SubscriptionMetaSystem>(), meta.AddComponent<RatingDialogMetaSystem>() };
		WaitForTheNetwork(() => !System.Array.Exists(all, m => m.GameIncrement == null));
		return all;
	}

	[Fact]
	public void OfflineSchedule_ShowsAfterGamesOneAndTwo_ThenNever_AndNotOnStart()
	{
		foreach (MetaSystem schedule in OfflineSchedules()) {
			List<bool> shown = new List<bool>();
			for (int game = 1; game <= 4; game++)
				shown.Add(schedule.ShouldShowPopupOnGameEnd());
			Assert.Equal(new[] { true, true, false, false }, shown);
		}
		Assert.False(MetaSystem.ShouldShowOnStart);
	}

	[Fact]
	public void SecondaryCondition_FalseStillCountsTheGame_SoATargetReachedThenIsNotRetried()
	{
		MetaSystem[] s = OfflineSchedules();
		// always met: like the plain schedule
		Assert.Equal(new[] { true, true, false }, new[] { s[0].ShouldShowPopupOnGameEnd(true), s[0].ShouldShowPopupOnGameEnd(true), s[0].ShouldShowPopupOnGameEnd(true) });
		// unmet at game 1: the initial target is gone, and the increments never start
		Assert.Equal(new[] { false, false, false }, new[] { s[1].ShouldShowPopupOnGameEnd(false), s[1].ShouldShowPopupOnGameEnd(true), s[1].ShouldShowPopupOnGameEnd(true) });
		// unmet at game 2: only game 1 shows
		Assert.Equal(new[] { true, false, false }, new[] { s[2].ShouldShowPopupOnGameEnd(true), s[2].ShouldShowPopupOnGameEnd(false), s[2].ShouldShowPopupOnGameEnd(true) });
	}

	[Fact]
	public void FailedBannerSwitch_KeepsBothBannersHidden_UntilAdsAreEnabled_ThenIAdAndAdMobTakeTurns()
	{
		StartGame();
		AdSystemListener ads = Get<AdSystemListener>(Game, "adSystemListener");
		WaitForTheNetwork(() => Get<bool>(ads, "shouldHideBannerAds"));
		AdMobFacade.Instance.show();
		iAdFacade.Instance.show();
		ads.gameObject.SendMessage("OnReceivediAd", "");          // what the banner plug-ins send
		Assert.False(AdMobFacade.Instance.shown || iAdFacade.Instance.shown);
		ads.gameObject.SendMessage("OnFailedToReceiveiAd", "error");
		Assert.False(AdMobFacade.Instance.shown || iAdFacade.Instance.shown);

		GameManager.EnableAds();
		ads.gameObject.SendMessage("OnReceivediAd", "");
		Assert.True(iAdFacade.Instance.shown);
		Assert.False(AdMobFacade.Instance.shown);
		ads.gameObject.SendMessage("OnFailedToReceiveiAd", "error");
		Assert.False(iAdFacade.Instance.shown);
		Assert.True(AdMobFacade.Instance.shown);
		ads.gameObject.SendMessage("OnFailedToReceiveAdMobAd", "error");
		Assert.False(AdMobFacade.Instance.shown);
		Assert.Equal("", Errors);
	}
}
