/*
 * Handles the main menu's button presses; MenuSideTabControl sets this component as the target
 * script of the side tab's buttons. Presses pass state changes such as play, garage, credits and
 * the sound toggles to GameManager. They play a click through CarSoundFX only when SFX is enabled.
 * They also keep the mission HUD in step with the side tab, whose toggle state decides whether
 * missions slide in or out. A coroutine can slide the camera down from a given height to rest at y
 * 0.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	public MissionHudManager missionHud;
	public MenuSideTabControl tabControl;
	public Camera cam;

	void Start ()
	{
		
	}
	
	void Awake ()
	{
	}

	void OnEnable ()
	{
	}

	/// <summary>
	/// Each step waits 0.01 s and then restarts itself. Step 0 places the camera at y = deltaY,
	/// later steps lower it by deltaY / maxSteps, and step maxSteps snaps it to exactly 0 so no
	/// rounding drift remains. E.g. deltaY 10 and maxSteps 5 give 10, 8, 6, 4, 2, then 0.
	/// </summary>
	IEnumerator BringInMenuAnimated (int step, int maxSteps, float deltaY)
	{
		yield return new WaitForSeconds(0.01f);
		if (step == 0)
		{
			cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, deltaY, cam.transform.localPosition.z);
			StartCoroutine(BringInMenuAnimated(step + 1, maxSteps, deltaY));
		}
		else if (step < maxSteps)
		{
			cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, cam.transform.localPosition.y - deltaY / maxSteps, cam.transform.localPosition.z);
			StartCoroutine(BringInMenuAnimated(step + 1, maxSteps, deltaY));
		}
		else
		{
			cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 0f, cam.transform.localPosition.z);
		}
	}
	
	public void PlayGame ()
	{
		missionHud.MoveOut(true);
		GameManager.instance.PlayGame();
	}

	/// <summary>
	/// Opens or closes the tab by its toggle state, and also moves the mission HUD out when it sits
	/// right of x -6.
	/// </summary>
	void ChangeTabState ()
	{
		tabControl.ChangeTabState(); 
		if (missionHud.transform.localPosition.x > -6f)
		{
			missionHud.MoveOut();
		}
	}
	
	void PressedGarage ()
	{
		GameManager.instance.OpenGarageMenuFrom(GameManager.GameState.Menu);
		if (GameManager.instance.SFXEnabled)
		{
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
		}
	}

	void PressedOpenFeint ()
	{
		if (GameManager.instance.SFXEnabled)
		{
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
		}
	}

	void PressedMoreGames ()
	{
		GoogleAnalyticsFacade.trackEvent("Buttons Pressed", "More Games pressed", string.Empty, 0);
		if (GameManager.instance.SFXEnabled)
		{
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
		}

		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	
	void PressedCredits ()
	{
		// Setting state 1 first makes ChangeTabState close the tab before the credits open.
		tabControl.tabButton.SetToggleState(1);
		tabControl.ChangeTabState();

		GameManager.instance.OpenCredits();
		if (GameManager.instance.SFXEnabled && CarSoundFX.instance)
		{
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
		}
	}
	
	void PressedMissions ()
	{
		GoogleAnalyticsFacade.trackEvent("Buttons Pressed", "Misions button pressed", string.Empty, 0);
		// The tab toggle state drives this: 0 means the tab is open, so missions open and the
		// tab closes behind them; any other state only hides the HUD.
		int tabState = tabControl.tabButton.StateNum;
		
		switch (tabState)
		{
		case 0:
			missionHud.UpdateHUD();
			missionHud.MoveIn();
			tabControl.tabButton.SetToggleState(1);
			tabControl.ChangeTabState();
			if (GameManager.instance.SFXEnabled)
			{
				CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
			}
			break;
		default:
			missionHud.MoveOut();
			if (GameManager.instance.SFXEnabled)
			{
				CarSoundFX.instance.buttonClickOutAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickOutAudioSource.clip);		
			}
			break;
		}
	}

	void PressedSFX ()
	{
		GameManager.instance.ToggleSFX();
	}
	
	void PressedMusic ()
	{
		GameManager.instance.ToggleMusic();
	}
}
