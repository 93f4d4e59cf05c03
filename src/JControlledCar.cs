/*
 * Drives a player car on top of JCar. Each frame, Update reads nitro taps, tilt steering and the
 * brake button. It sets steer, accel, brake and brakeTorque to hold speed near cruiseVelocity or
 * turboVelocity, then applies downforce and rigidbody constraints. It also sets enableMotor, which
 * lets FixedUpdate run ControlAirRotation for airborne barrel rolls and their bucks rewards, and
 * then HandleMotor. A repeating UpdateNitro call drains nitro while turbo is on. Collision
 * callbacks shake the camera and track contact with objects whose names start with "guard" or
 * "Guard", taking a life for each 1.5 s of continuous contact.
 */
using UnityEngine;
using System.Collections;
using System;

public class JControlledCar : JCar {
	
	public bool automatic = true;
	public float afterCollisionBrakeTorque = 2000.0f;
	public float afterTurboBrakeTorque = 2000.0f;
	public float outOfFuelBrakeTorque = 200.0f;
	public float slowVelocity = 10.0f;
	public float turboVelocity = 50.0f;
	public float turboAcceleration = 4f;
	public float defaultAcceleration = 1f;
	public float defaultBrakeTorque = 1000.0f;
	public float afterCollisionAcceleration = 2000.0f;
	public float cruiseVelocity = 30.0f;
    /// <summary>
    /// The three constants set the adaptive steering filter used in Update; see the worked numbers
    /// there.
    /// </summary>
    float FILTERFACTOR = 0.4f;
    float ATTENUATION = 5.0f;
    float MINSTEP = 0.02f;
    public float shiftDownRPM =1500.0f;
	public float shiftUpRPM =2700.0f;
	
	internal bool justTapped;
	internal bool emmitNitroStart;
	internal bool turbo;
	internal bool reduceVel;
	
	internal Transform carCamera;
	internal SimpleFollow cameraScript;
	
	public float downforce;
	public float maxDownforce = 80f;
	
	Quaternion tempRot;
	
	public float steer { get; set; }
	public float accel { get; set; }
	public bool brake { get; set; }
	public bool enableMotor { get; set; }
	
	protected override void Start () {
		base.Start();
		// defaultShiftCentre is captured here because Update rebuilds shiftCentre.z from it every
		// frame. enableMotor stays false until the first Update that runs with the player car set,
		// so FixedUpdate does nothing before then.
		guardRailCollision = false;
		defaultShiftCentre = shiftCentre;
		enableMotor = false;
        // Drains nitro every 0.03 s, independent of the frame rate; UpdateNitro checks turbo
        // itself.
        InvokeRepeating("UpdateNitro", 0.03f, 0.03f);
		if(GameObject.Find("Game HUD")){
			gameHud = GameObject.Find("Game HUD").GetComponent<Game_HUD>();	
		}
		rigidbody.useConeFriction = false;
	}
	
	/// <summary>
	/// Assigns cameraScript, which OnCollisionEnter uses without a null check, so this must run
	/// before the car can collide with anything.
	/// </summary>
	public void SetInitialValues(){
		GetComponentInChildren<PlayerProperties>().UpdateValues();
		carCamera = GameObject.Find("Car Camera").transform;
		if(GameObject.Find("Car Camera").GetComponent<SimpleFollow>()){
			cameraScript = GameObject.Find("Car Camera").GetComponent<SimpleFollow>();
			cameraScript.turboVelocity = turboVelocity;
			cameraScript.cruiseVelocity = cruiseVelocity;
		}
	}
	
	/// <summary>
	/// Keeps emmitNitroStart true for 0.4 s after a nitro press starts.
	/// </summary>
	IEnumerator JustTapped(){
		emmitNitroStart = true;
		yield return new WaitForSeconds(.4f);
		emmitNitroStart = false;
	}
	
