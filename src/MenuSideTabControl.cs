/*
 * Slides a side tab panel sideways between a closed and an open position, one step per frame in
 * Update. Setup first waits for the menu's orthographic camera, then points the child buttons at
 * the MainMenu two levels up, syncs the SFX and Music toggles and parks the tab closed.
 * ChangeTabState starts a run, and the tab toggle stays disabled until the run ends.
 */
using UnityEngine;
using System.Collections;

public class MenuSideTabControl : MonoBehaviour
{
	public UIStateToggleBtn tabButton;			
	public int numberOfAnimationSteps = 25;
	public float tabSize = 4.2f;

	Transform	sideTab;
	float sideTabInitialX;
	float sideTabDeltaX;

	bool tabOpen;
	int currentStep;
	Vector3 screenSize;

	void Start ()
	{
		sideTab = transform;
		StartCoroutine(GetCamera());
	}

	/// <summary>
	/// Restarts itself every 0.01 s until an object named "Main Menu Ortho Camera" exists, because
	/// SetValues looks it up again.
	/// </summary>
	IEnumerator GetCamera ()
	{
		yield return new WaitForSeconds(0.01f);
		GameObject cam = GameObject.Find("Main Menu Ortho Camera");
		if (cam != null)
		{
			SetValues();
		}
		else
		{
			StartCoroutine(GetCamera());
		}
	}

	void SetValues ()
	{
		screenSize = Utilities.Instance.ScreenSize(GameObject.Find("Main Menu Ortho Camera").camera);

		UIButton[] buttons;
		buttons = this.GetComponentsInChildren<UIButton>();
		foreach (UIButton button in buttons)
		{
			button.scriptWithMethodToInvoke = transform.parent.parent.GetComponent<MainMenu>();
		}

		UIStateToggleBtn[] toggleButtons;
		toggleButtons = this.GetComponentsInChildren<UIStateToggleBtn>();
		foreach (UIStateToggleBtn button in toggleButtons)
		{
			button.scriptWithMethodToInvoke = transform.parent.parent.GetComponent<MainMenu>();
			// One flip moves a button out of its default state when its setting in GameManager is
			// disabled.
			if ((button.gameObject.name.StartsWith("SFX") && !GameManager.instance.SFXEnabled)
			    || (button.gameObject.name.StartsWith("Music") && !GameManager.instance.MusicEnabled))
			{
				button.ToggleState();
			}
		}

		// E.g. a screen width of 10 with tabSize 4.2 gives a closed x of 7.1 and an open x of 2.9.
		sideTabInitialX = (screenSize.x + tabSize) / 2;
		sideTabDeltaX = tabSize;
		sideTab.localPosition = new Vector3(sideTabInitialX, sideTab.localPosition.y, sideTab.localPosition.z);
		// Starting at the maximum makes the next Update run one closing snap and then stay idle.
		currentStep = numberOfAnimationSteps;
	}

	
	/// <summary>
	/// Steps below the maximum move left by tabSize / steps. The last step snaps to the exact open
	/// x and re-enables the toggle, which discards float drift.
	/// </summary>
	void OpenMenu (int step)
	{
		if (step < numberOfAnimationSteps)
		{
			sideTab.localPosition = new Vector3(sideTab.localPosition.x - sideTabDeltaX / numberOfAnimationSteps, sideTab.localPosition.y, sideTab.localPosition.z);
		}
		else
		{
			sideTab.localPosition = new Vector3(sideTabInitialX - sideTabDeltaX, sideTab.localPosition.y, sideTab.localPosition.z);
			tabButton.controlIsEnabled = true;
		}
	}

	void CloseMenu (int step)
	{
		if (step < numberOfAnimationSteps)
		{
			sideTab.localPosition = new Vector3(sideTab.localPosition.x + sideTabDeltaX / numberOfAnimationSteps, sideTab.localPosition.y, sideTab.localPosition.z);
		}
		else
		{
			sideTab.localPosition = new Vector3(sideTabInitialX, sideTab.localPosition.y, sideTab.localPosition.z);
			tabButton.controlIsEnabled = true;
		}
	}
	
	public void ChangeTabState ()
	{
		if (tabButton.StateNum == 0)
		{
			OpenTab();
		}
		else
		{
			CloseTab();
		}
	}
	
	void OpenTab ()
	{
		if (GameManager.instance.SFXEnabled && CarSoundFX.instance)
		{
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
		}
		tabButton.controlIsEnabled = false;
		tabOpen = true;
		currentStep = 0;
	}
	
	void CloseTab ()
	{
		if (GameManager.instance.SFXEnabled && CarSoundFX.instance)
		{
			CarSoundFX.instance.buttonClickOutAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickOutAudioSource.clip);		
		}
		tabButton.controlIsEnabled = false;
		tabOpen = false;
		currentStep = 0;
	}
	
	/// <summary>
	/// Steps run from 0 to N, giving N moving frames plus one snap, e.g. 25 moves of 0.168 and then
	/// the snap to the full 4.2.
	/// </summary>
	void Update ()
	{
		if (currentStep <= numberOfAnimationSteps)
		{
			if (tabOpen == false)
			{
				CloseMenu(currentStep);
			}
			else
			{
				OpenMenu(currentStep);
			}
			currentStep++;			
		}
	}
}
