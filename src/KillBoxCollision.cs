/*
 * Ends the game as soon as the player car's own collider enters this trigger.
 */
using UnityEngine;

public class KillBoxCollision : MonoBehaviour {

	void OnTriggerEnter(Collider thisCollider){
		GameObject collidedObject = thisCollider.gameObject;
		if(collidedObject.name == ("Player Car")){
		    GameManager.instance.GameOver();
		}
	}
}
