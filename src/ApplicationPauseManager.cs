/*
 * Frees inactive pooled objects, unused assets and memory when the app pauses, and recreates
 * destroyed pool objects on resume.
 */
using UnityEngine;

public class ApplicationPauseManager : MonoBehaviour {

	void OnApplicationPause(bool pause) {
		if (!pause) {
			EditorObjectPool.RecreateDestroyedObjects();
		} else {
			EditorObjectPool.DestroyInactivePoolObjects();		
			Resources.UnloadUnusedAssets();
			System.GC.Collect();	
		}
	}
}
