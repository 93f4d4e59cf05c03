/*
 * Copies the showonstart, initialgame and gameincrement keys of a remote JSON document into the
 * inherited schedule once the request completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class SubscriptionMetaSystem : MetaSystem {
	public static SubscriptionMetaSystem Instance{ get; protected set; }
    
	void Awake () 
	{
        if(Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
	}
	
	IEnumerator Start () {
		url= "http://conf.gameconfig.example/android/carros/metaSubscription.txt";
		WWW www = new WWW (url);
		yield return www;
		_currentGameIndex = 0;
		if (www.error == null) {
			_jsonInfo = LitJson.JsonMapper.ToObject(www.text);
			ShouldShowOnStart = _jsonInfo["showonstart"].ToString() == "true";
			InitialGame = int.Parse(_jsonInfo["initialgame"].ToString());
			// gameincrement is a space-separated list of offsets from InitialGame; for example "2
			// 5" with initialgame 3 shows popups after games 3, 5 and 8.
			GameIncrement = ParseStringToIntList("gameincrement");
		
		} else {
			ShouldShowOnStart = false;
			InitialGame = 1;
			GameIncrement = new List<int>();
			GameIncrement.Add(1);
		}
	}
}
