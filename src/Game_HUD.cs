/*
 * Drives the in-game HUD each frame. It copies score and combo from the score calculator, turns
 * car speed into a pointer angle, fills the nitro ring, and keeps the HUD camera in place only
 * while the game is playing or paused. Start lays out the score, pause button and speedometer from
 * the HUD camera's screen size. Other scripts call UpdateBucksFeedback and
 * UpdateSecondChanceFeedback to show pop-ups, and a coroutine started by name hides each one two
 * seconds later; stopping it by name first leaves only one hide pending. The first time the score
 * passes a positive stored high score, the new value is saved and the score text animates.
 */
using UnityEngine;
using System.Collections;

public class Game_HUD : MonoBehaviour {
	
	public SpriteText scoreText;
	public SpriteText comboText;
	
	private int currentScore;
	private int currentCombo;
	
	private string comboString;

	/// <summary>
	/// Once set, this stays true for this HUD, so the high-score save and animation happen only on
	/// the first frame the record is beaten.
	/// </summary>
	internal bool hasBeatenHighScoreThisGame = false;
	
	public string _____________________________________________________ = "___________________________________________________________________";
	
	public Transform speedHud;
	public SpriteText speedText;
	public Transform speedPointer;
	public string ____________________________________________________ = "___________________________________________________________________";
	public float maxSpeedPointerAngle = 310f;
	
	private float speedPointerAngle;
	private float currentSpeed;
	private float maxSpeed;
	private float speedPercentage;
	
	public string __________________________________________________ = "___________________________________________________________________";
	private float currentNitro;
	public Transform bucksFeedback;
	public SpriteText bucksFeedbackText;
	public SpriteText bucksFeedbackReasonTextTop;
	public SpriteText bucksFeedbackReasonTextBottom;
	public Transform secondChanceFeedback;
	public ScoreCalculator scoreScript;
	public CircularBar nitroCircBar;
	
	public string _________________________________________________ = "___________________________________________________________________";
	private GameManager.GameState currentState;
	private PlayerProfile profileScript;
	public Transform hudCamera;
	private Vector3 screenSize;
	
	// PRIVATE VARIABLES
	private int currentBucks;
	/// <summary>
	/// Together with the pop-up's scale, this decides whether a new award adds to the shown total
	/// or replaces it.
	/// </summary>
	private BucksReason lastReason;

	// Use this for initialization
	void Start () {
		
		hudCamera = transform.FindChild("Hud Camera");
		screenSize = Utilities.Instance.ScreenSize(hudCamera.camera);
		
		Transform pauseButton = transform.FindChild("Pause Button");
		// Half the screen size gives the edges, so the score group's parent sits 0.3 in from the
		// right and 0.5 below the top.
		scoreText.transform.parent.localPosition = new Vector3(screenSize.x/2 - 0.3f, screenSize.y/2 - 0.5f, scoreText.transform.parent.localPosition.z);
		pauseButton.localPosition = new Vector3(screenSize.x/2 - (pauseButton.GetComponent<UIButton>().width/6),
												scoreText.transform.parent.localPosition.y - scoreText.BaseHeight - 0.5f - (pauseButton.GetComponent<UIButton>().height/2),pauseButton.localPosition.z);
		// The gauge is inset by 2/5 of its width and 9/20 of its height from the top-left. For
		// example, a gauge 2 wide on a screen 10 wide gives x = -5 + 0.8 = -4.2.
		speedHud.localPosition = new Vector3(-screenSize.x/2 + (speedHud.renderer.bounds.size.x*2/5), screenSize.y/2 - (speedHud.renderer.bounds.size.y*9/20), speedHud.localPosition.z);													
		
		// Null forces AllowHudToShow to act on this first call, whatever the game state is.
		currentState = GameManager.GameState.Null;
		AllowHudToShow();
		
		profileScript = PlayerProfile.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateScoreAndComboMeters();
		UpdateSpeedometer();
		UpdateNitroMeter();
		AllowHudToShow();
	}
	
