/*
 * Fills in the score, high score, mileage and money labels when UpdateHUD is called. On boards
 * with updatesMoneyPerMileage set, it then runs a count-down that turns the miles into bucks.
 * UpdateHUD credits the mileage bonus to the profile through LateUpdateHUD, which after one second
 * resets moneyEarnedAnimStep to 0. Update then steps UpdateMileage and UpdateBucks once per frame,
 * moving the mileage digits toward zero while the money label climbs toward the picked-up money
 * plus the bonus. At the last step the mission HUD is refreshed and the total is logged.
 */
using UnityEngine;
using System.Collections;

public class Scoreboard : MonoBehaviour {
	
	public bool updatesMoneyPerMileage;
	
	public SpriteText currentScoreText;
	private int currentScore;
	
	public SpriteText highScoreText;
	private int highScore;
	
	public SpriteText moneyEarnedText; //money earned in this round only
	private int pickedUpMoney; //money earned (picked up) in this round only, NOT including the money earned from mileage
	private int currentMoney;
	private int moneyEarned; //total money, including money earned from mileage
	
	public SpriteText[] mileageText;
	private float currentMileage;
	private float mileageRun;
  
	public SpriteText garageMoneyText; //for garage scene
	private int garageMoney;
  
	/// <summary>
	/// Starting one above the step count keeps Update's count-down idle until LateUpdateHUD resets
	/// the step.
	/// </summary>
	private int moneyEarnedAnimStep = 51;
	private int moneyEarnedNOfSteps = 50;
	
	public ScoreCalculator scoreScript;
	public MissionHudManager missionHud;
	
	void Update() {		
		if(updatesMoneyPerMileage && moneyEarnedAnimStep <= moneyEarnedNOfSteps) {
      UpdateMileage();
      UpdateBucks();
			moneyEarnedAnimStep++;
			if(moneyEarnedAnimStep>moneyEarnedNOfSteps)
				AnalyticsVars.Instance.moneyEarnedList.Add(currentMoney);
		}
		if(Input.touchCount>0 || Input.GetButton("Fire1")) {
			if(missionHud && !missionHud.shouldRefreshMissions && moneyEarnedAnimStep < moneyEarnedNOfSteps) {
				// While the count-down runs, a tap jumps it to its final step, unless the mission
				// HUD is still refreshing.
				moneyEarnedAnimStep = moneyEarnedNOfSteps;
			}
		}
	}
	
	public void UpdateHUD(float lastCarPosition) {
    currentScore = scoreScript.currentScore;
		currentScoreText.Text = currentScore.ToString();
		
    // The profile's high score is raised here as soon as the shown score passes it.
    highScore = PlayerProfile.Instance.Highscore;
    if(highScore < currentScore) {
      highScore = currentScore;
      PlayerProfile.Instance.Highscore = highScore;
    }
		highScoreText.Text = highScore.ToString();
    
		// One mile is 50 world units. When a mileage needs more than four digits, it is divided
		// down to the top four: 123456 miles has 6 digits (digits is 6), divides by 100 and
		// shows 1234. The top digit turns redder by a third for each digit dropped.
		mileageRun = lastCarPosition/50.0f;
		int digits = 1;
    int miles = (int)mileageRun;
    while(miles/10 > 0) {
      digits++;
      miles /= 10;
    }
    miles = (int)(mileageRun / Mathf.Pow(10, Mathf.Max(digits-4,0)));
		
    mileageText[3].Color = new Color(Mathf.Min (mileageText[3].Color.r+(1.0f/3.0f)*Mathf.Max(digits-4,0), 1.0f), mileageText[3].Color.g, mileageText[3].Color.b);
    mileageText[0].Text = ""+(miles%10).ToString();
    mileageText[1].Text = ""+(miles/10%10).ToString();
    mileageText[2].Text = ""+(miles/100%10).ToString();
    mileageText[3].Text = ""+(miles/1000%10).ToString();

		// Picked-up money is the profile's bucks minus the stored playerStartingBucks; it is read
		// before LateUpdateHUD adds the mileage bonus, so the bonus is not counted twice.
		pickedUpMoney = PlayerProfile.Instance.Bucks - PlayerPrefs.GetInt("playerStartingBucks");
		currentMoney = pickedUpMoney;
    moneyEarnedText.Text = ""+currentMoney;
    
    if(garageMoneyText != null) {
      garageMoney = PlayerPrefs.GetInt("playerStartingBucks") + currentMoney;
			garageMoneyText.Text = "$" + garageMoney;
    }
    
    StartCoroutine(LateUpdateHUD((int)mileageRun));
    // Outside Paused and Playing, the score is reset once it has been shown.
    if(GameManager.instance.gameState != GameManager.GameState.Paused &&
    GameManager.instance.gameState != GameManager.GameState.Playing) {
      scoreScript.ResetCalculator();
    }
  }
  
