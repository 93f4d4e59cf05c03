/*
 * Fills the inherited popup schedule for the rating dialog from a remote JSON document, so
 * ShouldShowPopupOnGameEnd can decide after each game; a fixed schedule replaces it when the
 * download fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class RatingDialogMetaSystem : MetaSystem {
	public static RatingDialogMetaSystem Instance{ get; protected set; }
    
	void Awake () 
	{
        if(Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
	}
	
	IEnumerator Start () {
		url= "http://conf.gameconfig.example/android/carros/metaRating.txt";
		WWW www = new WWW (url);
		yield return www;
		_currentGameIndex = 0;
		if (www.error == null) {
			_jsonInfo = LitJson.JsonMapper.ToObject(www.text);
			ShouldShowOnStart = _jsonInfo["showonstart"].ToString() == "true";
			InitialGame = int.Parse(_jsonInfo["initialgame"].ToString());
			GameIncrement = ParseStringToIntList("gameincrement");
		} else {
			Debug.Log ("Nao achei arquivo para ler");
			ShouldShowOnStart = false;
			// Fallback schedule: popup after game 1, then after game 2 (1 + 1), then never.
			InitialGame = 1;
			GameIncrement = new List<int>();
			GameIncrement.Add(1);
		}
	}
}
