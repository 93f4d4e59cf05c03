/*
 * Collects a nitro pickup on first trigger contact from the player car. It credits nitro, pools
 * the parent after 0.05 seconds, updates mission counters, and plays the sound and the car's nitro
 * effect.
 */
using UnityEngine;

public class NitroCollision : MonoBehaviour {
	
	AudioClipsChooser chooser;
	public bool wasCollected = false;
	CarSpecialFX carFX;
	
	void OnTriggerEnter(Collider thisCollider){
		if(thisCollider.transform.parent == null) {
			return;
		}
		if(thisCollider.transform.parent.name == "Player Car" && !wasCollected){
			carFX = GameManager.instance.playerCar.GetComponent<CarSpecialFX>();
			Nitro.instance.CollectedNitro();
			wasCollected = true;
			
			// The pickup's parent, not this trigger object, goes back to the pool.
			StartCoroutine(EditorObjectPool.PoolObject(transform.parent.gameObject, 0.05f));
			
			MissionAndAchievementManager.Instance.UpdateNitrosCollected();
			if(BulletTime.Instance.bulletTime) {
				MissionAndAchievementManager.Instance.UpdateAirNitro();
			}
			
			if(GameManager.instance.SFXEnabled) {
				if(chooser != null && chooser.audioClips.Length > 1) {
					chooser.ChooseClip(chooser.random);
				}
				if(audio)
					audio.Play();
			}
			
			if(carFX != null)
				carFX.PlayNitroFX();
		}
	}
}
