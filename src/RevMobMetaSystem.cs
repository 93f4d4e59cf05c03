/*
 * Loads its own remote JSON document into the inherited MetaSystem schedule fields, following the
 * same steps and the same fixed fallback as the other meta systems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class RevMobMetaSystem : MetaSystem {
	public static RevMobMetaSystem Instance{ get; protected set; }
    
	void Awake ()
	{
        if(Instance == null) {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
	}
	
	IEnumerator Start () {
		url= "http://conf.gameconfig.example/android/carros/metaRevMob.txt";
		WWW www = new WWW (url);
		yield return www;
		_currentGameIndex = 0;
		if (www.error == null) {
			_jsonInfo = LitJson.JsonMapper.ToObject(www.text);
			// Only a value whose text is exactly "true" enables showing at start; any other text
			// leaves it off.
			ShouldShowOnStart = _jsonInfo["showonstart"].ToString() == "true";
			InitialGame = int.Parse(_jsonInfo["initialgame"].ToString());
			GameIncrement = ParseStringToIntList("gameincrement");
		} else {
			ShouldShowOnStart = false;
			InitialGame = 1;
			GameIncrement = new List<int>();
			GameIncrement.Add(1);
		}
	}
}
