using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievement manager. This is a 'dumb' tracking structure. There is
/// no check ensuring that these are valid values. It is for you to
/// make sure you set these only when you have reached a particular
/// event on that game and are ready to record it.
/// </summary>
[System.Serializable]
public class AchievementManager
{
	private static OpenFeintFacade openFeint;
	
	private List<Achievement> achievements;		// The full list of achievements.
	/// <summary>
	/// achieved lives only in memory. A new manager starts empty and unlocks again any tiers the
	/// loaded totals already meet, calling DoOpenFeint again.
	/// </summary>
	private List<Achievement> achieved;			// Your own personal list of achievements.
	
	/// Our own custom temporary list of achievements.
	private List<Achievement> aux;
	
	//------------------------------------------------------------------------------------------
	// Define all of your member variables that will track the achievement-related variables here.
	// This is a dumb setter, so just set this variable up with the
	// public Property provided.  As your game play progresses, call
	// Update on these as they are set.
	//------------------------------------------------------------------------------------------
	
	public float TotalTraveledDistance {
		get;
		set;
	}
	
	public float TotalFullSpeedTraveledDistance
	{
		get;
		set;
	}
	
	public int TotalOvertakes 
	{ 
		get;
		set;
	}
	
	public int TotalNitrosCollected
	{ 
		get;
		set;
	}
	
	public int TotalNitrosDepleted
	{
		get;
		set;
	}
	
	public int TotalBucksCollected 
	{
		get; 
		set; 
	}
	
	public int TotalBulletTimes
	{
		get;
		set;
	}
	
	public int TotalCloseShaves
	{
		get;
		set;
	}
	
	public float TotalSeconds
	{
		get;
		set;
	}
	
	public float TotalAirTime
	{
		get;
		set;
	}
	
	public int TotalBucks
	{
		get;
		set;
	}
	
	public int TotalUpgrades
	{
		get;
		set;
	}
	
	/// <summary>
	/// The constructor, which initialized the object;
	/// </summary>
	public AchievementManager(){
		// Missing keys read as 0. Nitros, bucks collected and upgrades are not loaded, so they
		// restart at 0 with each new manager.
		TotalTraveledDistance = PlayerPrefs.GetFloat("TotalTraveledDistance");
		TotalFullSpeedTraveledDistance = PlayerPrefs.GetFloat("TotalFullSpeedTraveledDistance");
		TotalOvertakes = PlayerPrefs.GetInt("TotalOvertakes");
		TotalBulletTimes = PlayerPrefs.GetInt("TotalBulletTimes");
		TotalCloseShaves = PlayerPrefs.GetInt("TotalCloseShaves");
		TotalSeconds = PlayerPrefs.GetFloat("TotalSeconds");
		TotalAirTime = PlayerPrefs.GetFloat("TotalAirTime");
		TotalBucks = PlayerPrefs.GetInt("TotalBucks");
		
		achievements = new List<Achievement>();
		achieved = new List<Achievement>();
		aux = new List<Achievement>();
	}	
	
	/// <summary>
	/// Starts the achievement manager.
	/// Not using Unityu's start because this object entity is created dynamically. No need for an object in the hierarchy...
	/// </summary>
	public void Start()
	{
		// Add Achievements that need to be added upon boot, such as
		// ones you are able to track, as well as some default achievements.
		achievements.Add(new Achievement(AchievementType.BulletTime50));
		// Call once, after construction and before CheckAchievements. A second call adds duplicate
		// base tiers that then unlock twice. Only the first tier of each chain is seeded, and
		// later tiers appear as earlier ones unlock.
		achievements.Add(new Achievement(AchievementType.Distance25000));
		achievements.Add(new Achievement(AchievementType.Overtake100));
		achievements.Add(new Achievement(AchievementType.CloseShave100));
	}
	
	/// <summary>
	/// Writs the manager to disk.
	/// </summary>
	public void WriteManagerToDisk(){
		// Every total the constructor loads is written.
		PlayerPrefs.SetFloat("TotalTraveledDistance",TotalTraveledDistance);
		PlayerPrefs.SetFloat("TotalFullSpeedTraveledDistance",TotalFullSpeedTraveledDistance);
		PlayerPrefs.SetInt("TotalOvertakes",TotalOvertakes);
		PlayerPrefs.SetInt("TotalBulletTimes",TotalBulletTimes);
		PlayerPrefs.SetInt("TotalCloseShaves",TotalCloseShaves);
		PlayerPrefs.SetFloat("TotalSeconds",TotalSeconds);
		PlayerPrefs.SetFloat("TotalAirTime",TotalAirTime);
		PlayerPrefs.SetInt("TotalBucks",TotalBucks);
	}
	
	/// <summary>
	/// Adds the achievement.
	/// </summary>
	/// <param name="pAch">
	/// A <see cref="Achievement"/>
	/// </param>
	public void AddAchievement(Achievement pAch)
	{
		
	}
		
	/// <summary>
    /// Updates the distance.
    /// </summary>
    /// <param name='delta'>
    /// Delta.
    /// </param>
	public void UpdateDistance(float delta)
	{
		TotalTraveledDistance += delta;
	}
	
	/// <summary>
	/// This method updates the distance from when the car is at full speed.
	/// </summary>
	public void UpdateDistanceAtFullSpeed(float delta)
	{
		TotalFullSpeedTraveledDistance += delta;
	}
	