  private IEnumerator LateUpdateHUD(int miles) {
    if(updatesMoneyPerMileage) {
			// The bonus is miles times the bucks per mile as adjusted by SetupMileageBonus,
			// rounded down. It goes into the profile at once, before the wait and the count-down,
			// which only display it.
			moneyEarned = Mathf.FloorToInt(miles * InAppSetup.Instance.SetupMileageBonus(GameProperties.Instance.bucksPerMile));
      PlayerProfile.Instance.Bucks += moneyEarned;
			yield return new WaitForSeconds(1.0f);
      moneyEarnedAnimStep = 0;
			// The count-down takes one frame per buck, capped at 125 frames: 40 bucks earned gives
			// 40 steps, 300 gives 125. With nothing earned the count is 0; the divisions in
			// UpdateMileage and UpdateBucks are guarded for that case, and the single step shows
			// the end state at once.
			moneyEarnedNOfSteps = Mathf.Min(moneyEarned, 125);
    }
  }
  
  private void UpdateMileage()
  {
    if(moneyEarnedNOfSteps > 0) {
      // Mileage falls linearly with the step: with 200 miles and 50 steps, step 25 shows 200 -
      // 200*25/50 = 100.
      currentMileage = mileageRun - (mileageRun*moneyEarnedAnimStep)/moneyEarnedNOfSteps;
    } else {
      currentMileage = mileageRun;
    }
    int digits = 1;
    int miles = (int)currentMileage;
    while(miles/10 > 0) {
      digits++;
      miles /= 10;
    }
    miles = (int)(currentMileage / Mathf.Pow(10, Mathf.Max(digits-4,0)));
    
    // On the final step the digits are forced to 0 and the mission HUD is told to refresh. During
    // game over, the counting sound gives way to the total sound.
    if(moneyEarnedAnimStep == moneyEarnedNOfSteps) {
      miles = 0;
			if(missionHud != null) {
				missionHud.shouldRefreshMissions = true;
				missionHud.UpdateHUD();
			}
			if(CarSoundFX.instance.milesIntoCoinsCountingAudioSource.isPlaying && GameManager.instance.gameState == GameManager.GameState.GameOver) {
				CarSoundFX.instance.milesIntoCoinsCountingAudioSource.Stop();
				if(GameManager.instance.SFXEnabled)
					CarSoundFX.instance.milesIntoCoinsTotalAudioSource.Play();
			}
    } else {
			if(!CarSoundFX.instance.milesIntoCoinsCountingAudioSource.isPlaying && GameManager.instance.gameState == GameManager.GameState.GameOver) {
				if(GameManager.instance.SFXEnabled)
			      CarSoundFX.instance.milesIntoCoinsCountingAudioSource.Play();
			}
		}
    
    mileageText[3].Color = new Color(Mathf.Min (mileageText[3].Color.r+(1.0f/3.0f)*Mathf.Max(digits-4,0), 1.0f), mileageText[3].Color.g, mileageText[3].Color.b);
    mileageText[0].Text = ""+(miles%10).ToString();
    mileageText[1].Text = ""+(miles/10%10).ToString();
    mileageText[2].Text = ""+(miles/100%10).ToString();
    mileageText[3].Text = ""+(miles/1000%10).ToString();
  }
	
  private void UpdateBucks()
	{
    if(moneyEarnedNOfSteps > 0) {
      // Integer division: with 30 picked up and 40 earned over 40 steps, step 10 shows 30 + 400/40
      // = 40.
      currentMoney = pickedUpMoney + (moneyEarned*moneyEarnedAnimStep)/moneyEarnedNOfSteps;
    } else {
      currentMoney = pickedUpMoney;
    }
    if(moneyEarnedAnimStep == moneyEarnedNOfSteps) {
      currentMoney = pickedUpMoney + moneyEarned;
    }
    
    garageMoney = PlayerPrefs.GetInt("playerStartingBucks") + currentMoney;
		garageMoneyText.Text = "$" + garageMoney;
    moneyEarnedText.Text = ""+currentMoney;
	}
	
	private void OnDisable()
	{
		// Stops the counting sound when the board is disabled, so the sound does not keep playing
		// after the count-down's board is gone.
		if(CarSoundFX.instance.milesIntoCoinsCountingAudioSource && CarSoundFX.instance.milesIntoCoinsCountingAudioSource.isPlaying) {
			CarSoundFX.instance.milesIntoCoinsCountingAudioSource.Stop();
		}
	}
}
