/*
 * Keeps the run's score as a singleton. In each frame where a player car is set, it picks a
 * per-interval score from the car's speed. Every distanceIncrementInterval units of z travelled,
 * it adds that score times a combo multiplier, which grows with unbroken fast intervals and resets
 * when the car slows.
 */
using UnityEngine;

public class ScoreCalculator : MonoBehaviour {
	public static ScoreCalculator instance;
	
	internal int currentScore;
	private float currentSpeed;
	private float currentPosition;
	private int scoreFactor;
	internal float distanceTracked;
	public bool hasBeatenHighScoreThisGame = false;
	
	public int distanceIncrementInterval = 50;
	public int baseScoreIncrement = 5;
	public int turboBonus = 5;
	public int comboStep = 10;
	public int maxCombo = 5;
	
	private int currentCombo = 1;
	internal int comboMultiplier = 1;
	
	
	// Use this for initialization
	void Start () {
		ResetCalculator();
	}
	
	void Awake() {
		instance = this;
	}

	public void ResetCalculator()
	{
		GameManager.instance.gameHud.GetComponent<Game_HUD>().scoreText.color = Color.white;
		GameManager.instance.gameHud.GetComponent<Game_HUD>().hasBeatenHighScoreThisGame = false;
		hasBeatenHighScoreThisGame = false;
		// Tracking starts at z 5, so the first interval is credited once the car passes z 55 with
		// the default interval of 50.
		distanceTracked = 5.0f;
		currentScore = 0;
		currentCombo = 1;
		comboMultiplier = 1;
	}
	
	void Update () {
		if(GameManager.instance.playerCarWasSet) {
			currentSpeed = GameManager.instance.playerCar.rigidbody.velocity.magnitude;
			currentPosition = GameManager.instance.playerCar.transform.position.z;
			scoreFactor = baseScoreIncrement;
			if(currentSpeed > GameManager.instance.carScript.cruiseVelocity) {
				scoreFactor += turboBonus;
			}
			// A nearly stopped car earns nothing, even if the cruise bonus was added above.
			if(currentSpeed < 1.0f) {
				scoreFactor = 0;
			}
			// Dropping under 95% of turbo velocity, scaled by the time scale, resets the combo, so
			// the multiplier needs consecutive fast intervals.
			if(currentSpeed < GameManager.instance.carScript.turboVelocity*0.95f*Time.timeScale) {
				currentCombo = 0;
				comboMultiplier = 1;
			}
			
			// Only one interval is credited per frame, so a jump of several intervals is paid out
			// over the following frames.
			if(distanceTracked + distanceIncrementInterval < currentPosition) {
				distanceTracked += distanceIncrementInterval;
				currentCombo++;
				if(currentCombo%comboStep == 0) {
					// With comboStep 10 and maxCombo 5, the 10th unbroken interval gives 1+10/10 =
					// 2, the 20th gives 3 and the 40th reaches the cap of 5; the achievement calls
					// sit inside the modulo test, so they run only on those step frames.
					comboMultiplier = Mathf.Min(maxCombo, 1+currentCombo/comboStep);
					if(comboMultiplier == 3)
					{
						MissionAndAchievementManager.Instance.UpdateAchieve3XMultiplier();
					}
					else if(comboMultiplier == 5)
					{
						MissionAndAchievementManager.Instance.UpdateAchieve5XMultiplier();
					}
				}
				currentScore += scoreFactor*comboMultiplier;
			}
		}
	}
}
