/*
 * Tracks progress toward one game mission. Each counter (a property or plain field without the g
 * prefix) is raised during play by an Update method, and the g-prefixed field that matches it
 * holds the goal set by the constructor. CheckComplete compares each counter with its goal,
 * skipping goals of zero, then sets Status to Active or Completed and records completed names in
 * AnalyticsVars. EndRun clears the counters after a run only when inASingleRun is set; otherwise
 * progress builds up across runs. Missions are built from a MissionConstructorParameter, and the
 * constructor composes a readable name when none is given.
 */
using UnityEngine;

using System;
using System.Xml;
using System.Xml.Serialization;

public class Mission
{		
	/// <summary>
	/// Kind of mission. CheckComplete treats Null specially: a mission of that type stays Active
	/// whatever its progress, even when forceComplete is passed.
	/// </summary>
	public enum MissionType{
		Achieve3XMultiplier,
		Achieve5XMultiplier,
		AirBucks,
		AirNitro,
		AirTime,
		BarrelRoll,
		Bucks,
		CloseShave,
		Cone,
		CrashBridge,
		CrashTruck,
		DepleteNitro,
		DoubleBarrelRoll,
		DriveNMiles,
		DriveNMilesFullSpeed,
		GetNitro,
		Jumps,
		NiceLanding,
		NiceLandingBarrelRoll,
		Overtake,
		RoadBlock,
		Signs,
		TripleBarrelRoll,
		UseNitro,
		Null	
	}
	
	/// <summary>
	/// Index copied from the constructor argument and returned by GetIndex.
	/// </summary>
	public int number;
	public int openFeint;
	public int reward;
	
    /// <summary>
    /// Serialized as the XML attribute "name". If it is empty at construction, the constructor
    /// builds it from the goals.
    /// </summary>
    [XmlAttribute("name")]
	public string name = string.Empty;
	/// <summary>
	/// When true, EndRun zeroes every counter, so the goals must be met within one run; when false,
	/// progress carries over between runs. It also picks the ending of a generated name.
	/// </summary>
	public bool inASingleRun = true;
		
	//mission variable
    public MissionStatus Status    {get; set;}
    public MissionType MType       {get; set;}
    /// <summary>
    /// Holds the sum of the deltas passed to UpdateDistance. CheckComplete compares it with 50
    /// times gTraveledDistance, so a goal of 2 needs 100 accumulated.
    /// </summary>
    public float TraveledDistance           {get; set;}
	/// <summary>
	/// Each g-prefixed field is the goal for the counter declared just above it. A value of zero
	/// (or false for gHasUsedNitro) means that counter is not checked.
	/// </summary>
	public float gTraveledDistance;
	
    public float FullSpeedTraveledDistance  {get; set;}
	public float gFullSpeedTraveledDistance;
        
    public int Overtakes                    {get; set;}  
	public int gOvertakes;
    
    public int NitrosCollected              {get; set;}
	public int gNitrosCollected;
    
    public int NitrosDepleted               {get; set;}
	public int gNitrosDepleted;
    
    public int BucksCollected               {get; set;}
	public int gBucksCollected;
	
    public int BulletTimes                  {get; set;}
	public int gBulletTimes;
	
    public int CloseShaves                  {get; set;}
	public int gCloseShaves;
	
    public float Seconds                    {get; set;}
	public float gSeconds;
	
    public float AirTime                    {get; set;}
	public float gAirTime;
	
    public int SignsDestroyed               {get; set;}
	public int gSignsDestroyed;
	
    public int ConesDestroyed               {get; set;}
	public int gConesDestroyed;
	
    public int NiceLandings                 {get; set;}
	public int gNiceLandings;
	
    public int BarrelRolls                  {get; set;}
	public int gBarrelRolls;
	public int RoadblocksDestroyed          {get; set;}
	public int gRoadblocksDestroyed;


	/// <summary>
	/// From here on the counters are plain fields rather than properties, but they follow the same
	/// counter/goal pairing and the same reset rules.
	/// </summary>
	public int CrashTruck;
	public int gCrashTruck;	

	public int CrashBridge;
	public int gCrashBridge;	

	public int AirBucks;
	public int gAirBucks;	

	public int AirNitro;
	public int gAirNitro;	

	public int Achieve3XMultiplier;
	public int gAchieve3XMultiplier;	

