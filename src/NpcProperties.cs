using UnityEngine;

/// <summary>
/// Editor-set driving parameters that Start pushes into a SimpleNpcCar on the same object.
/// </summary>
public class NpcProperties : MonoBehaviour {
	
	public int goToLane;	
	public float orGoToCustomPosition;
	public float laneChangeTime;
	public float laneChangeTriggerDistance = 30.0f;
	public float changeLaneMaxAngle = 45.0f;
	public float blinkBeforeChangeLaneDistance = 5.0f;
	public float cruiseVelocity = 20.0f;
	
	public void Start () {
		
		SimpleAutomaticCar thisCar = null;
		
		// Simple NPC CARS //
		if (gameObject.tag == "NPCCAR" && GetComponent<SimpleNpcCar>())
			thisCar = gameObject.GetComponent<SimpleNpcCar>();
		
		// Computing the desired value of the "future" car //
		float newSwitchCarX = 1.6f*(goToLane*2-5);
		if(goToLane == 0) {
			newSwitchCarX = orGoToCustomPosition;
		}
		
		// Setting some values for this NPC car based on the editor info //
		if (thisCar != null){
	    	thisCar.futureCarX = newSwitchCarX;
			thisCar.laneChangeTriggerDistance = laneChangeTriggerDistance;
			thisCar.laneChangeTime = laneChangeTime;
			thisCar.blinkBeforeChangeLaneDistance = blinkBeforeChangeLaneDistance;
			thisCar.cruiseVelocity = cruiseVelocity;
			thisCar.changeLaneMaxAngle = changeLaneMaxAngle;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
