/*
 * Downloads the rating prompt text when the scene starts and publishes it through the static
 * RatingMessage, keeping the first instance alive across scene loads.
 */
using UnityEngine;
using System.Collections;

public class RatingDialogMessageMeta : MonoBehaviour {
	public static RatingDialogMessageMeta Instance { get; private set; }
	
	public static string RatingMessage {get;private set;}
	
	private const string ratingMessageURL = "http://conf.gameconfig.example/android/bowling/metaRatingMessage.txt";
	
	// Use this for initialization
    void Awake(){
        if(Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }
	
	IEnumerator Start () {
		WWW wwwRatingMessage = new WWW(ratingMessageURL);
		
		yield return wwwRatingMessage;
		
		// Until the request completes RatingMessage stays null; any download error selects the
		// built-in text instead.
		if(wwwRatingMessage.error == null)
		{
			RatingMessage = wwwRatingMessage.text;
		}
		else
		{
			RatingMessage = "Please rate us 5 stars!!";
		}
	}
}
