/*
 * Runs the game-over screen. Start makes this script the invoke target for every button and state
 * toggle beneath it, so clicks call the Pressed handlers here. UpdateHUD refreshes the optional
 * scoreboard, brings the sound and music toggles in line with the game manager's settings, and
 * redraws the missions. SetGameOverButtonsState greys out and disables, or restores, every button
 * except those named Music and Sound. Most handlers ask the game manager to change state and play
 * a click when effects are enabled.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour {
	public MissionHudManager missionHud;
	public string ____________________________________________________ = "___________________________________________________________________";
	
	
	// Use this for initialization
	void Start () {
		UIButton[] allButtons = GetComponentsInChildren<UIButton>();
		
		foreach (UIButton button in allButtons)
			button.scriptWithMethodToInvoke = this;
		
		UIStateToggleBtn[] allToggles = GetComponentsInChildren<UIStateToggleBtn>();
		
		foreach (UIStateToggleBtn toggle in allToggles)
			toggle.scriptWithMethodToInvoke = this;
	}
	
	public void UpdateHUD(float lastCarPosition) {
		// The scoreboard may be absent, so it is tested before the call.
		if(GetComponentInChildren<Scoreboard>())
			GetComponentInChildren<Scoreboard>().UpdateHUD(lastCarPosition);
		
		UIStateToggleBtn[] allToggles = GetComponentsInChildren<UIStateToggleBtn>();
		
		// The toggle states are Sound and NoSound. ToggleState runs only when a toggle disagrees
		// with its setting, so toggles that already match are left alone. Objects whose names
		// start with Sound follow the effects setting, and those starting with Music follow the
		// music setting.
		foreach (UIStateToggleBtn toggle in allToggles){
			if(toggle.gameObject.name.StartsWith("Sound")){
				if(!GameManager.instance.SFXEnabled && toggle.StateName.CompareTo("Sound") == 0){
					toggle.ToggleState();
				}
				else if(GameManager.instance.SFXEnabled && toggle.StateName.CompareTo("NoSound") == 0){
					toggle.ToggleState();
				}
			}
			if(toggle.gameObject.name.StartsWith("Music")){
				if(!GameManager.instance.MusicEnabled && toggle.StateName.CompareTo("Sound") == 0){
					toggle.ToggleState();
				}
				else if(GameManager.instance.MusicEnabled && toggle.StateName.CompareTo("NoSound") == 0){
					toggle.ToggleState();
				}
			}
		}
		// The flag is cleared before UpdateHUD so the mission HUD's update sees refreshing turned
		// off.
		missionHud.shouldRefreshMissions=false;
		missionHud.UpdateHUD();
		
	} 
	
	public void SetGameOverButtonsState(bool enable){
		UIButton[] allButtons = GetComponentsInChildren<UIButton>();
		
		if(enable){
			foreach (UIButton button in allButtons){
				// Music and Sound are skipped in both branches, so audio stays switchable while
				// the other buttons are disabled.
				if(button.name != "Music" && button.name != "Sound"){
					button.Color = Color.white;
					button.controlIsEnabled = true;
				}
			}
		}
		else{
			foreach (UIButton button in allButtons){
				if(button.name != "Music" && button.name != "Sound"){
					button.Color = Color.gray;
					button.controlIsEnabled = false;
				}
			}
		}
	}
	
	//IMPLEMENTATION
	
	public void PressedMainMenu()
	{
		GameManager.instance.OpenMainMenuFrom(GameManager.GameState.GameOver);
		
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
	public void PressedGarage()
	{		
		GameManager.instance.OpenGarageMenuFrom(GameManager.GameState.GameOver);
		
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
	public void PressedPlayAgain()
	{
		// The counter rises only when max lives is three or fewer.
		if(Life.Instance.maxLives <= 3) {
			GoogleAnalytics.Instance.driveAgainButtonPressedTimes++;
		}
		
		GameManager.instance.PlayAgain();
		
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
	public void PressedOpenFeint()
	{
		GoogleAnalyticsFacade.trackEvent("Buttons Pressed","Open Feint pressed", string.Empty, 0);
		
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
	}

	
	private void PressedMoreGames()
	{
		// Records an analytics event and plays the click before the store page is opened with
		// Application.OpenURL.
		GoogleAnalyticsFacade.trackEvent("Buttons Pressed","More Games pressed", string.Empty, 0);
		
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.mitetia.bunnyshooter&hl=pt_BR");
	}
	
	public void PressedSFX()
	{
		// Only the setting is flipped here, and no click plays, unlike the navigation handlers.
		GameManager.instance.ToggleSFX();
	}
	
	public void PressedMusic()
	{
		GameManager.instance.ToggleMusic();
	}

}
