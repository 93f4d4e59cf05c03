// Stand-in for the iAd banner plug-in: keeps and prints what it was told.
using UnityEngine;

public class iAdFacade
{
	static iAdFacade instance;
	public bool shown;

	public static iAdFacade Instance
	{
		get
		{
			if (instance == null)
				instance = new iAdFacade();
			return instance;
		}
	}

	public void show()
	{
		shown = true;
		Debug.Log("iAd: show banner");
	}

	public void hide()
	{
		shown = false;
		Debug.Log("iAd: hide banner");
	}
}
