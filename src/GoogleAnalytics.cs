/*
 * Keeps a single persistent analytics component that opens a tracking session in Start. When the
 * application quits, it turns the values collected in AnalyticsVars into events and then ends the
 * session. StartedPlayingGame and StoppedPlayingGame must be called in that order to add one play
 * duration to the list. Numeric values are reported as bucketed events through TrackInterval.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour 
{    
    public static GoogleAnalytics Instance {get; private set;}
    
    private const float _updateInterval = 1.0f;
    private bool _applicationPaused;    
    private float _gameStartTime;  
    public static float GameTime{ get; private set;}
    
    private string AnalyticsID = "UA-XXXXXXXX-X";
    private int Interval = 120;
    
    public int restartButtonPressedTimes;
    public int driveAgainButtonPressedTimes;
    public int LoopsidedCar = 0;

    private void Awake() 
    {
        // Only the first instance registers itself and survives scene loads. Later copies destroy
        // themselves.
        if( !Instance ) 
        {
            _applicationPaused = false;
            _gameStartTime = 0;            
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

	public void Start () 
    {
        GoogleAnalyticsFacade.startSession(AnalyticsID, Interval);
    }
	
	public void StartedPlayingGame()
	{
		_gameStartTime = Time.time;
	}
	
	public void StoppedPlayingGame()
	{
		// Time.time follows the time scale, so time spent with a lowered Time.timeScale counts for
		// less in the recorded duration.
		float gameTime = Time.time - _gameStartTime;
		
		//Setting playtime
		AnalyticsVars.Instance.timePlayingList.Add(gameTime);
	}

    void OnApplicationQuit()
    {          
		//Goal chart
		foreach(int money in AnalyticsVars.Instance.moneyEarnedList){
			TrackInterval(money, "Bucks Collected per game", 0, 5000, 50);			
		}		
		
		//Missions Chart
		foreach(string mission in AnalyticsVars.Instance.missionCompletedList){
			GoogleAnalyticsFacade.trackEvent("Missions", mission + " mission completed", "", 0);
		}
		
		//Play time
		foreach(float timePlaying in AnalyticsVars.Instance.timePlayingList){			
			float minutes = 60;
			// Play time is in seconds and is bucketed from 30 s to 1500 s in 60 s steps; for
			// example, 100 s first fits the 150 s bucket.
			TrackInterval(timePlaying, "Play Time", minutes/2, minutes*25, minutes);
		}
		
		foreach(string levelOfDeath in AnalyticsVars.Instance.levelOfDeathList){			
			GoogleAnalyticsFacade.trackEvent("Level Death Category", "level name: " + levelOfDeath, "", 0);
		}
		
		// Only a positive high score is reported.
		if(AnalyticsVars.Instance.newHighScore > 0){	
		    TrackInterval(AnalyticsVars.Instance.newHighScore, "High Score", 100, 10100, 250);
		}
		
        GoogleAnalyticsFacade.endSession();     
    }
    
	/// <summary>
	/// Reports the value under the bucket label pTimeInSeconds when it does not exceed that bound;
	/// the return value tells TrackInterval to stop.
	/// </summary>
	private bool TrackTime(float pTimer, string pCategoryName, float pTimeInSeconds)
	{
		if(pTimer <= pTimeInSeconds)
		{
			GoogleAnalyticsFacade.trackEvent(pCategoryName, "Less than or equal to " + pTimeInSeconds, "", (int)pTimer);
			return true;
		}
		return false;
	}	
	
	/**
	 * Easier way to do tracking for intervals this will track begining to end with a certain interval
	 */
	public void TrackInterval(float pCounter, string pCategoryName, float pStarting, float pEnding, float pInterval){
		// Steps through the bucket upper bounds and stops at the first one that holds pCounter.
		// For example, 120 with start 0, end 5000 and step 50 is checked against 0, 50 and 100,
		// then reported at 150. A value below pStarting lands in the first bucket, and a value
		// above pEnding fits none and falls through to the check below.
		for(float counter = pStarting;counter <= pEnding;counter+=pInterval){
			if(TrackTime(pCounter, pCategoryName, counter))
			{
				break;
			}
		}
		
		if(pCounter > pEnding){
			GoogleAnalyticsFacade.trackEvent(pCategoryName, "More than " + pEnding, "", (int)pCounter);
		}
	}
	
    public void OnApplicationPause(bool appPaused) 
    {
        _applicationPaused = appPaused;
    }
}
