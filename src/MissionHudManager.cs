/*
 * Drives the three-slot mission panel: UpdateHUD rebuilds references to the slot children, pulls
 * the current missions from MissionAndAchievementManager, pads them to three, and shows each one's
 * name and type icon. When shouldRefreshMissions is set, it then asks the manager to drop
 * completed missions and promote new ones, clears the profile's force-complete flags, and starts
 * the UpdateMission coroutine. That coroutine walks the slots in order, marking completed ones,
 * playing the sound and slot animation, and swapping in a replacement mission. MoveIn and MoveOut
 * slide the whole panel with animation clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionHudManager : MonoBehaviour {
	
	#region variables
	
	/// <summary>
	/// When true, UpdateHUD also advances the manager's mission lists and runs the slot-by-slot
	/// completion sequence.
	/// </summary>
	public bool shouldRefreshMissions;
	/// <summary>
	/// When true, UpdateHUD shows the complete mark on every slot whose mission is already
	/// completed.
	/// </summary>
	public bool shouldShowCompleteMissions;
	
	/// The current missions.
	private List<Mission> currentMissions;
	
	
	/// The missions strings.
	private List<SpriteText> missionSpriteText = new List<SpriteText>(3);
	/// The mission packs.
	private List<Transform> missionPack = new List<Transform>(3);
	/// The mission complete sprite list.
	private List<GameObject> missionCompleteSprite = new List<GameObject>(3);
	/// The mission type sprite list.
	private List<List<GameObject>> missionTypeSprite = new List<List<GameObject>>(3);
	
	/// <summary>
	/// Information about the missions animation
	/// </summary>
	private List<bool> missionAnimationStepComplete = new List<bool>();
	private List<bool> hasToAnimateMission = new List<bool>(3);
	
	///used to force finish missions
	private bool[] missionsToForceComplete = new bool[3];
	
	
	/// <summary>
	/// Information about the HUD animation
	/// </summary>
	public int nOfHudAnimSteps = 20;
	/// <summary>
	/// Set to 0 by MoveIn and MoveOut; Start sets it one past nOfHudAnimSteps.
	/// </summary>
	internal int hudAnimStep;
	internal bool moveIn;
	
	public int nOfMissionAnimSteps = 20;
	public float singleMissionDeltaX = 10;
	
	private int missionAnimStep;
	private Vector3 startPosition;
	public Vector3 endPosition;
	private Vector3 movementDelta;
	
	private List<string> missionTypes = new List<string> ()
	{
		"AirTime",
		"Blocks",
		"Bucks",
		"Close",
		"Cones",
		"Deplete",
		"Jumps",
		"Miles",
		"MilesNitro",
		"Nitro",
		"Overtake",
		"Signs",
		"Ups"
	};
	
	/// <summary>
	/// Audio for Mission Complete
	/// </summary>
	private AudioSource missionCompletedAudioSource;
	
	
	#endregion
	
	
	#region methods
	
	void Start ()
	{
		// Both counters start one past their last step.
		hudAnimStep = nOfHudAnimSteps + 1;
		missionAnimStep = nOfMissionAnimSteps + 1;
		startPosition = this.transform.localPosition;
		// Offset from the end position to the start; for example, a start of (0,5,0) and an end of
		// (-12,5,0) give (12,0,0).
		movementDelta = new Vector3 (startPosition.x - endPosition.x, 
			startPosition.y - endPosition.y, startPosition.z - endPosition.z);
		// The sound object is optional; when it is absent the source stays null, and UpdateMission
		// checks for null before playing.
		if (GameObject.Find ("MissionCompleteSFX"))
			missionCompletedAudioSource = GameObject.Find ("MissionCompleteSFX").GetComponent<AudioSource>();
	}

	/// <summary>
	/// Rebuilds the slot lists on every call, so each UpdateHUD starts from a fully reset panel.
	/// Each slot must have the children "Mission 1" to "Mission 3", "Text", "Complete", and one
	/// "MissionIcon" child per mission type.
	/// </summary>
	void FindSpritesToSetup ()
	{
		missionPack = new List<Transform> ();
		missionSpriteText = new List<SpriteText> ();
		missionTypeSprite = new List<List<GameObject>> ();
		missionCompleteSprite = new List<GameObject> ();

		for (int i = 0; i < 3; i++) {
			missionPack.Add (transform.FindChild ("Mission " + (i + 1)));
			missionSpriteText.Add (missionPack [i].FindChild ("Text").GetComponent<SpriteText> ());

			string typeString = "MissionIcon";
			List<GameObject> types = new List<GameObject> ();
			// The icon list index equals the enum's integer value, and the last enum value gets no
			// icon, so the enum's values must run from 0 without gaps.
			for (int j = 0; j < System.Enum.GetValues(typeof(Mission.MissionType)).Length-1; j++) {
				types.Add (missionPack [i].FindChild (typeString + ((Mission.MissionType)j).ToString ()).gameObject);
			}
			
			missionTypeSprite.Add (types);
			missionCompleteSprite.Add (missionPack [i].FindChild ("Complete").gameObject);
			
			// Resets the slot to x = 0 and hides every icon and the complete mark, clearing any
			// offset left by a previous animation.
			missionPack [i].transform.localPosition = new Vector3 (0, missionPack [i].transform.localPosition.y, missionPack [i].transform.localPosition.z);
			missionSpriteText [i].Text = "0";
			for (int j = 0; j < System.Enum.GetValues(typeof(Mission.MissionType)).Length-1; j++) {
				missionTypeSprite [i] [j].active = false;			
			}
			
			missionCompleteSprite [i].active = false;
		}
	}
	
	public void UpdateHUD ()
	{
		// GetCurrentMissions returns a new list, so clearing the old one does not touch the
		// manager's own lists.
		FindSpritesToSetup ();

		if(currentMissions!=null)
		{
			currentMissions.Clear();
		}		
		currentMissions = MissionAndAchievementManager.Instance.GetCurrentMissions ();	
		missionsToForceComplete = PlayerProfile.Instance.forceCompleteMission;//save before refreshMissions() calls
		// Pads to three slots with placeholder missions whose IDs are 100 plus the count; with one
		// real mission the placeholders get 101 and 102.
		while (currentMissions.Count < 3) {
			currentMissions.Add (new Mission (new Mission.MissionConstructorParameter(100 + currentMissions.Count, Mission.MissionType.Null, "No mission Available", false)));
		}
		
		for (int i = 0; i < currentMissions.Count; i++) {
			SetMissionParams (i);	
			currentMissions[i].CheckComplete (missionsToForceComplete[i]);
		}
		
		if (shouldShowCompleteMissions) {
			for (int i = 0; i < currentMissions.Count; i++) {
				if (currentMissions [i].Status == MissionStatus.Completed) {
					missionCompleteSprite [i].active = true;
				}
			}	
		}
		
		if (shouldRefreshMissions) {
			hasToAnimateMission.Clear ();
			while (hasToAnimateMission.Count < 3) {
				hasToAnimateMission.Add (false);	
			}

			MissionAndAchievementManager.Instance.ClearCompleteAndUpdateActiveMissions ();
			for(int i=0;i<PlayerProfile.Instance.forceCompleteMission.Length;i++)
			{
				PlayerProfile.Instance.forceCompleteMission[i]=false;
			}
			// currentMissions still holds the list from before the refresh, so the coroutine
			// compares completions against what the player just saw.
			StartCoroutine (UpdateMission (0));
		}
	}
	
	/// <summary>
	/// Only the icon whose index equals the mission type's integer value is turned on; a type equal
	/// to the excluded last enum value shows no icon.
	/// </summary>
	private void SetMissionParams (int whichMission)
	{
		Mission mission = currentMissions [whichMission];
		missionSpriteText [whichMission].Text = mission.GetName ();

		for (int i = 0; i < System.Enum.GetValues(typeof(Mission.MissionType)).Length-1; i++) {
			if ((int)mission.MType == i) {
				missionTypeSprite [whichMission] [i].active = true;
			} else {
				missionTypeSprite [whichMission] [i].active = false;
			}		
		}
	}

	/// <summary>
	/// Each call awaits the call for the next slot, so slots animate one after another, and the
	/// chain ends once the index passes the list's count.
	/// </summary>
	private IEnumerator UpdateMission (int whichMission)
	{
		if (whichMission < currentMissions.Count) {
			// On the first slot only, it waits one frame and then enables the game-over buttons if
			// that menu exists.
			if (whichMission == 0 && GameManager.instance.gameOverMenu != null) {
				yield return new WaitForEndOfFrame ();
				GameManager.instance.gameOverMenu.GetComponent<GameOverMenu> ().SetGameOverButtonsState (true);
			}
			if (currentMissions [whichMission].Status == MissionStatus.Completed) {
				yield return new WaitForSeconds (1f);

				missionCompleteSprite [whichMission].active = true;

				if (GameManager.instance.SFXEnabled && missionCompletedAudioSource != null)
					missionCompletedAudioSource.Play ();
				
				//faz animacao de mudar para a proxima missao livre mais antiga
				List<Mission> mList = MissionAndAchievementManager.Instance.GetCurrentMissions ();
				foreach (Mission m in currentMissions) {
					if (mList.Contains (m)) {
						mList.Remove (m);
					}
				}
				if (mList.Count > 0) {
					currentMissions.RemoveAt (whichMission);
					currentMissions.Insert (whichMission, mList [0]);
					mList.RemoveAt (0);
				}
					
				yield return new WaitForSeconds (1f);

				animation.Play ("Mission" + (whichMission + 1) + "Animate");			

			
				// Waits half the length of the Animation component's default clip before hiding
				// the complete mark.
				yield return new WaitForSeconds (animation.clip.length/2f);
	
				missionCompleteSprite [whichMission].active = false;
			} else {
				missionCompleteSprite [whichMission].active = false;		
			}
			yield return StartCoroutine (UpdateMission (whichMission + 1));						
		}
	}

	private void CurrentMissions (List<string> currentMissions)
	{
		
	}

	private void NewMissions (List<string> newMissions)
	{
		
	}

	public void MoveIn ()
	{
		animation.Play ("MissionsMoveIn");
		hudAnimStep = 0;
	}

	
	public void MoveOut() {
		// The parameterless overload always animates.
		MoveOut (false);	
	}
	
	public void MoveOut (bool instant)
	{
		Debug.Log("MoveOutInstant: "+instant);
		if(instant)
		{
			// Instant mode snaps the panel to x = -12 without playing a clip.
			transform.localPosition =new Vector3(-12,transform.localPosition.y,
				transform.localPosition.z);
		}
		else
		{
			animation.Play ("MissionsMoveOut");
		}
		
		hudAnimStep = 0;
	}
	
	#endregion
}
