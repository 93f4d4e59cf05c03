using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// A traffic car that cruises forward and slides laterally to futureCarX when the player gets
/// within the trigger distance.
/// </summary>
public class SimpleNpcCar : SimpleAutomaticCar {
	
	private float currentCarX;
	private float newPosition;
	private Quaternion temp;
	private float laneChangeStartX;
	private float desiredDistance;
	private float desiredSteer;
	private float desiredXVelocity;
	
	List<AnimationState> anims;
	Animation anim;
	
	protected override void Start() {
		
		base.Start();
		
		temp = new Quaternion();
		anim = GetComponentInChildren<Animation>();
		
		// Retrieving the array of animations for this NPCCar
		anims = new List<AnimationState>();
		// Clip order matters: index 0 is treated as steering left and index 1 as steering right.
		if (anim)
			foreach (AnimationState state in anim)
				anims.Add(state);
			
		if (anim)
			anim.playAutomatically = false;
		
	}
	
	protected override void Update () {
		
		base.Update();
		
		// This car needs to have a rigid body, and its kinematic boolean enabled for it to adjust its side plane
		if(rigidbody && !rigidbody.isKinematic){
						
			// Retrieving some data
			currentCarX = transform.position.x;
						
			// Moving the car
			if(Mathf.Approximately(laneChangeTime, 0.0f)) {
				if(carStatus != CarStatus.Crashing) {
					transform.Translate(Vector3.forward * cruiseVelocity * Time.deltaTime);
					if(carStatus == CarStatus.Waiting || carStatus == CarStatus.Driving) {
					} else {
						// This is the progress of the lane change as a signed fraction. It divides
						// by zero when futureCarX equals initialCarX.
						desiredDistance = (desiredCarX - currentCarX)/Mathf.Abs(futureCarX - initialCarX);
						transform.LookAt(transform.position + new Vector3(
							DesiredX(desiredDistance) * Mathf.Abs(Mathf.Sin(changeLaneMaxAngle * Mathf.Deg2Rad)), 
							0, 1));
					}
				}
			} else if(carStatus != CarStatus.Crashing) {
				transform.Translate(Vector3.forward * cruiseVelocity * Time.deltaTime);
			}

			// This tolerance both sets the size of the first lateral nudge and decides when the
			// target lane counts as reached.
			float switchCarXOffSet = 0.05f;
			
			// Lane change control block
			if(futureCarX != 0 && GameManager.instance.playerCarWasSet) {
				// The car enters PreChangeLane, which starts the blink animation,
				// blinkBeforeChangeLaneDistance before the actual trigger distance.
				if(transform.position.z - GameManager.instance.playerCarTransform.position.z < 
				laneChangeTriggerDistance + blinkBeforeChangeLaneDistance && 
				carStatus == CarStatus.Driving){
					carStatus = CarStatus.PreChangeLane;
				}
				if(transform.position.z - GameManager.instance.playerCarTransform.position.z < 
				laneChangeTriggerDistance && 
				carStatus == CarStatus.PreChangeLane){
					laneChangeStartX = transform.position.x;
					xVelocity = 0;
					desiredXVelocity = 0;
					// A fixed 0.1 step toward the target moves the car past the dead zone. If
					// laneChangeStartX equals futureCarX this is 0/0, which gives NaN.
					transform.Translate((futureCarX - laneChangeStartX) / 
						Mathf.Abs(futureCarX - laneChangeStartX) * switchCarXOffSet * 2, 0, 0);
					carStatus = CarStatus.ChangingLane;
				}
			}
			
			if(carStatus == CarStatus.PreChangeLane || carStatus == CarStatus.ChangingLane) {
				if(futureCarX > currentCarX + switchCarXOffSet) {
					if(anim && anims.Count > 1) {
						anim.clip = anims[1].clip; // Loading steering right anim
					}
				} else if(futureCarX < currentCarX - switchCarXOffSet) {
					if(anim && anims.Count > 0){
						anim.clip = anims[0].clip; // Loading steering left anim	
					}
				}
				
				if(anim && !anim.isPlaying){
					anim.Play();
				}
			} else {
				if(anim && anim.isPlaying){
					anim.Stop();
					anim.clip = null;
				}
			}
			
			switch (carStatus)
			{
				case CarStatus.ChangingLane:
					// This result only steers a zero-time lane change (above); it keeps its own
					// velocity, apart from the xVelocity of the position SmoothDamp below.
					desiredCarX = Mathf.SmoothDamp(laneChangeStartX, futureCarX, ref desiredXVelocity, laneChangeTime/20.0f);
					
					// The lane counts as reached within 0.1 of futureCarX.
					if(currentCarX > futureCarX + switchCarXOffSet * 2 || 
						currentCarX < futureCarX - switchCarXOffSet * 2){
												
						if(laneChangeTime > 0){
							// Translating the truck towards the desired lane
							newPosition = Mathf.SmoothDamp(currentCarX, futureCarX, ref xVelocity, laneChangeTime/2.0f);
							transform.position = new Vector3(newPosition, transform.position.y, transform.position.z);
						}
					}else{
						carStatus = CarStatus.FinishedChangingLane;
					}
					break;
			}

		}
	}
	
	/// <summary>
	/// Builds a bump over |x| in 0..1 that peaks at 1 when |x| is 0.5 and carries the sign of x;
	/// for example, x 0.25 gives 0.75. Outside that range it returns 0.
	/// </summary>
	private float DesiredX(float x) {
		float desiredX =  -4 * Mathf.Pow(x, 2) + 4 * Mathf.Abs(x);
		if(desiredX >= 0)
			if(x >= 0)
				return desiredX;
			else
				return -(desiredX);
		else
			return 0;
	}
}