	private void AllowHudToShow() {
		// Work is done only when the state changes or while the cached state is still Null.
		if ( GameManager.instance.gameState != currentState || currentState == GameManager.GameState.Null )
		{
			currentState = GameManager.instance.gameState;
			if (currentState == GameManager.GameState.Playing || currentState == GameManager.GameState.Paused) { 
				if( hudCamera.localPosition.y != 0 ) {
					hudCamera.localPosition = new Vector3( hudCamera.localPosition.x, 0, hudCamera.localPosition.z );
				}
			} else {
				// Outside Playing and Paused, the camera is moved to y 30, so it no longer frames
				// the HUD.
				hudCamera.localPosition = new Vector3( hudCamera.localPosition.x, 30, hudCamera.localPosition.z );					
			}
		}
	}
	
	private void UpdateScoreAndComboMeters()
	{
		currentScore = scoreScript.currentScore;
		currentCombo = scoreScript.comboMultiplier;
		
		// Show information
		if(currentCombo == 1)
			comboString = string.Empty;
		else
			comboString = currentCombo + "x";
			
		scoreText.Text = currentScore.ToString();
		comboText.Text = comboString;

		int highScore = PlayerProfile.Instance.Highscore;
		// A stored high score of zero never passes this test, so no record is set through this
		// path until one exists.
		if(highScore > 0 && !hasBeatenHighScoreThisGame && highScore < currentScore)
		{
			hasBeatenHighScoreThisGame = true;
			highScore = currentScore;
			AnalyticsVars.Instance.newHighScore = highScore;
			PlayerProfile.Instance.Highscore = highScore;
			scoreText.animation.Play();
		}
	}
	
	private void UpdateSpeedometer()
	{
		
		// The top speed is read once from the turbo velocity, on the first frame the car is set.
		// That frame returns without moving the pointer.
		if(GameManager.instance.playerCarWasSet && maxSpeed == 0) {
			maxSpeed = GameManager.instance.carScript.turboVelocity;
			return;
		}
		
		if(GameManager.instance.playerCarWasSet)
		{			
			currentSpeed = GameManager.instance.playerCar.rigidbody.velocity.magnitude * 3;
			// Both speeds are scaled by 3, so the ratio equals speed over turbo velocity. At half
			// turbo speed the ratio is 0.5, and with the default 310 the angle is -155 degrees.
			// Speeds above turbo turn the pointer past the maximum angle.
			speedPercentage = currentSpeed*1/(maxSpeed*3);
			speedPointerAngle = (speedPercentage) * -maxSpeedPointerAngle;
		}
		
		// The rotation is applied every frame, so until a car is set the pointer keeps its last
		// angle.
		speedPointer.localRotation = Quaternion.Euler(0,0,speedPointerAngle);
	}
	
	private void UpdateNitroMeter()
	{
		
		currentNitro = Nitro.instance.currentNitro;

		if(GameManager.instance.playerCarWasSet && nitroCircBar != null){
			// Maps nitro onto 0 to 355 degrees of the ring; a half-full tank gives 177.5.
			currentNitro = (currentNitro/Nitro.instance.maxNitro)*355;
			nitroCircBar.SetBarValue(currentNitro);
		}
		
	}
	