	/// <summary>
    /// Updates the overtakes.
    /// </summary>
	public void UpdateOvertakes()
	{
		// UpdateOvertakes and UpdateOverTakes bump the same counter, so an overtake reported
		// through both counts twice.
		TotalOvertakes++;
	}
	
	/// <summary>
    /// Updates the bullet times.
    /// </summary>
	public void UpdateBulletTimes()
	{
		TotalBulletTimes++;
	}
	
	/// <summary>
    /// Updates the air time with the last time you've been in the air.
    /// </summary>
	public void UpdateAirTime(float lastAirTime)
	{
		TotalAirTime+=lastAirTime;
	}
	
	/// <summary>
	/// This is the method that updates the achievement manager whenever the player has a close shave.
	/// </summary>
	public void UpdateCloseShaves()
	{
		TotalCloseShaves++;
	}
	
	/// <summary>
	/// This is the method that updates the achievements whenever the player chooses to update overtakes.
	/// </summary>
	public void UpdateOverTakes()
	{
		TotalOvertakes++;
	}
	
	/// <summary>
	/// This is the method that updates the achievements whenever the player chooses to add to the nitro count.
	/// </summary>
	public void UpdateNitrosCollected()
	{
		TotalNitrosCollected++;
	}
	
	/// <summary>
	/// This is the method that updates the achievements whenever the player chooses to decrease his nitro count.
	/// </summary>
	public void UpdateNitrosDepleted()
	{
		TotalNitrosDepleted++;
	}
	
	/// <summary>
    /// The method that updates the achievements based on how many bucks the player has collected.
    /// </summary>
	public void UpdateBucksCollected()
	{
		TotalBucksCollected++;
	}

	/// <summary>
	/// This method updates the achievements when a player upgrades.
	/// </summary>
	public void UpdateUpgradeNumber()
	{
		TotalUpgrades++;
	}
	
	/// <summary>
    /// Checks the achievements.
    /// </summary>
	public void CheckAchievements()
	{
		// Each met tier appends the next tier of its chain to the end of the list and moves itself
		// to achieved. The last tier of each chain appends nothing. The bound is reread, so an
		// appended tier can be checked in the same call. With TotalOvertakes at 300, Overtake100
		// and Overtake250 unlock, while Overtake500 waits for 500.
		for(int i = 0; i < achievements.Count; i++)
		{
			switch (achievements[i].achievementType) 
			{
				case AchievementType.BulletTime50:
					if(TotalBulletTimes>=50)
					{
						achievements.Add(new Achievement(AchievementType.BulletTime100));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.BulletTime100:
					if(TotalBulletTimes>=100)
					{
						achievements.Add(new Achievement(AchievementType.BulletTime500));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.BulletTime500:
					if(TotalBulletTimes>=500)
					{
						aux.Add(achievements[i]);
					}
					break;
						
				case AchievementType.Distance25000:
					if(TotalTraveledDistance>=25000f)
					{
						achievements.Add(new Achievement(AchievementType.Distance50000));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.Distance50000:
					if(TotalTraveledDistance>=50000f)
					{
						achievements.Add(new Achievement(AchievementType.Distance100000));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.Distance100000:
					if(TotalTraveledDistance>=100000f)
					{
						aux.Add(achievements[i]);
					}
					break;
				
				case AchievementType.Overtake100:
					if(TotalOvertakes>=100)
					{
						achievements.Add(new Achievement(AchievementType.Overtake250));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.Overtake250:
					if(TotalOvertakes>=250)
					{
						achievements.Add(new Achievement(AchievementType.Overtake500));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.Overtake500:
					if(TotalOvertakes>=500)
					{
						achievements.Add(new Achievement(AchievementType.Overtake1000));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.Overtake1000:
					if(TotalOvertakes>=1000)
					{
						achievements.Add(new Achievement(AchievementType.Overtake5000));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.Overtake5000:
					if(TotalOvertakes>=5000)
					{
						aux.Add(achievements[i]);
					}
					break;
				
				case AchievementType.CloseShave100:
					if(TotalCloseShaves>=100)
					{
						achievements.Add(new Achievement(AchievementType.CloseShave500));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.CloseShave500:
					if(TotalCloseShaves>=500)
					{
						achievements.Add(new Achievement(AchievementType.CloseShave1000));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.CloseShave1000:
					if(TotalCloseShaves>=1000)
					{
						achievements.Add(new Achievement(AchievementType.CloseShave5000));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.CloseShave5000:
					if(TotalCloseShaves>=5000)
					{
						achievements.Add(new Achievement(AchievementType.CloseShave9001));
						aux.Add(achievements[i]);
					}
					break;
				case AchievementType.CloseShave9001:
					if(TotalCloseShaves>=9001)
					{
						aux.Add(achievements[i]);
					}
					break;
			}
			
			// Unlocks are collected in aux and applied after the switch. aux holds at most one
			// entry per pass and is cleared, so no tier is reported twice.
			if(aux.Count > 0)
			{
				foreach(Achievement ach in aux)
				{
					ach.DoOpenFeint();
					achieved.Add(ach);
					// A removed tier is never evaluated again, and its appended successor carries
					// the chain.
					achievements.Remove(ach);
				}
				aux.Clear();
				// The removal moved the next entry down to i, so i is checked again.
				i--;
			}
			
			
		}
	}
}
