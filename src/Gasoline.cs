/*
 * Tracks the player car's fuel in a single shared instance. Each frame while a player car is set,
 * fuel drops with elapsed time, scaled by the car's speed, and a beep plays at shrinking intervals
 * once the level falls below the alarm threshold. Static calls refill by pickup size or restore
 * the starting amount.
 */
using UnityEngine;

public class Gasoline : MonoBehaviour {
	public enum GallonSize { SMALL, MEDIUM, LARGE  };
	GameObject gasHud;
	public float startingGas =  15.0f;
	public float maxGas = 200.0f;
	internal float currentGas;
	float percentageLeft;
	public  float smallGallon = 10.0f;
	public  float mediumGallon = 20.0f;
	public  float largeGallon = 30.0f;
	public float spendRate =  0.6f;
	float spendFactor;
	float currentSpeed;
	string updatedString;
	//sound configuration
	public  float playAlarmBelow = 10.0f;
	public float alarmLoopTimeRatio = 0.5f;
	float nextBip = 1.0f;

	public static Gasoline instance;
	
	
	void Awake() {
		
		// The static methods below act on whichever component ran Awake last.
		instance = this;
		
	}
	
	// Use this for initialization
	void Start () {
		currentGas = startingGas;
		gasHud = GameObject.Find("Gasoline Meter");
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.instance.playerCarWasSet) {
	

			currentSpeed = GameManager.instance.playerCar.rigidbody.velocity.magnitude;
			
			// Sets fuel back to zero when the previous frame's subtraction went below it.
			if(currentGas <= 0.0f) { //Out of gas, no more use of the car
				currentGas = 0.0f;
			} else {
				if (currentSpeed >= GameManager.instance.carScript.slowVelocity/3 &&  currentSpeed <= GameManager.instance.carScript.cruiseVelocity) {
					spendFactor = 1.0f;
				} else if ( currentSpeed > GameManager.instance.carScript.cruiseVelocity) {
					
					int spendtmp = (int)(10 *  currentSpeed / GameManager.instance.carScript.turboVelocity);		
					spendFactor =  1 + spendtmp/10;
				}
			
				// spendRate is gas a second, so burn does not depend on frame rate.
				currentGas -= spendRate * spendFactor * Time.deltaTime;
			}
		


				
				
			if(currentGas < playAlarmBelow) {
				percentageLeft = currentGas/playAlarmBelow;
				if (percentageLeft < nextBip) {	
					if (GameManager.instance.SFXEnabled) {
						audio.Play();
					}
					// The next beep needs a smaller fraction. With playAlarmBelow 10 and ratio
					// 0.5, a beep at 9 gas sets 0.45, so the next beep comes below 4.5 gas.
					nextBip = (percentageLeft) * alarmLoopTimeRatio;
				} 
			} else {
				if (audio.isPlaying) {
					audio.Stop();
				}
				// Resets the beep spacing, so the next drop below the threshold beeps at once.
				nextBip = 1.0f;
			}
		}	
		
    }
	public static void ResetGas() {
		// Reruns Start, which sets fuel back to startingGas and looks up the meter object again.
		instance.Start();	
	}

	public static void ReceivedGas(GallonSize size) {
		Gasoline gasoline = instance;
		float gallonSize = 0.0f;
		switch (size) {
			case GallonSize.SMALL: gallonSize = gasoline.smallGallon; break;
			case GallonSize.MEDIUM: gallonSize = gasoline.mediumGallon; break;
			case GallonSize.LARGE: gallonSize = gasoline.largeGallon; break;
		}
		gasoline.currentGas += gallonSize;

		// Caps the refill so fuel never stays above maxGas.
		if (gasoline.currentGas > gasoline.maxGas) {
			gasoline.currentGas = gasoline.maxGas;
		}
	}

}
