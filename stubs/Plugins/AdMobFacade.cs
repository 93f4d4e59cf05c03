// Stand-in for the AdMob banner plug-in: keeps and prints what it was told.
using UnityEngine;

public class AdMobFacade
{
	static AdMobFacade instance;
	public bool shown;
	public int bannersRequested;

	public static AdMobFacade Instance
	{
		get
		{
			if (instance == null)
				instance = new AdMobFacade();
			return instance;
		}
	}

	public void startAd(string appId)
	{
		Debug.Log("AdMob: start " + appId);
	}

	public void show()
	{
		shown = true;
		Debug.Log("AdMob: show banner");
	}

	public void hide()
	{
		shown = false;
		Debug.Log("AdMob: hide banner");
	}

	public void requestBanner()
	{
		bannersRequested++;
		Debug.Log("AdMob: request banner");
	}
}
