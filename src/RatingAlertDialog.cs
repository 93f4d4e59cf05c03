/*
 * Shows a rating prompt until the player has answered it, and records the reply. "Sure!" and "No
 * thanks" both mark the app as rated and save the profile, so the prompt is not shown again;
 * "Later!" only logs an event.
 */
using UnityEngine;

public class RatingAlertDialog : MonoBehaviour {
	public static bool shownTimedRate = false;
	
	void Start () {
	}

	public static void ShowRatingDialogIfNotYetRated()
	{
		if(!PlayerProfile.Instance.RatedApp)
			AlertDialogFacade.ShowAlertDialog("Having fun?", RatingDialogMessageMeta.RatingMessage, "RatingDialogHandler", "OnClick", "Sure!", "No thanks", "Later!", string.Empty, true);
	}
	
	void OnClick(string message) {
    	
		if (message.StartsWith(AlertDialogFacade.Button.YES.ToString())) {
			GoogleAnalyticsFacade.trackEvent("Rating Alert Dialog", "Rating", "YES", 1);
			PlayerProfile.Instance.RatedApp = true;
			PlayerProfile.Instance.SaveEverythingToDisk();
			
		} else if (message.StartsWith(AlertDialogFacade.Button.NO.ToString())) {
			GoogleAnalyticsFacade.trackEvent("Rating Alert Dialog", "Rating", "NO", 1);
			PlayerProfile.Instance.RatedApp = true;
			PlayerProfile.Instance.SaveEverythingToDisk();
		} else if (message.StartsWith(AlertDialogFacade.Button.CANCEL.ToString())) {
			GoogleAnalyticsFacade.trackEvent("Rating Alert Dialog", "Rating", "LATER", 1);
		}
	}
}