	public int Achieve5XMultiplier;
	public int gAchieve5XMultiplier;	
	
	public int DoubleBarrelRoll;
	public int gDoubleBarrelRoll;	
	
	public int TripleBarrelRoll;
	public int gTripleBarrelRoll;	
	
	public int NiceLandingBarrelRoll;
	public int gNiceLandingBarrelRoll;	

	public bool HasUsedNitro                {get; set;}
	/// <summary>
	/// When true, completion also needs HasUsedNitro to have been set by UpdateHasUsedNitro during
	/// the counted period.
	/// </summary>
	public bool gHasUsedNitro;
	
	// Added getter for the name
	public string GetName(){
		return name;
	}	
	
	public int GetIndex(){
		return number;
	}
		
	/// <summary>
	/// Call after each run. Only the counters are zeroed; goals, Status and name stay as they are,
	/// so a mission that is already Completed stays Completed. With inASingleRun false this does
	/// nothing and the counts keep growing.
	/// </summary>
	public void EndRun(){
		if(inASingleRun){
	        TraveledDistance           = 0;
	        FullSpeedTraveledDistance  = 0;
	        Overtakes                  = 0;
	        NitrosCollected            = 0;
	        NitrosDepleted             = 0;
	        BucksCollected             = 0;
	        BulletTimes                = 0;
	        CloseShaves                = 0;
	        Seconds                    = 0f;
	        AirTime                    = 0f;
	        SignsDestroyed             = 0;
	        ConesDestroyed             = 0;
	        RoadblocksDestroyed        = 0;
	        NiceLandings               = 0;
	        BarrelRolls                = 0;
			
	        CrashTruck                 = 0;
	        CrashBridge                = 0;
	        AirBucks                   = 0;
	        AirNitro                   = 0;
	        Achieve3XMultiplier        = 0;
	        Achieve5XMultiplier        = 0;
	        DoubleBarrelRoll           = 0;
	        TripleBarrelRoll           = 0;
	        NiceLandingBarrelRoll      = 0;			
			
	        HasUsedNitro               = false;	
		}
	}
	
	/// <summary>
	/// Resets the AnalyticsVars AlreadyTrackedGameEnd flag to false on every call, so the flag is
	/// false whenever distance is being recorded.
	/// </summary>
	public void UpdateDistance(float delta){
		AnalyticsVars.Instance.AlreadyTrackedGameEnd = false;
		TraveledDistance += delta;
	}
	
	/// <summary>
	/// Same units and 50-times scaling as TraveledDistance when CheckComplete compares it with
	/// gFullSpeedTraveledDistance.
	/// </summary>
	public void UpdateDistanceAtFullSpeed(float delta){
		FullSpeedTraveledDistance += delta;
	}

	/// <summary>
	/// Adds the duration passed in rather than counting events. The total is compared directly with
	/// gAirTime, without the scaling used for distance.
	/// </summary>
	public void UpdateAirTime(float lastAirTime){
		AirTime += lastAirTime;
	}
	
	public void UpdateBulletTimes(){
		BulletTimes ++;		
	}
	
	public void UpdateCloseShaves(){
		CloseShaves ++;
	}

	public void UpdateOvertakes(){
		Overtakes ++;
	}

	public void UpdateNitrosCollected(){
		NitrosCollected ++;		
	}
	
	public void UpdateNitrosDepleted(){
		NitrosDepleted ++;
	}
	
	/// <summary>
	/// Adds the amount returned by InAppSetup.Instance.SetupBucksValue() on each call, not 1, so
	/// gBucksCollected is measured in that amount.
	/// </summary>
	public void UpdateBucksCollected(){
		BucksCollected += InAppSetup.Instance.SetupBucksValue();
	}
	
	public void UpdateSignsDestroyed(){
		SignsDestroyed ++;
	}
	
	public void UpdateRoadblocksDestroyed(){
		RoadblocksDestroyed ++;
	}

	public void UpdateConesDestroyed(){
		ConesDestroyed ++;
	}

	public void UpdateNiceLandings(){
		NiceLandings ++;
	}

	public void UpdateBarrelRolls(){
		BarrelRolls ++;		
	}

	public void UpdateCrashTruck(){
		CrashTruck ++;
	}

	public void UpdateCrashBridge(){
		CrashBridge ++;
	}

