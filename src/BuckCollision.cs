/*
 * Handles a collectible buck. The first time a collider whose parent is named Player Car enters
 * the trigger, it credits the profile, updates mission counters and the HUD, and plays a sound. It
 * then runs the pickup animation if there is one, or returns the object to the pool. Start finds
 * the rotate and pickup animations among the child Animation components by clip name. While the
 * pickup animation plays, Update pins the buck's x and z to the player car so the pickup effect
 * follows it.
 */
using UnityEngine;
using System.Collections;

public class BuckCollision : MonoBehaviour {
	
	Vector3 rotationStep;
	
	PlayerProfile profileScript;
	
	public Animation animPick;
	
	Animation animRotate;
	Animation[] anims;
	
	Vector3 temp;
	Vector3 bucksFixedRot;
	
	Game_HUD gameHud;
	
	/// <summary>
	/// Set on the first collection, so later trigger entries from other player colliders on the
	/// same car are ignored.
	/// </summary>
	public bool wasCollected = false;
	
	void Start(){
		
		rotationStep = new Vector3(0.0f, 0.0f, 10f);
		profileScript = PlayerProfile.Instance;
		
		anims = GetComponentsInChildren<Animation>();
		
		foreach(Animation anim in anims) {
			if(anim.clip.name == "coinRotate") {
				animRotate = anim;
			}
			if(anim.clip.name == "coinpickup") {
				animPick = anim;
			}
		}
		bucksFixedRot = new Vector3(90.0f, 0, 0);
		
		if(GameObject.Find("Game HUD")) {
			gameHud = GameObject.Find("Game HUD").GetComponent<Game_HUD>();
		}
		
	}
	
	void Update () {		
		if(animPick != null && animPick.isPlaying) {
			temp = transform.position;
			temp.z = GameManager.instance.playerCarTransform.position.z;
			temp.x = GameManager.instance.playerCarTransform.position.x;
			transform.position = temp;
		}
		
	}

	void OnTriggerEnter(Collider thisCollider){
		if(thisCollider.transform.parent == null) {
			return;
		}
		if(thisCollider.transform.parent.name == "Player Car" && !wasCollected){
			profileScript.CollectedBucks();
			wasCollected = true;
			
			MissionAndAchievementManager.Instance.UpdateBucksCollected();
			
			// Collecting while bullet time is active also counts toward the airborne-buck counter.
			if(BulletTime.Instance.bulletTime) {
				MissionAndAchievementManager.Instance.UpdateAirBucks();
			}
			
			if(gameHud) {
				gameHud.UpdateBucksFeedback(BucksReason.GotBuck, 0, InAppSetup.Instance.SetupBucksValue());
			}
			
			if(GameManager.instance.SFXEnabled) {
				if( GetComponent<AudioClipsChooser>() ){
					AudioClipsChooser chooser = GetComponent<AudioClipsChooser>();
					if( chooser.audioClips.Length > 1 ) {
						chooser.ChooseClip(chooser.random);
					}
					else {
						chooser.audioSource.clip = chooser.audioClips[0];
					}
					if(audio)
						audio.Play();
				}
			}
			
			if(animPick != null) {
				transform.eulerAngles = bucksFixedRot;
				animPick.Play();
			} else {
				EditorObjectPool.PoolObject(gameObject);		
			}
		}
	}
	
	IEnumerator HideMesh(float waitSeconds) {
		yield return new WaitForSeconds(waitSeconds);
		animRotate.gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
}
