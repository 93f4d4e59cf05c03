/*
 * Raises fog when no cliff is in view and lowers it when one is. Once a second, SmartUpdate tests
 * every collider under each cliff against the main camera's frustum and sets the target density.
 * Update then eases the fog density toward that target, but only while the game is playing with a
 * player car set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FogManager : MonoBehaviour {

	public List<GameObject> cliffs = new List<GameObject>();
	public float minDensity = 0.001f;
	public float maxDensity = 0.008f;
	public float transitionTime = 4.0f;
	
	Plane[] planes;
	
	static FogManager instance;
	
	void Awake () {
		instance = this;
	}
	
	public static FogManager Instance {
		get {
			if (instance == null) {
				// When no instance exists yet, one is created on the GameManager object.
				instance = GameManager.instance.gameObject.AddComponent<FogManager>();
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		// In the level creation scene the target is never updated, so it stays at minDensity.
		if (!GameManager.instance.levelCreationScene) {
			InvokeRepeating("SmartUpdate", 1, 1);
		}
		
		vel = 0;
		targetDensity = minDensity;
	}
	
	void SmartUpdate () {
		bool shouldBreak = false;
		planes = GeometryUtility.CalculateFrustumPlanes(Camera.mainCamera);
		foreach (GameObject temp in cliffs) {
		if (!shouldBreak) {
				Collider[] colliders = temp.GetComponentsInChildren<Collider>();
			   	foreach (Collider c in colliders) {
					// One visible collider is enough; shouldBreak skips any further bounds tests
					// once it is set.
					if (!shouldBreak && GeometryUtility.TestPlanesAABB(planes, c.bounds)) {
						targetDensity = minDensity;
						shouldBreak = true;	
					}
				}
			}
		}
		if (!shouldBreak) {
			targetDensity = maxDensity;
		}	
	}
	
	/// <summary>
	/// vel holds the current rate of change that SmoothDamp carries from one frame to the next.
	/// </summary>
	float vel;
	float targetDensity;
	
	// Update is called once per frame
	void Update () {
		if (GameManager.instance.playerCarWasSet && GameManager.instance.gameState == GameManager.GameState.Playing) {
			RenderSettings.fogDensity = Mathf.SmoothDamp(RenderSettings.fogDensity, targetDensity, ref vel, transitionTime);
		} else {
			RenderSettings.fogDensity = minDensity;
		}
	}
}
