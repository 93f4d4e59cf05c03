using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that holds the lives count. After every change it grants a short invincibility window.
/// </summary>
public class Life : MonoBehaviour {
	private static Life instance;
	public static Life Instance { get { return instance; } }
	
	public int currentLives { get; set; }
	public int maxLives { get; set; }
	public int startLives { get; set; }
	
	private float enterVelocity;
	private float relativeVelocity;
	internal float defaultLifeTreshold;
	internal float looseLifeTreshold { get; set; }
	public CarSpecialFX carFX;
	public LifeMeter lifeMeter;
	
	private int numberOfFrames = 20;
	
	
	void Start() {
	}
	
	void Awake() {
		instance = this;
		// This runs before any code has set looseLifeTreshold, so it copies the property's default
		// value.
		defaultLifeTreshold = looseLifeTreshold;
	}
	
	public void ChangeCurrentLives(int livesBefore, int livesNow) {
		currentLives = livesNow;
		carFX.UpdateCarLifeFX(livesBefore, livesNow);
		// 100000 marks a window that is already active. Skipping here stops a nested coroutine
		// from saving 100000 as the threshold to restore.
		if(looseLifeTreshold != 100000) StartCoroutine(KeepInvincible(looseLifeTreshold, 1.0f));
		lifeMeter.UpdateLifeBar(currentLives.ToString());

	}
	
	public void ChangeCurrentLives(int delta) {
		carFX.UpdateCarLifeFX(currentLives, currentLives+delta);
		currentLives += delta;
		if(looseLifeTreshold != 100000) StartCoroutine(KeepInvincible(looseLifeTreshold, 1.0f)); //hardcoded number for large time to simulate infinity, since the threshold does not accept the proper float constant
		lifeMeter.UpdateLifeBar(currentLives.ToString());
	}
	
	/// <summary>
	/// Raises the threshold for the given time and then puts the passed value back. The caller has
	/// to pass the real threshold, never the 100000 marker.
	/// </summary>
	public IEnumerator KeepInvincible(float threshold, float seconds) {
		looseLifeTreshold = 100000; //hardcoded number for large time to simulate infinity, since the threshold does not accept the proper float constant
		yield return new WaitForSeconds(seconds);
		looseLifeTreshold = threshold;
	}
}
