/*
 * Keeps one shared mission tracker for the game and turns the player car's forward motion into
 * mission progress. The lazily built instance loads the MissionManager from an XML file in the
 * persistent data folder, or starts a new one when that file is missing or unreadable, then writes
 * it straight back. Each frame, Update measures how far the car moved along z and passes that
 * distance on, with a second count when the car is near turbo speed. The other Update calls
 * forward single game events to the MissionManager, and only the constructor and
 * ClearCompleteAndUpdateActiveMissions write the file.
 */
using UnityEngine;

public class MissionAndAchievementManager {
	
	protected static MissionAndAchievementManager instance;
	/// <summary>
	/// Left false, the constructor reads the saved missions; set true, it discards them and starts
	/// a new MissionManager.
	/// </summary>
	private bool resetManager = false; 
	private int frameUpdateInterval = 10; 
	/// <summary>
	/// Distance reached as of the last Update: the car's z position plus firstChanceDistance.
	/// </summary>
	internal float distanceThisRun = 0.0f;
	internal float firstChanceDistance = 0.0f;
	private AchievementManager achievementManager;
	private MissionManager missionManager;
	private GameObject car;
	private float delta;
	
	/// <summary>
	/// Runs once, through Instance; either branch ends by saving, so a missions file is written on
	/// first use.
	/// </summary>
	public MissionAndAchievementManager () {
	{
			if (resetManager) {
				missionManager = new MissionManager();
				missionManager.Start();
				SaveManager("missions");
			}
			else {
				ReadManagerFromDisk("missions");
				SaveManager("missions");
			}
		}
	}
	