	void Update () {
		if(GameManager.instance.playerCarWasSet){
			// The inputs are cleared every frame, so they only stay set while the input that sets
			// them is held.
			steer = 0.0f;
			accel = 0.0f;
			brake = false;
			
			
			// When checkForActive is assigned but inactive, no input is read, so accel stays 0 and
			// brake stays false.
			if(checkForActive == null || checkForActive.active){
			
				if(GameManager.instance.gameState == GameManager.GameState.Playing && (Input.touchCount == 1 || Input.GetButton("Fire1") )) //Nitro activate:
				{
					//If player still has nitro
					if(Nitro.instance.currentNitro > 0f){
						// JustTapped starts only on the transition into turbo, not on every frame
						// the press is held.
						if (turbo == false){
							StartCoroutine("JustTapped");
							turbo = true;
						}
					}
					//If player has no nitro
					else{
						turbo = false;
						
						
						
						// With no nitro left, justTapped limits the emit pulse to one per press;
						// releasing clears it.
						if (justTapped == false){
							StartCoroutine("JustTapped");
						}
						justTapped = true;
					}
				}
				else{
					turbo = false;
		    		justTapped = false;
					emmitNitroStart = false;
				}
				
				//Control Steer:
				float steerValue;
				if (AxisConfig.Instance) {
					steerValue = AxisConfig.Instance.Axis == AxisConfig.CarAxis.Y ? -Input.acceleration.y : 
									AxisConfig.Instance.Axis == AxisConfig.CarAxis.X ? Input.acceleration.x :
								 	Input.acceleration.z;
				}
				else if(Application.platform == RuntimePlatform.Android) {
					steerValue = -Input.acceleration.y;
				}
				else{
					steerValue = Input.acceleration.x;
				}
				// The filter's strength depends on how far the new reading is from the last
				// filtered value. A change of 0.02 or less gives delta 0, so the factor is 0.4/5 =
				// 0.08 and smoothing is heavy. A change of 0.04 or more gives delta 1 and a factor
				// of 0.4. A change of 0.03 gives delta 0.5 and a factor of 0.24.
				float delta = Mathf.Clamp(Mathf.Abs(filteredSteer - steerValue) / MINSTEP - 1.0f, 0f, 1f);
            	float filterFactor = (1.0f - delta) * FILTERFACTOR / ATTENUATION + delta * FILTERFACTOR;
				filteredSteer = steerValue * filterFactor + previousValue * (1.0f - filterFactor);
				previousValue = filteredSteer;

				//Input device compensation, vibration, velocity delay
				if (Input.acceleration.y > 0.01 || Input.acceleration.y < -0.01) {
					steer = filteredSteer * 3f; //filtered direction
				} else {
					steer = Input.GetAxis("Horizontal"); //desktop
				}

				//Turbo boost:
				if(turbo) //Nitro activate:
				{
					//if car velocity is lesser than max velocity (Turbo), accelerate car, and decrease nitro
					if(rigidbody.velocity.sqrMagnitude < turboVelocity * turboVelocity){
						if(Nitro.instance.currentNitro > 0f){
							// Full turboAcceleration is applied until the squared speed is within
							// 100 of turboVelocity², then it ramps down to zero. With
							// turboVelocity 50 and a speed of 49.5, (2500 − 2450)/100 = 0.5, so
							// accel is 2.
							accel = turboAcceleration * Mathf.Clamp01((turboVelocity * turboVelocity - rigidbody.velocity.sqrMagnitude)/100);
							
							// The clip is swapped only when it differs, so it doesn't restart
							// every frame; the level creation scene skips sound entirely.
							if(!GameManager.instance.levelCreationScene && CarSoundFX.instance.engineAudioChooser.audioSource.clip != CarSoundFX.instance.engineAudioChooser.audioClips[1]){
								CarSoundFX.instance.engineAudioChooser.ChooseClip(1);
							}
						}
					}
					//else, brake car
					else{
						brakeTorque = defaultBrakeTorque * Mathf.Clamp01((rigidbody.velocity.sqrMagnitude - turboVelocity * turboVelocity)/100);
						accel = 0f;
					}
				}
				//If nitro is not active
				else{
					//If car velocity is greater than cruiseVelocity value, apply brakes until velocity is inferior ou equal to this value
					if (rigidbody.velocity.sqrMagnitude > cruiseVelocity * cruiseVelocity) {
						// The brake torque grows with the excess squared speed. With
						// cruiseVelocity 30 and a speed of 31, (961 − 900)/100 = 0.61, giving 1220
						// torque with the default 2000.
						brakeTorque = afterTurboBrakeTorque * Mathf.Clamp01((rigidbody.velocity.sqrMagnitude - cruiseVelocity * cruiseVelocity)/100);
						accel = -1f;
						
						if(!GameManager.instance.levelCreationScene && CarSoundFX.instance.engineAudioChooser.audioSource.clip != CarSoundFX.instance.engineAudioChooser.audioClips[0]){
							CarSoundFX.instance.engineAudioChooser.ChooseClip(0);
						}
					}
					
					//else, apply accel until velocity is equal or greater than cruisevelocity value 
					else{
						// This ramps off the same way as the turbo branch, reaching zero at
						// cruiseVelocity.
						accel = defaultAcceleration * Mathf.Clamp01((cruiseVelocity * cruiseVelocity - rigidbody.velocity.sqrMagnitude)/100);
						brakeTorque = defaultBrakeTorque;
						
						if(!GameManager.instance.levelCreationScene && CarSoundFX.instance.engineAudioChooser.audioSource.clip != CarSoundFX.instance.engineAudioChooser.audioClips[0]){
							CarSoundFX.instance.engineAudioChooser.ChooseClip(0);
						}
					}
				}
				//Control brake:
				brake = Input.GetButton("Jump");
			}
			
			// This comes after the speed logic so the brake button overrides it. The collision
			// slowdown below can override it again.
			if(brake){
				brakeTorque = defaultBrakeTorque;
				accel = -1f;
			}
			
			if(reduceVel) //If player has hit an obstacle:
			{
				// The slowdown lasts while the car is faster than slowVelocity with at least two
				// driven wheels grounded. It ends as soon as either condition fails, restoring the
				// default torque.
				if (rigidbody.velocity.sqrMagnitude > slowVelocity * slowVelocity && drivenWheelsGroundContacts > 1) {
					brakeTorque = afterCollisionBrakeTorque * Mathf.Clamp01((rigidbody.velocity.sqrMagnitude - slowVelocity * slowVelocity)/100);
		            accel = -1f;
				}
				else{
					reduceVel = false;
					brakeTorque = defaultBrakeTorque;
				}
			}
			
			//Downforce:
			downforce = (drivenWheelsGroundContacts == 0 && transform.position.y >= 0.3f) ? Mathf.Clamp(Mathf.Max(50f, rigidbody.velocity.z) - 60f, -10f, 0f) * 6f / Mathf.Sqrt(turboVelocity - cruiseVelocity) : maxDownforce;
			// Scaling by timeScale weakens the force during slowed time.
			rigidbody.AddForce(Vector3.down * downforce * Time.timeScale, ForceMode.Acceleration);
			
			if(GameManager.instance.gameState == GameManager.GameState.GameOver) {
				accel = -1f;
				steer = 0f;
			}
			
			// Above 0.3 height, X position and all rotations are frozen, and ControlAirRotation
			// then sets rotation directly. Lower down, only X and Z rotation are frozen, so the
			// car can yaw.
			ConstraintsControl(0.3f, 0);
			
			// SmoothStep clamps y to [0,1]. On the ground the shift centre z is 1.5× its default,
			// easing to 0 at a height of 1.
			shiftCentre.z = defaultShiftCentre.z * 1.5f + Mathf.SmoothStep(0f, -defaultShiftCentre.z * 1.5f, rigidbody.position.y);
			enableMotor = true;
		}
	}
	
	
	float signVelY;
	
