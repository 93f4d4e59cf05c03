using System.Collections.Generic;

/// <summary>
/// What GoogleAnalytics sends in one batch on quit, gathered during the session.
/// </summary>
public class AnalyticsVars {
	
	private static AnalyticsVars instance;
	
	public static AnalyticsVars Instance {
		get {
			if (instance == null) {
				instance = new AnalyticsVars();
			}
			return instance;
		}
	}
	
	public static int FixedCollisionCount = 0;
	public static int CarCollisionCount = 0;
	
	public List<int> moneyEarnedList = new List<int>();
	public List<string> missionCompletedList = new List<string>();
	public List<float> timePlayingList = new List<float>();
	public List<string> levelOfDeathList = new List<string>();
	public int newHighScore = 0;
	public bool AlreadyTrackedGameEnd = false;
}
