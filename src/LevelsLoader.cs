/*
 * Loads two scenes additively, one after the other, behind a splash. Start begins scene 1. Update
 * then steps through a state value: when scene 1 finishes, it swaps splash child 1 for child 2 and
 * begins scene 2. When scene 2 is done and the screen is touched, Fire1 is pressed or the splash
 * time has passed, it destroys any Main Camera, initialises the level spawner, and then idles.
 */
using UnityEngine;

public class LevelsLoader : MonoBehaviour {

	private AsyncOperation async;
	private Color temp;
	private int checkForChange = 0;
	private float splashStartTime;
	private float splashTutorialMinimumTime;
	
	// Use this for initialization
	void Start () {
		async = Application.LoadLevelAdditiveAsync(1);
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (checkForChange) {
		case 0: //LEVEL 1
			if (async.isDone) {
				checkForChange = 1;
				transform.FindChild("2").gameObject.active = true;
				transform.FindChild("1").gameObject.active = false;
				async = Application.LoadLevelAdditiveAsync(2);
				splashStartTime = Time.time;
			}
			break;
		case 1: //Level 2
			if (async.isDone) {
				if (Input.touchCount > 0 || Input.GetButtonDown("Fire1") || Time.time - splashStartTime > splashTutorialMinimumTime) {
					// A value of -1 matches no case, so the camera removal and Init run only once.
					checkForChange = -1;
					GameObject cameraObject = GameObject.Find("Main Camera");
					if(cameraObject != null){
						Destroy(cameraObject); 
					}
				
					LevelManager levelManager = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
					levelManager.Init();
				}
			}
			break;
		}
	}
}