	/// <summary>
	/// Like UpdateBucksCollected, this adds SetupBucksValue() rather than 1 per call.
	/// </summary>
	public void UpdateAirBucks(){
		AirBucks += InAppSetup.Instance.SetupBucksValue();
	}
	
	public void UpdateAirNitro(){
		AirNitro ++;
	}	
	
	public void UpdateAchieve3XMultiplier(){
		Achieve3XMultiplier ++;
	}

	public void UpdateAchieve5XMultiplier(){
		Achieve5XMultiplier ++;
	}
	
	public void UpdateDoubleBarrelRoll(){
		DoubleBarrelRoll ++;
	}
	
	public void UpdateTripleBarrelRoll(){
		TripleBarrelRoll ++;
	}	
	
	public void UpdateNiceLandingBarrelRoll(){
		NiceLandingBarrelRoll ++;
	}		
	
	/// <summary>
	/// Sets the flag once. It returns to false only through EndRun (when inASingleRun is set) or
	/// construction.
	/// </summary>
	public void UpdateHasUsedNitro(){
		if(!HasUsedNitro){
			HasUsedNitro = true;
		}
	}
			
	/// <summary>
	/// For result to stay true, every goal above zero must be met: the counter must be at or above
	/// the goal, and distances at or above 50 times their goal. Goals of zero are skipped, so a
	/// mission with no goals at all completes on its first check. Returning Completed at once means
	/// the name is added to missionCompletedList only once per completion.
	/// </summary>
	public MissionStatus CheckComplete( bool forceComplete ){	
		
		if(Status == MissionStatus.Completed) return Status;
		
		// Local switch for the per-goal Debug.Log lines; none of them run while it is false.
		bool D = false;
		bool result = true;
		
		//Check if the count exceeds the goal count
		if(gTraveledDistance > 0){
			// With gTraveledDistance 3, TraveledDistance must reach 150 for this check to pass.
			result = result && (TraveledDistance >= (50 * gTraveledDistance));
			if(D)Debug.Log("traveled distance " + TraveledDistance + "/" + gTraveledDistance);
		}
		
		if(gFullSpeedTraveledDistance > 0){
			result = result && (FullSpeedTraveledDistance >= (50 * gFullSpeedTraveledDistance));
			if(D)Debug.Log("FullSpeedTraveledDistance " + FullSpeedTraveledDistance + "/" + gFullSpeedTraveledDistance);
		}

		if(gOvertakes > 0){
			// !(Overtakes < gOvertakes) is the same test as Overtakes >= gOvertakes. Every integer
			// goal below uses this form.
			result = result && !(Overtakes < gOvertakes);
			if(D)Debug.Log("Overtakes " + Overtakes + "/" + gOvertakes);
		}
		
		if(gNitrosCollected > 0){
			result = result && !(NitrosCollected < gNitrosCollected);
			if(D)Debug.Log("NitrosCollected " + NitrosCollected + "/" + gNitrosCollected);
		}
		
		if(gNitrosDepleted > 0){
			result = result && !(NitrosDepleted < gNitrosDepleted);
			if(D)Debug.Log("NitrosDepleted " + NitrosDepleted + "/" + gNitrosDepleted);
		}
		
		if(gBucksCollected > 0){
			result = result && !(BucksCollected < gBucksCollected);
			if(D)Debug.Log("BucksCollected " + BucksCollected + "/" + gBucksCollected);
		}
		
		if(gBulletTimes > 0){
			result = result && !(BulletTimes < gBulletTimes);
			if(D)Debug.Log("BulletTimes " + BulletTimes + "/" + gBulletTimes);
		}
		
		if(gCloseShaves > 0){
			result = result && !(CloseShaves < gCloseShaves);
			if(D)Debug.Log("CloseShaves " + CloseShaves + "/" + gCloseShaves);
		}
		
		if(gSeconds > 0){
			result = result && (Seconds >= gSeconds);
			if(D)Debug.Log("Seconds " + Seconds + "/" + gSeconds);
		}
		
		if(gAirTime > 0){
			result = result && AirTime >= gAirTime;
			if(D)Debug.Log("AirTime " + AirTime + "/" + gAirTime);
		}
		
		if(gSignsDestroyed > 0){
			result = result && !(SignsDestroyed < gSignsDestroyed);
			if(D)Debug.Log("SignsDestroyed " + SignsDestroyed + "/" + gSignsDestroyed);
		}
		
		if(gConesDestroyed > 0){
			result = result && !(ConesDestroyed < gConesDestroyed);
			if(D)Debug.Log("ConesDestroyed " + ConesDestroyed + "/" + gConesDestroyed);
		}
		
		if(gRoadblocksDestroyed > 0){
			result = result && !(RoadblocksDestroyed < gRoadblocksDestroyed);
			if(D)Debug.Log("RoadblocksDestroyed " + RoadblocksDestroyed + "/" + gRoadblocksDestroyed);
		}
		
		if(gBarrelRolls > 0){
			result = result && !(BarrelRolls < gBarrelRolls);
			if(D)Debug.Log("BarrelRolls " + BarrelRolls + "/" + gBarrelRolls);
		}

		if(gNiceLandings > 0){
			result = result && !(NiceLandings < gNiceLandings);
			if(D)Debug.Log("NiceLandings " + NiceLandings + "/" + gNiceLandings);
		}
		
		if(gCrashTruck > 0){
			result = result && !(CrashTruck < gCrashTruck);
			if(D)Debug.Log("CrashTruck " + CrashTruck + "/" + gCrashTruck);
		}

		if(gCrashBridge > 0){
			result = result && !(CrashBridge < gCrashBridge);
			if(D)Debug.Log("CrashBridge " + CrashBridge + "/" + gCrashBridge);
		}

		if(gAirBucks > 0){
			result = result && !(AirBucks < gAirBucks);
			if(D)Debug.Log("AirBucks " + AirBucks + "/" + gAirBucks);
		}

		if(gAirNitro > 0){
			result = result && !(AirNitro < gAirNitro);
			if(D)Debug.Log("AirNitro " + AirNitro + "/" + gAirNitro);
		}
		
		if(gAchieve3XMultiplier > 0){
			result = result && !(Achieve3XMultiplier < gAchieve3XMultiplier);
			if(D)Debug.Log("Achieve3XMultiplier " + Achieve3XMultiplier + "/" + gAchieve3XMultiplier);
		}

		if(gAchieve5XMultiplier > 0){
			result = result && !(Achieve5XMultiplier < gAchieve5XMultiplier);
			if(D)Debug.Log("Achieve5XMultiplier " + Achieve5XMultiplier + "/" + gAchieve5XMultiplier);
		}
		
		if(gDoubleBarrelRoll > 0){
			result = result && !(DoubleBarrelRoll < gDoubleBarrelRoll);
			if(D)Debug.Log("DoubleBarrelRoll " + DoubleBarrelRoll + "/" + gDoubleBarrelRoll);
		}
		
		if(gTripleBarrelRoll > 0){
			result = result && !(TripleBarrelRoll < gTripleBarrelRoll);
			if(D)Debug.Log("TripleBarrelRoll " + TripleBarrelRoll + "/" + gTripleBarrelRoll);
		}
		
		if(gNiceLandingBarrelRoll > 0){
			result = result && !(NiceLandingBarrelRoll < gNiceLandingBarrelRoll);
			if(D)Debug.Log("NiceLandingBarrelRoll " + NiceLandingBarrelRoll + "/" + gNiceLandingBarrelRoll);
		}
		
		if(gHasUsedNitro){
			result = result && HasUsedNitro;
			if(D)Debug.Log("HasUsedNitro " + HasUsedNitro + "/" + gHasUsedNitro);
		}
		
		// This check runs after all goals are evaluated, so for type Null the result is computed
		// but ignored, and forceComplete cannot complete the mission either.
		if(MType == MissionType.Null){
			Status = MissionStatus.Active;
			return Status;
		}
	
		// forceComplete completes the mission whatever the counters show. On completion the name
		// is appended to AnalyticsVars.Instance.missionCompletedList before Status changes.
		if( result || forceComplete ){
			if(D)Debug.Log( name + " mission complete" );
			AnalyticsVars.Instance.missionCompletedList.Add(name);
			Status = MissionStatus.Completed;
		}else{
			Status = MissionStatus.Active;
		}
		
		return Status;
	}

