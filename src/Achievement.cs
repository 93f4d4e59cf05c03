/*
 * Records one achievement: its type, which every constructor requires, plus an optional name and
 * number that only the longer constructors fill in.
 */
using UnityEngine;

/// <summary>
/// Achievement.
/// </summary>
[System.Serializable]
public class Achievement
{
	private string name;
	private int openFeint;
	
	public Achievement(AchievementType pType)
	{
		achievementType = pType;
	}
	
	public Achievement(AchievementType pType,string pName)
	{
		achievementType = pType;
		name = pName;
	}
	
	public Achievement(AchievementType pType,string pName, int pOpenFeintNumber)
	{
		achievementType = pType;
		name = pName;
		openFeint = pOpenFeintNumber;
	}
	
	/// <summary>
	/// AchievementManager switches on this to choose each threshold check.
	/// </summary>
	public AchievementType achievementType 
	{
		get;
		set;
	}
	
	// just temporary stubs
	public void DoOpenFeint()
	{
	}
}
