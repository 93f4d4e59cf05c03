/*
 * Base behaviour for NPC traffic cars, built on Obstacle. Start caches the GameManager and HUD,
 * records the starting x as both the initial and desired lane, and lowers the centre of mass.
 * Update marks the car Crashing once the player is more than 10 units past it, counting an
 * overtake, and stops coroutines at game over. Triggers on CloseCallTrigger award close-shave
 * nitro and bucks. A collision with the player starts UpdateLives, and its cooldown flag decides
 * whether a further hit can cost a life.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Obstacle))]

public class SimpleAutomaticCar : Obstacle {
	
	/// <summary>
	/// Lifecycle state read by subclasses; it starts as Waiting and is set to Crashing here on
	/// overtakes and collisions.
	/// </summary>
	internal CarStatus carStatus;
	
	protected float xVelocity;
	
	public float initialCarX;
	public float desiredCarX;
	public float futureCarX;
	
	public float laneChangeTriggerDistance;
	public float laneChangeTime;
	public float changeLaneMaxAngle;
	
	public float blinkBeforeChangeLaneDistance = 5.0f;
	public float cruiseVelocity = 20.0f;
		
	private float relativeVelocity;
	
	/// <summary>
	/// True from a player hit until waitSeconds after the latest hit's check; hits in the meantime
	/// start UpdateLives with looseLife false.
	/// </summary>
	internal bool playerCarHasJustCollided;
	
	internal bool wasCloseShaved = false;
	
	public GameObject checkForActive;
	
	public float activationDistance = 100f;
	
	/// <summary>
	/// Speed in km/h, metres per second times 3.6, so 10 m/s reads 36.
	/// </summary>
	public float CurrentSpeed {
		get { return rigidbody.velocity.magnitude * 3.6f; }
	}
	
	public Vector3 shiftCentre = new Vector3(0.0f, -0.375f, 0.0f);
	
	int numberOfFrames = 3;
	float waitSeconds = 1f;
	// counts the hits by the player, so only the latest hit's coroutine ends the cooldown
	int playerCarCollisions;
	
	private CarSpecialFX carFX;
	private Game_HUD gameHud;
	private AudioSource audioSource;
	
	public float killEngineSoundTimeout = 3f;
	private float totaldist;
	public float TotalDistance {
		get { return totaldist; }
	}
	
	private float killEngine;
	
	protected override void Start() {
		base.Start();
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		activationDistance = gameManager.NPCCarActivationDistanceFromPlayer;
		carStatus = CarStatus.Waiting;
		initialCarX = transform.position.x;
		desiredCarX = initialCarX;
		
		if(GameObject.Find("Game HUD")) {
			gameHud = GameObject.Find("Game HUD").GetComponent<Game_HUD>();
		}
		
		rigidbody.centerOfMass += shiftCentre;
		
		audioSource = GetComponent(typeof(AudioSource)) as AudioSource;

		rigidbody.useConeFriction = false;
	}
	
	protected virtual void Update () {
		
		// If the player has crossed me... //
		if(GameManager.instance.playerCarWasSet && gameObject.active) {
			// The 10-unit margin counts the car as overtaken only once it is clearly behind the
			// player, and the status check keeps an overtake from being counted again.
			if(transform.position.z < GameManager.instance.playerCarTransform.position.z - 10.0f
				&& carStatus != CarStatus.Crashing) {
				// ... then I'm dead //
				carStatus = CarStatus.Crashing;
				MissionAndAchievementManager.Instance.UpdateOvertakes();
			}
		}
		
		if(GameManager.instance.gameState == GameManager.GameState.GameOver) {
			StopAllCoroutines();
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.name == "CloseCallTrigger" && GameManager.instance.carScript.turbo && !wasCloseShaved){
			// The shave counts only above the midpoint of cruise and turbo speed; with cruise 20
			// and turbo 40, forward speed must exceed 30.
			if(GameManager.instance.playerCar.rigidbody.velocity.z > GameManager.instance.carScript.cruiseVelocity + ((GameManager.instance.carScript.turboVelocity - GameManager.instance.carScript.cruiseVelocity) * 0.5f)){
					wasCloseShaved = true;
					
					GameManager.instance.carScript.closeShaveBonusStatus = CloseShaveBonusStatus.Active;
					
					if(!carFX)
						carFX = GameManager.instance.playerCar.GetComponent<CarSpecialFX>();
					carFX.PlayCloseShave(transform.position.x);
					// Adds a tenth of one nitro pickup, capped at maxNitro.
					Nitro.instance.currentNitro = Mathf.Min( Nitro.instance.currentNitro + Nitro.instance.eachNitro / 10.0f, Nitro.instance.maxNitro );
					
					CarSoundFX.instance.closeShaveSoundFXPlay();
	
			}
		}
	}
	
	void OnTriggerExit(Collider collider){
		if(GameManager.instance.playerCarWasSet) {
			// Bucks are paid only if the shave is still Active on exit, and a collision with the
			// player sets it to Canceled first.
			if(collider.name == "CloseCallTrigger" && GameManager.instance.carScript.closeShaveBonusStatus == CloseShaveBonusStatus.Active){
				GameManager.instance.carScript.closeShaveBonusStatus = CloseShaveBonusStatus.ExitedSuccessfully;
				
				MissionAndAchievementManager.Instance.UpdateCloseShaves();
				PlayerProfile.Instance.EarnedBucks(InAppSetup.Instance.SetupCloseShaveBonus(GameProperties.Instance.bucksPerCloseShave));
				if(gameHud) {
					gameHud.UpdateBucksFeedback(BucksReason.CloseShave, 0, InAppSetup.Instance.SetupCloseShaveBonus(GameProperties.Instance.bucksPerCloseShave));
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision){
		if(GameManager.instance.playerCarWasSet) {
			GameObject collidedObject = collision.gameObject;
			
			// GAMBI //
			rigidbody.constraints = RigidbodyConstraints.None;
			
			if(collidedObject.name == ("Player Car")) {
				GameManager.instance.carScript.closeShaveBonusStatus = CloseShaveBonusStatus.Canceled;
				
				// reduceVel stays set while the car touches the player and is cleared in
				// OnCollisionExit.
				GameManager.instance.carScript.reduceVel = true;
				relativeVelocity = collision.relativeVelocity.magnitude;
				
				if(!playerCarHasJustCollided) {
					StartCoroutine(UpdateLives(waitSeconds, true, collidedObject));
				} else {
					StartCoroutine(UpdateLives(waitSeconds, false, collidedObject));
				}
				
				GameObject thisCheckText = GameObject.Find("Collision Check Text");
				if(thisCheckText != null){
					thisCheckText.guiText.text = ("colisao com carro");
				}
				carStatus = CarStatus.Crashing;
				
				// Stop CarSoundFX.closeShaveSounds //
				if(CarSoundFX.instance) {
					CarSoundFX.instance.closeShaveSoundFXStop();
				}
				
			}
			else if(collidedObject.CompareTag("NPCCAR")) {
				carStatus = CarStatus.Crashing;
			}
			
		}
	}
	
	/// <summary>
	/// After three physics steps, the speed difference is compared with this hit's relative velocity
	/// at impact, and a life is lost only if the result exceeds 15.
	/// </summary>
	IEnumerator UpdateLives(float waitSeconds, bool looseLife, GameObject go) {
		// The impact speed is copied before yielding, because a later hit overwrites the shared
		// relativeVelocity field.
		float impactVelocity = relativeVelocity;
		int thisCollision = ++playerCarCollisions;
		// The cooldown starts at the hit and lasts until waitSeconds after the latest hit's check.
		playerCarHasJustCollided = true;
		yield return new WaitForSeconds(Time.fixedDeltaTime*numberOfFrames);
		float dif = Mathf.Abs(go.rigidbody.velocity.magnitude - rigidbody.velocity.magnitude);
		
		// For example, an impact of 25 followed by a speed difference of 5 gives |5 - 25| = 20,
		// which exceeds 15 and costs a life.
		relativeVelocity = Mathf.Abs(dif - impactVelocity);
		
		if(looseLife && relativeVelocity > 15) {
			Life.Instance.ChangeCurrentLives(-1);
			
			// Hits on cars whose name starts with TRUCK count toward the truck mission instead of
			// the car-collision analytics.
			if(name.ToUpper().StartsWith("TRUCK")) {
				MissionAndAchievementManager.Instance.UpdateCrashTruck();
			} else {
	        	AnalyticsVars.CarCollisionCount++;
			}
		}
		yield return new WaitForSeconds(waitSeconds);
		if(thisCollision == playerCarCollisions)
			playerCarHasJustCollided = false;
	}
	
	void OnCollisionExit(Collision collision){
		if(GameManager.instance.playerCarWasSet) {
			GameObject collidedObject = collision.gameObject;
			
			if(collidedObject.name == ("Player Car")){
				GameManager.instance.carScript.reduceVel = false;
			}
		}
	}
	

}