	public void DoOpenFeint(){
		
	}
	
	/// <summary>
	/// Carries the constructor arguments. Its constructor sets the four identity values, and every
	/// goal field starts at zero, so a caller sets only the goals the mission needs.
	/// </summary>
	public class MissionConstructorParameter
	{
		public int index;
		public MissionType type;
		public string Name;
		public bool InASingleRun;
		public float TraveledDistance;
		public float FullSpeedDistance;
		public int NitrosCollected;
		public int Overtakes;
		public int NitrosDepleted;
		public int Bucks;
		public int BulletTimes;
		public int CloseShaves;
		public float Seconds;
		public float Airtime;
		public int SignsDestroyed;
		public int ConesDestroyed;
		public int RoadblocksDestroyed;
		public int NiceLandings;
		public int BarrelRolls;
		public int CrashTruck;
		public int CrashBridge;
		public int AirBucks;
		public int AirNitro;
		public int Achieve3XMultiplier;
		public int Achieve5XMultiplier;
		public int DoubleBarrelRoll;
		public int TripleBarrelRoll;
		public int NiceLandingBarrelRoll;			
		public bool HasUsedNitro;
		
		/// <summary>
		/// HasUsedNitro is set to false explicitly; the numeric goals rely on their zero defaults.
		/// </summary>
		public MissionConstructorParameter (int pIndex, 
		  MissionType pMissionType, string pName, bool pInASingleRun) {
			index = pIndex;
			type = pMissionType;
			Name = pName;
			InASingleRun = pInASingleRun;			
			HasUsedNitro = false;
		}
	}
	
	
	/// <summary>
	/// Leaves every field at its default: counters and goals zero, name empty, inASingleRun true,
	/// and Status the enum's default value. XmlSerializer needs a public parameterless constructor
	/// like this one to create instances.
	/// </summary>
	public Mission(){
		
	}
		
