/*
 * Drives the pause side tab. PressedPause and PressedResume switch the game's pause state, set
 * tabOpen and reset currentStep. Update then calls OpenMenu or CloseMenu once per frame for
 * numberOfAnimationSteps+1 frames, sliding the tab by sideTabDeltaX in equal slices before
 * snapping it to its end position. Both buttons are disabled when a press is handled; the slide's
 * last step re-enables resume, and on closing also pause. Each time the tab opens, the SFX and
 * Music toggle buttons are synced to the GameManager flags and the scoreboard and mission HUD are
 * refreshed.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : MonoBehaviour
{
	public UIButton pauseButton;
	public UIButton resumeButton;
	public GameObject missionHud;
	
	private Transform sideTab;
	private float sideTabInitialX;
	private bool tabOpen;
	
	private int currentStep;
	public int numberOfAnimationSteps = 25;
	
	public float sideTabDeltaX = 20.0f;
	
	private void Start()
	{
		// This component becomes the buttons' invoke target only when none was already set on
		// them.
		if(this.pauseButton.scriptWithMethodToInvoke == null) this.pauseButton.scriptWithMethodToInvoke = this.gameObject.GetComponent<PauseScreen>();
		if(this.resumeButton.scriptWithMethodToInvoke == null) this.resumeButton.scriptWithMethodToInvoke = this.gameObject.GetComponent<PauseScreen>();
		sideTab = transform;
		sideTabInitialX = sideTab.localPosition.x;
		// Starting at numberOfAnimationSteps lets Update run one final step, which, with tabOpen
		// false, snaps the tab to its initial x and enables both buttons; after that Update idles
		// because currentStep exceeds the count.
		currentStep = this.numberOfAnimationSteps;
	}
	
	private void UpdateHUD()
	{
	}
	
	private void OpenMenu(int step)
	{
		// Each step before the last moves the tab relative to where it is now, by
		// sideTabDeltaX/numberOfAnimationSteps; with the defaults 20 and 25 that is 0.8 units per
		// frame, and 25 frames add up to 20.
		if(step < numberOfAnimationSteps)
		{
			sideTab.localPosition = new Vector3(sideTab.localPosition.x - sideTabDeltaX/numberOfAnimationSteps, sideTab.localPosition.y, sideTab.localPosition.z);
		}
		else
		{
			// The final step sets the absolute target, so float drift from the slices does not
			// accumulate, and only then is resume enabled again.
			sideTab.localPosition = new Vector3(sideTabInitialX - sideTabDeltaX, sideTab.localPosition.y, sideTab.localPosition.z);
			this.resumeButton.controlIsEnabled = true;
		}
	}
	
	private void CloseMenu(int step)
	{
		if(step < numberOfAnimationSteps)
		{
			sideTab.localPosition = new Vector3(sideTab.localPosition.x + sideTabDeltaX/numberOfAnimationSteps, sideTab.localPosition.y, sideTab.localPosition.z);
		}
		else
		{
			// Closing ends at the stored initial x and re-enables both buttons, unlike opening,
			// which re-enables only resume.
			sideTab.localPosition = new Vector3(sideTabInitialX, sideTab.localPosition.y, sideTab.localPosition.z);
			this.pauseButton.controlIsEnabled = true;
			this.resumeButton.controlIsEnabled = true;
		}
	}
	
	/// <summary>
	/// Opens the tab with no animation: calling OpenMenu with the final step snaps it into place
	/// and enables resume at once, whereas PressedPause leaves the sliding to Update.
	/// </summary>
	public void PauseInstantly()
	{
		pauseButton.controlIsEnabled = false;
		resumeButton.controlIsEnabled = false;
		GameManager.instance.PauseGame(true);
		tabOpen = true;
		OpenMenu(numberOfAnimationSteps);
		
		// Toggle buttons are matched by name prefix. A button whose state disagrees with the
		// GameManager flag is toggled once, so it ends on "NoSound" when the flag is off and on
		// "Sound" when it is on.
		UIStateToggleBtn[] stateButtons = GetComponentsInChildren<UIStateToggleBtn>();
		foreach(UIStateToggleBtn button in stateButtons) {
			if(button.gameObject.name.StartsWith("SFX")) {
				if(!GameManager.instance.SFXEnabled && button.StateName.CompareTo("Sound") == 0) {
					button.ToggleState();
				} else if(GameManager.instance.SFXEnabled && button.StateName.CompareTo("NoSound") == 0) {
					button.ToggleState();
				}
			}
			
			if(button.gameObject.name.StartsWith("Music")) {
				if(!GameManager.instance.MusicEnabled && button.StateName.CompareTo("Sound") == 0) {
					button.ToggleState();
				} else if(GameManager.instance.MusicEnabled && button.StateName.CompareTo("NoSound") == 0) {
					button.ToggleState();
				}
			}
		}
		// The score HUD is refreshed from the car's current z, and turbo and the nitro-fail sound
		// are stopped while paused.
		GetComponentInChildren<Scoreboard>().UpdateHUD(GameManager.instance.playerCar.transform.position.z);
		missionHud.GetComponent<MissionHudManager>().UpdateHUD();
		GameManager.instance.carScript.turbo = false;
		CarSoundFX.instance.NitroFailsSoundFXStop();
	}
	
	public void PressedPause()
	{
		// The HUD refresh and turbo stop read the player car, so they run only once it has been
		// set.
		if(GameManager.instance.playerCarWasSet) {
			GetComponentInChildren<Scoreboard>().UpdateHUD(GameManager.instance.playerCar.transform.position.z);
			missionHud.GetComponent<MissionHudManager>().UpdateHUD();
			GameManager.instance.carScript.turbo = false;
			CarSoundFX.instance.NitroFailsSoundFXStop();
		}

		UIStateToggleBtn[] stateButtons = GetComponentsInChildren<UIStateToggleBtn>();
		foreach(UIStateToggleBtn button in stateButtons) {
			if(button.gameObject.name.StartsWith("SFX")) {
				if(!GameManager.instance.SFXEnabled && button.StateName.CompareTo("Sound") == 0) {
					button.ToggleState();
				} else if(GameManager.instance.SFXEnabled && button.StateName.CompareTo("NoSound") == 0) {
					button.ToggleState();
				}
			}
			
			if(button.gameObject.name.StartsWith("Music")) {
				if(!GameManager.instance.MusicEnabled && button.StateName.CompareTo("Sound") == 0) {
					button.ToggleState();
				} else if(GameManager.instance.MusicEnabled && button.StateName.CompareTo("NoSound") == 0) {
					button.ToggleState();
				}
			}
		}
		
		pauseButton.controlIsEnabled = false;
		resumeButton.controlIsEnabled = false;
		if(GameManager.instance.gameState == GameManager.GameState.Playing) {
			tabOpen = true;
			// Resetting currentStep to 0 restarts Update's slide; with tabOpen true it runs
			// OpenMenu for steps 0 through numberOfAnimationSteps.
			currentStep = 0;
			GameManager.instance.PauseGame(tabOpen);
			if(GameManager.instance.SFXEnabled)
				CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot (CarSoundFX.instance.buttonClickInAudioSource.clip);
		}
	}
	
	public void PressedResume()
	{
		resumeButton.controlIsEnabled = false;
		// Resume acts only from Paused; the reset step makes Update slide the tab back and
		// re-enable both buttons on the last step.
		if(GameManager.instance.gameState == GameManager.GameState.Paused) {
			tabOpen = false;
			currentStep = 0;
			GameManager.instance.PauseGame(tabOpen);
			if(GameManager.instance.SFXEnabled)
				CarSoundFX.instance.buttonClickOutAudioSource.PlayOneShot (CarSoundFX.instance.buttonClickOutAudioSource.clip);
		}
	}
	
	public void PressedMainMenu()
	{
		pauseButton.controlIsEnabled = true;
		GameManager.instance.OpenMainMenuFrom(GameManager.GameState.Paused);
		// Time.timeScale goes back to 1 before the coroutine starts, so its WaitForSeconds, which
		// follows the time scale, counts 0.3 s of normal time before the tab snaps back to its
		// closed x without sliding.
		Time.timeScale = 1.0f;
		StartCoroutine(VanishWithTime(0.3f));
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot (CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
	public void PressedRestart()
	{
		// Resume runs first so the tab starts closing and PauseGame(false) is called before the
		// replay is prepared and the score is zeroed.
		PressedResume();
		GameManager.instance.PrepareToReplay();
		GameManager.instance.PlayAgain();
		ScoreCalculator.instance.ResetCalculator();
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot (CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
	public void PressedSFX()
	{
		GameManager.instance.ToggleSFX();
	}
	
	public void PressedMusic()
	{
		GameManager.instance.ToggleMusic();
	}
	
	private void Update()
	{
		// Runs for numberOfAnimationSteps+1 frames after each reset of currentStep, for steps 0 to
		// N, then idles until the next press; tabOpen chooses the direction.
		if(currentStep <= numberOfAnimationSteps)
		{
			if(!tabOpen) {
				CloseMenu(currentStep);
			} else {
				OpenMenu(currentStep);
			}
			currentStep++;
		}
	}
	
	private System.Collections.IEnumerator VanishWithTime(float t) {
		yield return new WaitForSeconds(t);
		sideTab.localPosition = new Vector3(sideTabInitialX, sideTab.localPosition.y, sideTab.localPosition.z);
	}
}