	public static MissionAndAchievementManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MissionAndAchievementManager();
			}
			
			return instance;
		}
	}
	
	public void Update()
	{	
		// The car is cached, and taken again when another car is chosen, so
		// GameManager.instance.playerCar must be set before Update runs.
		if (car != GameManager.instance.playerCar)
		{
			car = GameManager.instance.playerCar;	
		}
		// Distance moved since the last frame, e.g. firstChanceDistance 0, last distanceThisRun
		// 120 and z now 123 give a delta of 3.
		delta = car.transform.position.z + firstChanceDistance - distanceThisRun;
		distanceThisRun = car.transform.position.z + firstChanceDistance;
		// A negative delta means the car went back, as at a restart, so nothing is counted; if z
		// is under 6 the baseline drops to firstChanceDistance, e.g. last 500 and z now 2 leave
		// distanceThisRun 0 with firstChanceDistance 0.
		if(delta < 0)
		{
			delta = 0;
			if(car.transform.position.z < 6.0f)
			{
				distanceThisRun = firstChanceDistance;
			}
		}
		UpdateDistance(delta);
		// Comparing squared speeds avoids a square root; 0.95 of the squared turbo speed is about
		// 97.5% of it, so turbo 40 gives 1520 and speeds above about 39 count.
		if (car.rigidbody.velocity.sqrMagnitude > (GameManager.instance.carScript.turboVelocity * GameManager.instance.carScript.turboVelocity)*0.95f)
		{	
		   UpdateDistanceAtFullSpeed(delta);
		}
		missionManager.Update();
	}
	
	//Read the XML in the persistent data folder and create the MissionManager
	public void ReadManagerFromDisk(string path)
	{
        string filePath = Application.persistentDataPath + "/" + path + ".xml";
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(MissionManager));
		System.IO.FileStream newFile = null;
		try
		{
			if (System.IO.File.Exists(filePath))
			{
				newFile = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
				
				// Only the name missions is deserialized; any other name opens and closes the file
				// and leaves missionManager as it was.
				if (path.CompareTo("missions") == 0)
				{
					missionManager = (MissionManager)serializer.Deserialize(newFile);
					// aux gets a new empty list before parseMissionsCSV runs, whatever the XML
					// held.
					missionManager.aux = new System.Collections.Generic.List<Mission>();
                    missionManager.parseMissionsCSV();
				}
				newFile.Close();
			}
			else
			{
				if (path.CompareTo("missions") == 0)
				{
					missionManager = new MissionManager();
					missionManager.Start();	
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e.ToString());
			if (newFile != null)
			{
				newFile.Close();
			}
			// A file that cannot be read starts the missions afresh, as a missing one does.
			if (path.CompareTo("missions") == 0)
			{
				missionManager = new MissionManager();
				missionManager.Start();
			}
		}
	}
	
	private void SaveManager(string path)
	{
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(MissionManager));
        string filePath = Application.persistentDataPath + "/" + path + ".xml";
		System.IO.FileStream newFile = null;
		try
		{
			// FileMode.Create replaces any existing file; failures are only logged, so callers are
			// not told a save failed.
			newFile = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
			
			if (path.CompareTo("missions") == 0)
			{
				serializer.Serialize(newFile, missionManager);
			}
	
			newFile.Close();
		}
		catch(System.Exception e)
		{
			Debug.Log(e.ToString());
			if (newFile != null)
			{
				newFile.Close();
			}
		}
	}
	
	/// <summary>
	/// Like the Update methods below, this only forwards one event to missionManager; none of them
	/// save.
	/// </summary>
	public void UpdateAirTime(float pAirTime)
	{
		missionManager.UpdateAirTime(pAirTime);
	}
	
	public void UpdateBulletTimes()
	{
		missionManager.UpdateBulletTimes();
	}
	
	public void UpdateDistance(float delta)
	{
		missionManager.UpdateDistance(delta);
	}
	
	public void UpdateDistanceAtFullSpeed(float delta)
	{
		missionManager.UpdateDistanceAtFullSpeed(delta);
	}
	
	public void UpdateCloseShaves()
	{
		missionManager.UpdateCloseShaves();
	}
	
	public void UpdateOvertakes()
	{
		missionManager.UpdateOvertakes();
	}
	
	public void UpdateNitrosCollected()
	{
		missionManager.UpdateNitrosCollected();
	}
	
	public void UpdateNitrosDepleted()
	{
		missionManager.UpdateNitrosDepleted();
	}
	
	public void UpdateBucksCollected()
	{
		missionManager.UpdateBucksCollected();
	}
	
	public void UpdateSignsDestroyed()
	{
		missionManager.UpdateSignsDestroyed();
	}
	
	public void UpdateConesDestroyed()
	{
		missionManager.UpdateConesDestroyed();
	}
	
	public void UpdateRoadblocksDestroyed()
	{
		missionManager.UpdateRoadblocksDestroyed();
	}
	
	public void UpdateNiceLandings()
	{
		missionManager.UpdateNiceLandings();
	}
	
	public void UpdateBarrelRolls()
	{
		missionManager.UpdateBarrelRolls();
	}

	public void UpdateCrashTruck()
	{
		missionManager.UpdateCrashTruck();
	}
	
	public void UpdateCrashBridge()
	{
		missionManager.UpdateCrashBridge();
	}
	
	public void UpdateAirBucks()
	{
		missionManager.UpdateAirBucks();
	}
	
	public void UpdateAirNitro()
	{
		missionManager.UpdateAirNitro();
	}
	
	public void UpdateAchieve3XMultiplier()
	{
		missionManager.UpdateAchieve3XMultiplier();
	}
	
	public void UpdateAchieve5XMultiplier()
	{
		missionManager.UpdateAchieve5XMultiplier();
	}
	
	public void UpdateDoubleBarrelRoll()
	{
		missionManager.UpdateDoubleBarrelRoll();
	}
	
	public void UpdateTripleBarrelRoll()
	{
		missionManager.UpdateTripleBarrelRoll();
	}
	
	public void UpdateNiceLandingBarrelRoll()
	{
		missionManager.UpdateNiceLandingBarrelRoll();
	}
	
	public void UpdateHasUsedNitro()
	{
		missionManager.UpdateHasUsedNitro();	
	}

	public void UpdateUpgradeNumber()
	{
	}

	public System.Collections.Generic.List<string> GetDisplayableMissionNames()
	{
		return missionManager.GetDisplayableMissionNames();
	}
	
	public System.Collections.Generic.List<Mission> GetCurrentMissions()
	{
		return missionManager.GetCurrentMissions();
	}
	
	public void PrintAllMissionsInfo()
	{
		missionManager.PrintAllMissionsInfo();
	}
	
	public void UpdateMissionsCompleted()
	{
		missionManager.UpdateMissionsCompleted();	
	}
	
	public void UpdateMissionsCompleted(bool forceComplete, int index)
	{
		missionManager.UpdateMissionsCompleted(forceComplete, index);	
	}
	
	public void ClearCompleteAndUpdateActiveMissions()
	{
		missionManager.ClearCompleteAndUpdateActiveMissions();
		// Saving here writes the refreshed mission list together with all progress counted since
		// the last save.
		SaveManager("missions");
	}
}
