/*
 * Holds tunable values for lives and for the bucks paid per mile, close shave, nice landing, and
 * single, double or triple barrel roll. Awake stores the latest instance in Instance for global
 * access.
 */
using UnityEngine;

public class GameProperties : MonoBehaviour {

	public const int defaultInitialLives = 3;
	public float looseLifeTreshold = 1f;
	
	public string __________________________________________________________________ = "__________________________________________________________________";
	public float bucksPerMile = 1f;
	public float bucksPerCloseShave = 10;
	public float bucksPerNiceLanding = 3;
	public float bucksForSingleBarrelRoll = 3;
	public float bucksForDoubleBarrelRoll = 10;
	public float bucksForTripleBarrelRoll = 50;

	//Singleton Settup
	public static GameProperties Instance;
	void Awake() {
		Instance = this; 
	}
}
