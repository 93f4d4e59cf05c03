/*
 * Reacts to the player car driving through a non-blocking obstacle such as a sign, cone or
 * roadblock. The Obstacle component and the tag are read from this object when isParent is set,
 * and otherwise from its parent. On trigger entry, a breakable piece is handed to physics and a
 * sound plays with volume scaled by the car's speed. If the obstacle was not already hit, the
 * matching destroyed counter goes up.
 */
using UnityEngine;

public class CosmeticCollision : MonoBehaviour {

	// Only one of those should be true //
	public bool isBreakable = false;
	public bool isParent = false;
	
	Obstacle obstacle;
	
	void Start() {
		obstacle = GetGameObject().GetComponent<Obstacle>();
	}
	
	GameObject GetGameObject() {
		return isParent ? gameObject : transform.parent.gameObject;
	}
	
	void OnTriggerEnter(Collider thisCollider){
		if(thisCollider.transform.parent == null) {
			return;
		}
		GameObject collidedObject = thisCollider.transform.parent.gameObject;
		if(collidedObject.name == ("Player Car")){
			StartCollisionWithObject(collidedObject, thisCollider.transform.parent.rigidbody.velocity.sqrMagnitude);
			
			if(obstacle && !obstacle.wasHit) {
				if(GetGameObject().CompareTag("SIGN")) {
					MissionAndAchievementManager.Instance.UpdateSignsDestroyed();
				} else if(GetGameObject().CompareTag("CONE")) {
					MissionAndAchievementManager.Instance.UpdateConesDestroyed();
				} else if(GetGameObject().CompareTag("ROADBLOCK")) {
					MissionAndAchievementManager.Instance.UpdateRoadblocksDestroyed();
				}
			}
		}
	}
	
	void StartCollisionWithObject(GameObject collidedObject, float squaredSpeed) {
		if(isBreakable) {
			rigidbody.isKinematic = false;
			// The explosion origin sits 5 units behind the piece, with a sideways offset drawn
			// from the integer range -5 to 4, so pieces are thrown forward and to a varying side.
			rigidbody.AddExplosionForce(100, rigidbody.position - new Vector3(Random.Range(-5, 5), 0, 5), 10, 0.5f, ForceMode.VelocityChange);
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
					// Volume is the squared car speed over the squared turbo velocity, e.g. 20 m/s
					// against a turbo of 40 gives 400/1600 = 0.25.
					audio.volume = squaredSpeed/(GameManager.instance.carScript.turboVelocity*GameManager.instance.carScript.turboVelocity);
				}
				audio.Play();
			}
		}
	}
	
	void StartCollisionWithGas(GameObject collidedObject) {
		Gasoline.ReceivedGas(Gasoline.GallonSize.SMALL);

		if(GameManager.instance.SFXEnabled) {
			if( GetComponent<AudioClipsChooser>() ){
				AudioClipsChooser chooser = GetComponent<AudioClipsChooser>();
				if( chooser.audioClips.Length > 1 ) {
					chooser.ChooseClip(chooser.random);
				}
			}
			if(audio)
				audio.Play();
		}
	}
	
	void StopCollisionWithObject(GameObject collidedObject) {

	}
	
	void StopCollisionWithGas(GameObject collidedObject) {

	}
}