	/// <summary>
	/// Passes every field of mcp to the private constructor in that constructor's parameter order.
	/// NitrosCollected comes before Overtakes there, unlike the order of the goal fields.
	/// </summary>
	public Mission (MissionConstructorParameter mcp):this(mcp.index, mcp.type, mcp.Name, mcp.InASingleRun,
	    mcp.TraveledDistance, mcp.FullSpeedDistance, mcp.NitrosCollected, mcp.Overtakes, mcp.NitrosDepleted, mcp.Bucks, mcp.BulletTimes, 
	    mcp.CloseShaves, mcp.Seconds, mcp.Airtime, mcp.SignsDestroyed, mcp.ConesDestroyed, mcp.RoadblocksDestroyed, mcp.NiceLandings, mcp.BarrelRolls, 
	    mcp.CrashTruck, mcp.CrashBridge, mcp.AirBucks, mcp.AirNitro, mcp.Achieve3XMultiplier, mcp.Achieve5XMultiplier, mcp.DoubleBarrelRoll, 
	    mcp.TripleBarrelRoll, mcp.NiceLandingBarrelRoll,	    
	    mcp.HasUsedNitro){		
	}
	
	/// <summary>
	/// Zeroes all counters and sets Status to Inactive before copying the goals, so a new mission
	/// starts with no progress.
	/// </summary>
	private Mission (int index, MissionType type, string pName, bool pInASingleRun, 
	    float pTraveledDistance, float pFullSpeedDistance, int pNitrosCollected, int pOvertakes,int pNitrosDepleted, int pBucks, int pBulletTimes, 
	   	int pCloseShaves, float pSeconds, float pAirtime, int pSignsDestroyed, int pConesDestroyed, int pRoadblocksDestroyed, int pNiceLandings, 
	   	int pBarrelRolls,
		int pCrashTruck,
		int pCrashBridge,
		int pAirBucks,
		int pAirNitro,
		int pAchieve3XMultiplier,
		int pAchieve5XMultiplier,
		int pDoubleBarrelRoll,
		int pTripleBarrelRoll,
		int pNiceLandingBarrelRoll,		
	    bool pHasUsedNitro){
		
		number = index;
		inASingleRun = pInASingleRun;
				
		MType = type;
		Status 					   = MissionStatus.Inactive;
		TraveledDistance           = 0;
		FullSpeedTraveledDistance  = 0;
		Overtakes                  = 0;
		NitrosCollected            = 0;
		NitrosDepleted             = 0;
		BucksCollected             = 0;
		BulletTimes                = 0;
		CloseShaves                = 0;
		Seconds                    = 0;
		AirTime                    = 0;
		SignsDestroyed             = 0;
		ConesDestroyed             = 0;
		RoadblocksDestroyed        = 0;
		NiceLandings               = 0;
		BarrelRolls                = 0;
		CrashTruck                 = 0;
		CrashBridge                = 0;
		AirBucks                   = 0;
		AirNitro                   = 0;
		Achieve3XMultiplier        = 0;
		Achieve5XMultiplier        = 0;
		DoubleBarrelRoll           = 0;
		TripleBarrelRoll           = 0;
		NiceLandingBarrelRoll      = 0;
		HasUsedNitro               = false;		
		
		// parameters
		gTraveledDistance 			= pTraveledDistance;		
		// Goals are copied as given. Negative values behave like zero, because every check tests
		// for a goal above zero.
		gFullSpeedTraveledDistance 	= pFullSpeedDistance;
		gOvertakes 					= pOvertakes;		
		gNitrosCollected 			= pNitrosCollected;		
		gNitrosDepleted 			= pNitrosDepleted;		
		gBucksCollected 			= pBucks;		
		gBulletTimes 				= pBulletTimes;		
		gCloseShaves 				= pCloseShaves;		
		gSeconds 					= pSeconds;		
		gAirTime 					= pAirtime;		
		gSignsDestroyed 			= pSignsDestroyed;		
		gConesDestroyed 			= pConesDestroyed;		
		gRoadblocksDestroyed 		= pRoadblocksDestroyed;		
		gNiceLandings 				= pNiceLandings;		
		gBarrelRolls 				= pBarrelRolls;		
		gHasUsedNitro				= pHasUsedNitro;
		
		gCrashTruck                 = pCrashTruck;
		gCrashBridge                = pCrashBridge;
		gAirBucks                   = pAirBucks;
		gAirNitro                   = pAirNitro;
		gAchieve3XMultiplier        = pAchieve3XMultiplier;
		gAchieve5XMultiplier        = pAchieve5XMultiplier;
		gDoubleBarrelRoll           = pDoubleBarrelRoll;
		gTripleBarrelRoll           = pTripleBarrelRoll;
		gNiceLandingBarrelRoll      = pNiceLandingBarrelRoll;		
		
		// set the name
		if(pName != null && (!pName.Equals(string.Empty))) {
			name = pName;
		} else{
			name = string.Empty;
			
			if(gTraveledDistance > 0){
		    	// Each clause ends in ", " so that the trimming below can drop the last separator.
		    	name = name + "drive " + gTraveledDistance + " miles, ";
			}
			
			if(gFullSpeedTraveledDistance > 0){
		    	name = name + "drive " + gFullSpeedTraveledDistance + " miles at full speed, ";
			}
			
			if(gOvertakes > 0){
		    	name = name + "overtake " + gOvertakes + " cars, ";
			}
			
			if(gNitrosCollected > 0){
		    	name = name + "get " + gNitrosCollected + " nitros, ";
			}
			
			if(gNitrosDepleted > 0){
		    	name = name + "deplete the nitro bar " + gNitrosDepleted + " times, ";
			}
	
			if(gBucksCollected > 0){
		    	name = name + "collect " + gBucksCollected + " bucks, ";
			}
			
			if(gBulletTimes > 0){
				name = name + "achieve bullet time mode " + gBulletTimes + " times, ";
			}
			
			if(gCloseShaves > 0){
		    	name = name + "do " + gCloseShaves + " close shaves, ";
			}
			
			if(gSeconds > 0){
		    	name = name + "drive for " + gSeconds + " seconds, ";
			}
			
			if(gAirTime > 0){
		    	name = name + "spend " + gAirTime + " seconds in the air, ";
			}
			
			// Capitalises the first letter and drops the trailing ", ". For example, "drive 2
			// miles, " (15 characters) becomes "D" plus Substring(1, 12), "rive 2 miles". At least
			// one of the ten goals must be positive; otherwise name is empty and Substring throws
			// ArgumentOutOfRangeException.
			name = name.Substring(0, 1).ToUpper() + name.Substring(1, name.Length - 3);
			
			// Gives, for example, "Drive 2 miles in a single run." or, when progress spans runs,
			// "Drive 2 miles."
			if(inASingleRun){
			    name = name + " in a single run.";
			}else{
			    name = name + ".";
			}
		}
	}
	
}