	public void UpdateBucksFeedback(BucksReason reason, int turns, int bucks) 
	{
		// Cancels the pending hide, so each new award restarts the two-second timer.
		StopCoroutine("RemoveBucksFeedBack");
		
		// Awards add up only while the pop-up is still mostly shown (x scale above 0.5) and the
		// reason repeats. For example, two 10-buck close shaves in a row show +20.
		if(bucksFeedback.transform.localScale.x > 0.5f && lastReason == reason)
		{
			currentBucks += bucks;
			bucksFeedbackText.Text = currentBucks.ToString();
		}else
		{
			currentBucks = bucks;
			bucksFeedbackText.Text = bucks.ToString();
		}
		
		switch(reason)
		{
			case BucksReason.GotBuck:
				bucksFeedbackReasonTextTop.Text = string.Empty;
				bucksFeedbackReasonTextBottom.Text = string.Empty;
				bucksFeedbackText.Text = "+"+bucksFeedbackText.Text;
				break;
			case BucksReason.CloseShave:
				bucksFeedbackReasonTextTop.maxWidth = 4;
				bucksFeedbackReasonTextTop.Text = "Close Shave!";
				bucksFeedbackReasonTextBottom.Text = string.Empty;
				bucksFeedbackReasonTextTop.Color = Color.cyan;
				bucksFeedbackText.Text = "+"+bucksFeedbackText.Text;
				break;
			case BucksReason.PrecisionLanding:
				bucksFeedbackReasonTextTop.maxWidth = 5;
				bucksFeedbackReasonTextTop.Text = "Nice Landing!";
				bucksFeedbackReasonTextBottom.Text = string.Empty;
				bucksFeedbackReasonTextTop.Color = Color.yellow;
				bucksFeedbackText.Text = "+"+bucksFeedbackText.Text;
				break;
			case BucksReason.BarrelRoll:
				bucksFeedbackReasonTextTop.maxWidth = 5;
				bucksFeedbackReasonTextTop.Text = "Barrel Roll!";
				// More than one turn is shown with a count, for example Barrel Roll 3x!.
				if(turns > 1) bucksFeedbackReasonTextTop.Text = "Barrel Roll "+turns+"x!";
				bucksFeedbackReasonTextBottom.Text = string.Empty;
				bucksFeedbackReasonTextTop.Color = Color.green;
				bucksFeedbackText.Text = "+"+bucksFeedbackText.Text;
				break;
			// The combined case uses both lines: the landing on top in yellow and the roll below
			// in green.
			case BucksReason.PrecisionLanding_BarrelRoll:
				bucksFeedbackReasonTextTop.maxWidth = 5;
				bucksFeedbackReasonTextBottom.maxWidth = 0;
				bucksFeedbackReasonTextTop.Text = "Nice Landing!";
				bucksFeedbackReasonTextTop.Color = Color.yellow;
				bucksFeedbackReasonTextBottom.Text = "Barrel Roll!";
				if(turns > 1) bucksFeedbackReasonTextBottom.Text = "Barrel Roll "+turns+"x!";
				bucksFeedbackReasonTextBottom.Color = Color.green;
				bucksFeedbackText.Text = "+"+bucksFeedbackText.Text;
				break;
		}
			
		bucksFeedback.animation.Play("BucksFeedbackAppear");			
		
		StartCoroutine("RemoveBucksFeedBack");
		
		// The reason is stored after the switch, so the next call compares against this award.
		lastReason = reason;
	}
	
	IEnumerator RemoveBucksFeedBack() {
		yield return new WaitForSeconds(2);
		bucksFeedback.animation.Play("BucksFeedbackDisappear");
	}
	
	public void UpdateSecondChanceFeedback() 
	{
		// Restarting the hide by name keeps a second pop-up from being hidden early by the first
		// timer.
		StopCoroutine("RemoveSecondChanceFeedBack");
		secondChanceFeedback.animation.Play("SecondChanceFeedbackAppear");
		StartCoroutine("RemoveSecondChanceFeedBack");
	}
	
	IEnumerator RemoveSecondChanceFeedBack() {
		yield return new WaitForSeconds(2);
		Debug.Log("passa");
		secondChanceFeedback.animation.Play("SecondChanceFeedbackDisappear");
	}
	
	//IMPLEMENTATION FUNCTIONS
	public void Pause() {
		Debug.Log("Paused!");
	}
	
	private void Reset() {
		Debug.Log("Reset!");
	}
}
