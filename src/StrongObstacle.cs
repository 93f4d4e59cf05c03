/*
 * Slows the player car while it stays in contact: reduceVel is set on collision entry once the
 * player car is set, and cleared on exit.
 */
using UnityEngine;

public class StrongObstacle : FixedObstacle {

	void OnCollisionEnter(Collision collision){
		if(GameManager.instance.playerCarWasSet) {
			GameObject collidedObject = collision.gameObject;
			if(collidedObject.name == ("Player Car")){
				GameManager.instance.carScript.reduceVel = true;
				
			}
		}
	}
	void OnCollisionExit(Collision collision){
		GameObject collidedObject = collision.gameObject;
		
		if(collidedObject.name == ("Player Car")){
			GameManager.instance.carScript.reduceVel = false;
			
		}
	}

	
}
