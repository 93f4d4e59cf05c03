// Stand-in for the RevMob ads plug-in: keeps and prints what it was told.
using UnityEngine;

public static class RevMob
{
	public static class SDK
	{
		public static int fullscreensShown;

		public static void ShowFullscreen(string appId)
		{
			fullscreensShown++;
			Debug.Log("RevMob: fullscreen ad " + appId);
		}
	}

	public static class Advertiser
	{
		public static void RegisterInstall(AndroidJavaObject activity, string appId)
		{
			Debug.Log("RevMob: register install " + appId);
		}
	}
}
