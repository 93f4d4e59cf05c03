/*
 * Keeps one shared TimedAds object per AdType and decides whether a full-screen ad is shown at the
 * end of a game. The constructor registers each new object in the static instances map, so
 * AdForType returns the same object for a type on every later call. ShowAdIfNeeded shows the ad
 * only when the remote flag checked by AdSystemListener passed and RevMobMetaSystem also allows a
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimedAds{
	public enum AdType{
		BRAVERIAAdsPopUp,
		BRAVERIAAdsFullScreen,
		Null
	}
	
	protected int nextPlayToShowAd;
	protected int currentPlay;
	protected int adShowCountIncrement;
	protected AdType adType;
	
	protected static Dictionary<AdType, TimedAds> instances = new Dictionary<AdType, TimedAds>();
	
	public static TimedAds AdForType(AdType type){
		TimedAds adInstance = null;
		if(instances.ContainsKey(type)){
			adInstance = instances[type];
		}else{
			adInstance = new TimedAds(type);
		}
		return adInstance;
	}
	
	public static void ResetAllCounters(){
		foreach(TimedAds ad in instances.Values){			
			ad.ResetAdCount();
		}
	}
	
	public void ResetAdCount(){
		nextPlayToShowAd = 3;
		currentPlay = 0;
		adShowCountIncrement = 3;
	}

	private TimedAds(AdType type){
		adType = type;
		nextPlayToShowAd = 3;
		currentPlay = 0;
		adShowCountIncrement = 3;
		
		// Dictionary.Add throws on a duplicate key, which is why construction goes only through
		// AdForType after its ContainsKey check.
		instances.Add(type, this);
	}
	
	public void ShowAdIfNeeded(){					
		bool metaPassed = CheckForBRAVERIAAdsMeta();
		Debug.Log("metaPassed = " + metaPassed);
		if(metaPassed && RevMobMetaSystem.Instance.ShouldShowPopupOnGameEnd()){			
			RevMob.SDK.ShowFullscreen(PlayerProfile.BRAVERIAAdsAppId);
		}
	}
	
	private void ShowAd(){
		switch (adType){
		case AdType.BRAVERIAAdsPopUp:
		    RevMob.SDK.ShowFullscreen(PlayerProfile.BRAVERIAAdsAppId);
			break;
		case AdType.BRAVERIAAdsFullScreen:
			RevMob.SDK.ShowFullscreen(PlayerProfile.BRAVERIAAdsAppId);
			break;
		case AdType.Null:
		default:
		    break;
		}
	}
	
	private bool CheckForBRAVERIAAdsMeta(){
		return AdSystemListener.CheckForBRAVERIAAdsMeta();
	}
}
