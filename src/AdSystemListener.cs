/*
 * Decides whether banner ads are shown and keeps AdMobFacade and iAdFacade in step with that
 * decision. Start registers the component with GameManager. When the profile allows ads, Start
 * launches two coroutines that each download a remote flag. One sets the static bcfadsMetaPassed,
 * which CheckForBRAVERIAAdsMeta reads, and the other decides whether banners start.
 * shouldHideBannerAds is the shared switch that the ad callbacks, resume handling and banner
 * requests consult, so HideBannerAds and ShowBannerAds set it before they touch the facades.
 */
using UnityEngine;
using System.Collections;

public class AdSystemListener : MonoBehaviour {
	public const string appId = "YOUR_ADMOB_PUBLISHER_ID";
	public const string appId_iOS = "YOUR_ADMOB_PUBLISHER_ID_IOS";
	private string bannerMeta = "http://conf.racing-config.example/android/carros/meta1.txt";
	private string bcfaPopUpMeta = "http://conf.racing-config.example/android/carros/meta2.txt";
	/// <summary>
	/// Static, so SetupBannerAds starts the banner at most once per process even if this component
	/// is recreated; OnApplicationPause does not check it.
	/// </summary>
	private static bool alreadyLoadedBannerAd = false;
	
	private bool remoteShouldHideBannerAds = false;
	internal bool shouldHideBannerAds = false;
	private static bool shouldHideBraveriaAds = false;
	
	protected static bool bcfadsMetaPassed = false;
	
	public void HideBannerAds()
	{
		shouldHideBannerAds = true;
		shouldHideBraveriaAds = true;
		AdMobFacade.Instance.hide();
		iAdFacade.Instance.hide();
	}
	
	public void ShowBannerAds()
	{
		shouldHideBannerAds = false;
		shouldHideBraveriaAds = false;
		AdMobFacade.Instance.show();
		iAdFacade.Instance.show();
	}
	void Start () 
	{
		GameManager.instance.adSystemListener = this;
		if(PlayerProfile.Instance.ShowAds)
		{
			StartCoroutine(SetupBRAVERIAAds());
			StartCoroutine(SetupBannerAds());
		}
		else
		{
			shouldHideBannerAds = true;
		}
	}
	
	public static bool CheckForBRAVERIAAdsMeta()
	{
		return bcfadsMetaPassed && !shouldHideBraveriaAds;
	}
	
	IEnumerator SetupBRAVERIAAds () {
        WWW metaUrl = new WWW (bcfaPopUpMeta);        
		yield return metaUrl;
		
		if(metaUrl.error == null)
		{
			// Only a body of exactly "0" passes; any other text, including "0" with trailing
			// whitespace, fails.
			bcfadsMetaPassed = metaUrl.text == "0";
		}
		else
		{
			bcfadsMetaPassed = false;
		}
    }
	
	IEnumerator SetupBannerAds () {
        WWW metaUrl = new WWW (bannerMeta);
		
		yield return metaUrl;
		if(metaUrl.error == null)
		{	
			// A body of "0" keeps banners allowed; any other body, or a failed download, hides
			// them.
			remoteShouldHideBannerAds = !(metaUrl.text == "0");
		}
		else
		{
			remoteShouldHideBannerAds = true;
		}
		
		if(remoteShouldHideBannerAds)
		{
			shouldHideBannerAds = true;
			AdMobFacade.Instance.hide();
			iAdFacade.Instance.hide();
		}
		else
		{
			// Keeps a hide that was requested before the download finished, for example by
			// HideBannerAds, and rechecks the profile in case ads were turned off in the meantime.
			shouldHideBannerAds = shouldHideBannerAds || !PlayerProfile.Instance.ShowAds;
			
			if(shouldHideBannerAds){
				AdMobFacade.Instance.hide();
				iAdFacade.Instance.hide();
			}
			else if(!alreadyLoadedBannerAd){
				AdMobFacade.Instance.startAd(appId);
				AdMobFacade.Instance.show();
				alreadyLoadedBannerAd = true;
			}
		}
    }
	
		
	/// <summary>
	/// When an iAd fails, the AdMob banner is shown instead, unless banners are meant to be hidden.
	/// </summary>
	public void OnFailedToReceiveiAd(string error){
		if(!shouldHideBannerAds){
			iAdFacade.Instance.hide();
			AdMobFacade.Instance.show();
		}else{
			HideBannerAds();
		}
    }

	public void OnFailedToReceiveAdMobAd(string error){
		AdMobFacade.Instance.hide();
    }
	
	/// <summary>
	/// A received iAd takes the banner slot from AdMob.
	/// </summary>
	public void OnReceivediAd(string success){
		if(!shouldHideBannerAds){
			AdMobFacade.Instance.hide();
			iAdFacade.Instance.show();
		}else{
			HideBannerAds();
		}
    }
	
	public void OnClickedOnBanner(string pause){
		if(GameManager.instance.gameState == GameManager.GameState.Playing)
		{
			GameManager.instance.gameHud.transform.GetComponentInChildren<PauseScreen>().PauseInstantly();
		}
    }
	
	public void OnFinishedViewingBanner(string pause){
    }
	
	/// <summary>
	/// On resume the banner state is applied again, and startAd is called on every resume, whatever
	/// alreadyLoadedBannerAd holds.
	/// </summary>
	public void OnApplicationPause(bool appPaused) {
		if(!appPaused){
			if(shouldHideBannerAds){
				AdMobFacade.Instance.hide();
				iAdFacade.Instance.hide();
			}else{
				AdMobFacade.Instance.startAd(appId);
				AdMobFacade.Instance.show();
			}
		}
    }
	
	public void RequestAdmobBanner()	{
		if(!shouldHideBannerAds){
			AdMobFacade.Instance.requestBanner();
		}
	}
}
