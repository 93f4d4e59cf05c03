/*
 * Waits half a second after start, then loads scene 1 in place of the current scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(LoadGame());
	}
	
	IEnumerator LoadGame () {
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(1);
	}
}