	float baseValue, newAcceleration, previousValue, filteredSteer;
	
	void ControlAirRotation(float barrelRollMultiplier, float maxBarrelRollSpeed, float maxBarrelRollCorrectionDuration, float barrelRollHeightTreshold, float yVelocityEqualizer, float maxRotationXWhenAirBorne){
                              //barrel Roll player control amount
   	                                   //barrel roll max speed
			                                              //speed to correct upside down position
				                                          //heigth to free barrel roll
						                                                       //Slope steepness
									                                            //Tilt camera or/and car body
		
		signVelY = Mathf.SmoothStep(-2f, 1f, (rigidbody.velocity.y + yVelocityEqualizer)/(yVelocityEqualizer * 2f));
			
		if(drivenWheelsGroundContacts == 0)
		{	//Barrel roll (height treshold:
			if(transform.position.y > barrelRollHeightTreshold)
			{
	    		// Entering the free-roll zone drops any leftover correction velocity and spin.
	    		if(barrelVel != 0f){
	    	   		barrelVel = 0f;
	    	   		barrelRollSpeed = 0f;
	    		}
	    		
	    		if(smoothDampTimeWasSet){
	    			smoothDampTimeWasSet = false;
	    		}
	    		
				// The divisor is 50.25 when upside down (180°) and 0.25 when upright (0 or 360).
				// Steering therefore spins the car about 200 times faster near upright.
				barrelRollSpeed -= (steer / (Mathf.Abs((barrelRoll) - 180f) * -0.2777778f + 50.25f) );
	    		barrelRollSpeed = Mathf.Clamp(barrelRollSpeed, -maxBarrelRollSpeed * barrelRollMultiplier, maxBarrelRollSpeed * barrelRollMultiplier);
	    		
	    		// rawBarrelRoll keeps the unwrapped total for counting turns, while barrelRoll is
	    		// wrapped into [0,360).
	    		rawBarrelRoll += barrelRollSpeed;
	    		barrelRoll += barrelRollSpeed;
	    		barrelRoll = ((barrelRoll) + 360.0f) % 360.0f;
			}
			//Automatic barrel roll correction
			else
			{
				//Give score to player
				if(!smoothDampTimeWasSet){
					smoothDampTimeWasSet = true;
					
					// Rewards require active bullet time and ground within 10 units below,
					// ignoring layer 11.
					if(BulletTime.Instance.bulletTime){
						if (Physics.Raycast (transform.position, -Vector3.up, 10f, ~(1 << 11))) {
							
							// turns counts half rotations, so 720° gives 4, which is two full
							// rolls. Only even counts of 2 or more pay. Three or more rolls pay
							// the triple amount times (rolls − 2); for example, four rolls pay it
							// twice.
							turns = Mathf.Abs(Mathf.RoundToInt(rawBarrelRoll/180.0f));
							
							int bucks = 0;
							
							
							if(turns >= 2 && turns % 2 == 0){
								
								MissionAndAchievementManager.Instance.UpdateBarrelRolls();

								if(turns/2 == 1){
									bucks = (int)GameProperties.Instance.bucksForSingleBarrelRoll;
	                            	PlayerProfile.Instance.EarnedBucks(bucks);
								}
								else if(turns/2 == 2){
									bucks = (int)GameProperties.Instance.bucksForDoubleBarrelRoll;
									MissionAndAchievementManager.Instance.UpdateDoubleBarrelRoll();
	                            	PlayerProfile.Instance.EarnedBucks(bucks);
								}
								else if(turns/2 >= 3){
									bucks = (int)GameProperties.Instance.bucksForTripleBarrelRoll * (turns/2 - 2);
									MissionAndAchievementManager.Instance.UpdateTripleBarrelRoll();
	                            	PlayerProfile.Instance.EarnedBucks(bucks);
								}
							}

							// A landing within about 25.8° of upright counts as a nice landing.
							// With fewer than two half turns the HUD shows a precision landing;
							// otherwise the HUD amount combines the roll bucks and the landing
							// base.
							if (Mathf.Cos(Mathf.Deg2Rad * barrelRoll) > 0.9f) {
	                            PlayerProfile.Instance.EarnedBucks(InAppSetup.Instance.SetupNiceLandingBonus(GameProperties.Instance.bucksPerNiceLanding));
								MissionAndAchievementManager.Instance.UpdateNiceLandings();
								if(turns < 2){
									bucks = InAppSetup.Instance.SetupNiceLandingBonus(GameProperties.Instance.bucksPerNiceLanding);
		                            if(gameHud){
		                                gameHud.UpdateBucksFeedback(BucksReason.PrecisionLanding, 0, bucks);
									}
								}
								else{
									bucks += (int)GameProperties.Instance.bucksPerNiceLanding;
									MissionAndAchievementManager.Instance.UpdateNiceLandingBarrelRoll();
									if(gameHud){
										gameHud.UpdateBucksFeedback(BucksReason.PrecisionLanding_BarrelRoll, turns/2, bucks);
									}
								}
							}
							else if(turns >= 2 && turns % 2 == 0){
								if(gameHud){
									gameHud.UpdateBucksFeedback(BucksReason.BarrelRoll, turns/2, bucks);
								}
							}
							
	                    }
					}
					// The correction time scales with |sin|: near 0 when upright or inverted, and
					// the full duration when on its side.
					smoothDampTime = Mathf.Lerp(0, maxBarrelRollCorrectionDuration, Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * barrelRoll)));
					// The nearest flat orientation is chosen as the target: 0 or 360 depending on
					// the side for the upper half, and 180 when inverted.
					if(Mathf.Cos(Mathf.Deg2Rad * barrelRoll) >= 0){
						if(Mathf.Sin(Mathf.Deg2Rad * barrelRoll) >= 0){
							target = 0;
						}
						else{
							target = 360f;
						}
					}
					else{
						target = 180f;
					}
				}
				
				barrelRoll = Mathf.SmoothDamp(barrelRoll, target, ref barrelVel, smoothDampTime);
			}
		}
		//Automatic barrel roll correction
		else{
			// On the ground, damping continues toward the last target and the roll count resets.
			barrelRoll = Mathf.SmoothDamp(barrelRoll, target, ref barrelVel, smoothDampTime);
			if(rawBarrelRoll != 0.0f){
				rawBarrelRoll = 0.0f;
				turns = 0;
			}
		}
		
		
		// Pitch eases from 0 to −maxRotationXWhenAirBorne·signVelY over heights 0 to 1, yaw is
		// kept, and roll comes from barrelRoll.
		tempRot.eulerAngles = new Vector3(Mathf.SmoothStep(0f, -maxRotationXWhenAirBorne * signVelY, rigidbody.position.y), transform.eulerAngles.y, barrelRoll);
		transform.rotation = tempRot;
    }
	
	/// <summary>
	/// Sets the car to upright at once and cancels any spin or correction in progress.
	/// </summary>
	public void ResetBarrelRoll(){
		barrelRollSpeed = 0.0f;
		barrelVel = 0.0f;
		target = 0.0f;
		barrelRoll = 0.0f;
	}
	
    void UpdateNitro()
    {
        if (GameManager.instance.playerCarWasSet && turbo == true)
        {
            Nitro.instance.UpdateNitro();
        }
    }
	
	void ConstraintsControl(float heightTreshold, float angleTreshold){
		
		if(rigidbody.position.y > heightTreshold){
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
		else{
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}
	}
	
	void FixedUpdate () {
		if(enableMotor){
			//Air Rotation
			if((ScoreCalculator.instance)){
				// The combo multiplier raised to 0.85 scales the 0.35 roll speed cap; without a
				// ScoreCalculator, a fixed cap of 0.7 applies.
				ControlAirRotation(Mathf.Pow(ScoreCalculator.instance.comboMultiplier, 0.85f), 0.35f, 0.15f, 2f, 13f, 15f);
			}
			else{
				ControlAirRotation(1f, 0.7f, 0.15f, 2f, 13f, 15f);
			}
			
			HandleMotor (steer, accel);
		}
	}
	
	float barrelRollSpeed;
	
	float barrelVel, target;
	
	internal bool guardRailCollision = false;
	
	float guardRailCollisionStartTime;
	
	bool smoothDampTimeWasSet;
	float smoothDampTime;
	
	internal CloseShaveBonusStatus closeShaveBonusStatus;
	
	Vector3 defaultShiftCentre;
	
	float barrelRoll, rawBarrelRoll;
	
	int turns;
	
	Game_HUD gameHud;
	
	void OnCollisionEnter(Collision thisCollision){
		if (GameObject.Find("SFXManager")) {
			//Get (first) contact sound and play it on collider point
	        CarSoundFX.instance.SFXCollisionEnter(thisCollision, rigidbody.velocity.sqrMagnitude);
	    }
		//Camera Shake (collision)
		if (thisCollision.contacts.Length > 0) {
			 {
				// Only hits on the body count; wheel contacts are ignored for shake and guard
				// rails.
				if (thisCollision.contacts [0].thisCollider is WheelCollider == false) { 
					// The shake starts above an impact squared magnitude of 2000; at 5000 it gives
					// 1.
					cameraScript.shakeAmplitude = Mathf.Max((thisCollision.impactForceSum.sqrMagnitude - 2000f)/3000f, 0.0f);
				    if ((thisCollision.gameObject.name).StartsWith ("guard") || (thisCollision.gameObject.name).StartsWith ("Guard")) {
						// The start time is recorded only for the first contact, and stopping
						// CheckGuardRailExit cancels a pending clear from a recent exit.
						if(!guardRailCollision){
							guardRailCollision = true;
							guardRailCollisionStartTime = Time.time;
						}
						StopCoroutine("CheckGuardRailExit");
					}
				}
			}
		}
		
	}
	
	void OnCollisionStay(Collision thisCollision){
		if (thisCollision.contacts.Length > 0) {
			
			if (thisCollision.contacts [0].thisCollider is WheelCollider == false) { 
				if ((thisCollision.gameObject.name).StartsWith ("guard") || (thisCollision.gameObject.name).StartsWith ("Guard")) {
					StopCoroutine("CheckGuardRailExit");
					
					// Each 1.5 s of continuous rail contact costs one life, then the timer
					// restarts.
					if(Time.time - guardRailCollisionStartTime > 1.5f){
						Life.Instance.ChangeCurrentLives(-1);
						guardRailCollisionStartTime = Time.time;
					}
				}
			}
		}
	}

	void OnCollisionExit(Collision thisCollision)
	{
		if (thisCollision.contacts.Length > 0) {
			
			if (thisCollision.contacts [0].thisCollider is WheelCollider == false) { 
				if ((thisCollision.gameObject.name).StartsWith ("guard") || (thisCollision.gameObject.name).StartsWith ("Guard")) {
					// guardRailCollision clears only if no new rail contact stops this within 0.3
					// s.
					StartCoroutine("CheckGuardRailExit");
				}
			}
		}
	}
	
	IEnumerator CheckGuardRailExit(){
		yield return new WaitForSeconds(.3f);
		guardRailCollision = false;
	}
	
	void OnTriggerEnter(Collider thisCollider){
		   // Trigger sounds play only when an SFXManager object exists in the scene.
		   if (GameObject.Find("SFXManager")) {
			   CarSoundFX.instance.SFXTriggerEnter(thisCollider);
	       }
	}
}
