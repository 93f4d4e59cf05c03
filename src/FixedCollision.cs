/*
 * Handles the player car hitting an immovable obstacle. Each hit starts an UpdateLives coroutine
 * and may play an impact sound, and a crash into a bridge-tagged object also updates a mission
 * counter. SmartUpdate runs once a second and stops pending coroutines once the game is over.
 */
using UnityEngine;
using System.Collections;

public class FixedCollision : MonoBehaviour {
	
	// Only one of those should be true //
	public bool isBreakable = false;
	public bool isParent = false;
	
	/// <summary>
	/// True for waitSeconds after a hit's check; hits during that window start UpdateLives without
	/// a chance of costing a life.
	/// </summary>
	bool playerCarHasJustCollided = false;

	int numberOfFrames = 3;
	float waitSeconds = 1f;
	
	void Start() {
		InvokeRepeating("SmartUpdate", 1f ,1f);
	}
	
	void SmartUpdate() {
		if(gameObject.active && GameManager.instance.gameState == GameManager.GameState.GameOver) {
			StopAllCoroutines();
		}
	}
	
	GameObject GetGameObject() {
		return isParent ? gameObject : transform.parent.gameObject;
	}
	
	void OnCollisionEnter(Collision thisCollision){
		GameObject collidedObject = thisCollision.gameObject;
		if(collidedObject.name == ("Player Car")){
			StartCollisionWithFixed(collidedObject, thisCollision.impactForceSum.sqrMagnitude);
			if(gameObject.CompareTag("ROAD_SIDE_BRIDGE")) {
				MissionAndAchievementManager.Instance.UpdateCrashBridge();
			}
		}
	}
	
	void StartCollisionWithFixed(GameObject collidedObject, float squaredImpactForce) {
		if(!playerCarHasJustCollided) {
			StartCoroutine(UpdateLives(waitSeconds, true, collidedObject));
		} else {
			StartCoroutine(UpdateLives(waitSeconds, false, collidedObject));
		}

		if(GameManager.instance.SFXEnabled) {
			if( GetComponent<AudioClipsChooser>() ){
				AudioClipsChooser chooser = GetComponent<AudioClipsChooser>();
				if( chooser.audioClips.Length > 1 ) {
					chooser.ChooseClip(chooser.random);
				}
			}
			if(audio && !audio.isPlaying) {
				if(GameManager.instance.playerCarWasSet) {
					// Volume is the squared impact force over the squared turbo velocity, the same
					// scaling the cosmetic obstacles apply to speed.
					audio.volume = squaredImpactForce/(GameManager.instance.carScript.turboVelocity*GameManager.instance.carScript.turboVelocity);
				}
				audio.Play();
			}
		}
	}
	
	void StopCollisionWithFixed(GameObject collidedObject) {
		GameManager.instance.carScript.reduceVel = false;
	}
	
	IEnumerator UpdateLives(float waitSeconds, bool looseLife, GameObject go) {
		
		float relativeVelocity = go.rigidbody.velocity.z;
		yield return new WaitForSeconds(Time.fixedDeltaTime*numberOfFrames);
		
		if(looseLife) {
			// A life is lost only if forward speed dropped by more than 5 over the three physics
			// steps, e.g. from 30 to 22 m/s.
			if(relativeVelocity - go.rigidbody.velocity.z > 5f) {
            	AnalyticsVars.FixedCollisionCount++;
				Life.Instance.ChangeCurrentLives(-1);
			}
		}
		playerCarHasJustCollided = true;
		yield return new WaitForSeconds(waitSeconds);
		playerCarHasJustCollided = false;
	}
}
