/*
 * Keeps the mission lists, serialized as XML: up to three active missions, a queue of inactive
 * ones, and the completed ones. Start creates the lists and loads mission rows from a CSV text
 * resource, filling the active slots first. Gameplay events are passed to every active mission by
 * the Update methods. UpdateMissionsCompleted copies missions that report completion into the
 * completed list. ClearCompleteAndUpdateActiveMissions then removes those from the active list,
 * ends the run for the rest, and refills the active list from the front of the inactive queue.
 * Start must run before any other method, because the lists are null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[XmlRoot ("MissionManager")]
public class MissionManager
{		
		#region variables and types
		
        const string appName = "Road Hog";
        const string key = "YOUR_APP_KEY";
        const string secret = "YOUR_APP_SECRET";
        const string id = "YOUR_APP_ID";

        
        /// <summary>
        /// Column positions in each CSV row, used as indexes into the comma-split values.
        /// </summary>
        private enum MissionRow
        {
            ID = 0, Description = 1, Type = 2, Goal = 3, SingleRun = 4, Rad = 5, TotalRad = 6, LevelSuggested = 7, Active = 8
        }
			
		
		#endregion

		#region variables
		
        [XmlArray ("ActiveMissions"),XmlArrayItem("Mission")]
        public List<Mission> activeMissions;

        [XmlArray ("Inactive"),XmlArrayItem("Mission")]
        public List<Mission> inactive;

        [XmlArray ("Completed"),XmlArrayItem("Mission")]
        public List<Mission> completed;
		
		/// <summary>
		/// Scratch list that is filled and emptied within each UpdateMissionsCompleted call.
		/// </summary>
		internal List<Mission> aux;
		

		//mission types
		private Mission.MissionType MType;		
		
		#endregion
		
		#region methods

        /// <summary>
        /// Calling this again replaces all four lists, so any state loaded or earned before is
        /// discarded before the CSV is read again.
        /// </summary>
        public void Start ()
		{	
            inactive = new List<Mission> ();
			aux = new List<Mission>();
            activeMissions = new List<Mission> ();
            completed = new List<Mission> ();
			
			// The lists must exist before parsing, because the parser checks all three for
			// duplicates and adds to them.
			parseMissionsCSV ();
		}
		
		

        /// <summary>
        /// Each Update method below passes one gameplay event to every active mission; inactive and
        /// completed missions receive no progress.
        /// </summary>
        public void UpdateAirTime (float pAirTime)
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateAirTime (pAirTime);
            }
        }
		
		public void UpdateBulletTimes ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateBulletTimes ();   
            }
        }
		
        /// <summary>
        /// The delta is added per call by the mission, so callers pass the distance covered since
        /// the last call, not a running total.
        /// </summary>
        public void UpdateDistance (float delta)
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateDistance (delta);
            }
		}
		
		
		public void UpdateDistanceAtFullSpeed (float delta)
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateDistanceAtFullSpeed (delta);
            }
		}
		
		public void UpdateCloseShaves ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateCloseShaves ();
            }
		}
		
		public void UpdateOvertakes ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateOvertakes ();
            }
		}

        public void UpdateNitrosCollected ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateNitrosCollected ();
            }
		}

		public void UpdateNitrosDepleted ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateNitrosDepleted ();
            }
		}
	
		public void UpdateBucksCollected ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateBucksCollected ();
            }
		}
	
		public void UpdateSignsDestroyed ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateSignsDestroyed ();
            }
		}

		public void UpdateConesDestroyed ()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateConesDestroyed ();
            }
		}			
		
		public void UpdateRoadblocksDestroyed()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateRoadblocksDestroyed ();
            }
		}

		public void UpdateNiceLandings()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateNiceLandings ();
            }
		}

		public void UpdateBarrelRolls()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateBarrelRolls ();
            }
		}
		
		public void UpdateCrashTruck()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateCrashTruck ();
            }
		}		
		
		public void UpdateCrashBridge()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateCrashBridge ();
            }
		}					
		
		public void UpdateAirBucks()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateAirBucks ();
            }
		}
	
		public void UpdateAirNitro()
		{
			 foreach (Mission m in activeMissions) {
                 m.UpdateAirNitro ();
            }
		}
		
		public void UpdateAchieve3XMultiplier()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateAchieve3XMultiplier ();
            }
		}
		
		
		public void UpdateAchieve5XMultiplier()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateAchieve5XMultiplier ();
            }
		}
		
		public void UpdateDoubleBarrelRoll()
		{
            foreach (Mission m in activeMissions) {
                 m.UpdateDoubleBarrelRoll ();
            }
		}
		
		public void UpdateTripleBarrelRoll()
		{
			 foreach (Mission m in activeMissions) {
                 m.UpdateTripleBarrelRoll ();
            }
		}
		
		public void UpdateNiceLandingBarrelRoll()
		{
			 foreach (Mission m in activeMissions) {
                 m.UpdateNiceLandingBarrelRoll ();
            }
		}
		
		
		public void UpdateHasUsedNitro()
		{
			 foreach (Mission m in activeMissions) {
                 m.UpdateHasUsedNitro ();
            }
		}
		
		
        /// <summary>
        /// Each frame call only scans for newly completed missions; it does not remove them from
        /// the active list.
        /// </summary>
        public void Update ()
		{
            UpdateMissionsCompleted ();
        }
		
        /// <summary>
        /// Completed missions stay active until ClearCompleteAndUpdateActiveMissions runs, so later
        /// scans find them again; the Contains check keeps the completed list free of duplicates.
        /// </summary>
        public void UpdateMissionsCompleted ()
		{
			for(int i=0;i<activeMissions.Count;i++)
			{
				
				if (activeMissions[i].CheckComplete(false)==MissionStatus.Completed)
				{
					aux.Add(activeMissions[i]);
				}
			}

			foreach(Mission m in aux)
			{
              if (!completed.Contains (m)) {
                   completed.Add (m); 
              }
			}
			
			aux.Clear();
		}
		
		
		
		/// <summary>
		/// Same scan, but the mission at the given index counts as complete when forceComplete is
		/// true, even if its own check does not say so. For example, (true, 1) adds
		/// activeMissions[1]; an index outside the list matches nothing.
		/// </summary>
		public void UpdateMissionsCompleted (bool forceComplete, int index)
		{
			for(int i=0;i<activeMissions.Count;i++)
			{		
				if (activeMissions[i].CheckComplete(false)==MissionStatus.Completed || (i==index && forceComplete))
				{
					aux.Add(activeMissions[i]);
				}
			}
	
			foreach(Mission m in aux)
			{
              if (!completed.Contains (m)) {
                   completed.Add (m); 
              }
			}
			
			aux.Clear();
		}


		

				
		/// <summary>
		/// Returns a new list holding the same mission objects, so callers may clear or reorder it
		/// freely. It is padded to three with placeholder missions with IDs from 100 plus the
		/// count; with no active missions, that gives 100, 101 and 102.
		/// </summary>
		public List<Mission> GetCurrentMissions ()
		{
			List<Mission> mList = new List<Mission>(3);
	       	foreach (Mission m in activeMissions) {
	           	mList.Add (m);
	        }
		
			while (mList.Count < 3) {
				mList.Add (new Mission (new Mission.MissionConstructorParameter(100 + mList.Count, 
				Mission.MissionType.Null, "No mission Available", false)));			
			}
			return mList;
		}
		
		/// <summary>
		/// Active names come first, then completed names not already present; the duplicate check
		/// is by name string.
		/// </summary>
		public List<string> GetDisplayableMissionNames ()
		{
			List<string> mList = new List<string>(3);
			
	       	foreach (Mission m in activeMissions) {
	           	mList.Add (m.GetName ());
	        }
	        foreach (Mission m in completed) {
                if (!mList.Contains (m.GetName ())) {
			     	mList.Add (m.GetName ());
                }
           	}		
			
			return mList;
		}
		
          
        /// <summary>
        /// Completed missions are removed first, so EndRun applies only to the missions that stay
        /// active.
        /// </summary>
        public void ClearCompleteAndUpdateActiveMissions ()
		{
			// The completed list itself is kept, so the parser's duplicate check still skips these
			// missions later.
			foreach (Mission m in completed) {
                if (activeMissions.Contains (m)) {
                   activeMissions.Remove (m);
               	}
            }
			
			//updates all active as a fresh run
			foreach (Mission m in activeMissions) {
				m.EndRun();
			}
			
			//inserts non completed active missions and adds new ones to complete the list
			while (activeMissions.Count < 3) {
	       		if (inactive.Count > 0) {
	                activeMissions.Add (inactive[0]);
	                inactive.Remove (inactive[0]);
	            } else {
                	break;
           		}
			}
        }
		
		/// <summary>
		/// Writes each list's index and name to the log, for debugging.
		/// </summary>
		public void PrintAllMissionsInfo ()
		{
			
			Debug.Log ("********************************************");
			Debug.Log ("********************************************");
			Debug.Log ("********************************************");
			Debug.Log ("Active");
			foreach (Mission m in activeMissions) {
           		Debug.Log (""+m.GetIndex ()+": "+m.GetName ());
        	}
			Debug.Log ("********************************************");
			Debug.Log ("Inactive");
			foreach (Mission m in inactive) {
           		Debug.Log (""+m.GetIndex ()+": "+m.GetName ());
        	}
			Debug.Log ("********************************************");
			Debug.Log ("Completed");
			foreach (Mission m in completed) {
           		Debug.Log (""+m.GetIndex ()+": "+m.GetName ());
        	}
			Debug.Log ("********************************************");
		}
		
		
		/// <summary>
		/// Matches by display name, not by ID or reference, so two rows with the same description
		/// count as the same mission.
		/// </summary>
		private bool isMissionInList(Mission mission, List<Mission> missionList)
		{
			foreach (Mission m in missionList) {
                
                if(m.GetName()==mission.GetName())
				{
					return true;
				}
            }
			return false;
		}
		
		/// <summary>
		/// Reads the "RH Missions" text resource line by line, skips the header line, and builds
		/// one Mission per row whose Active column contains an X.
		/// </summary>
		public void parseMissionsCSV ()
		{
            TextAsset csvAsset = Resources.Load ("RH Missions", typeof(TextAsset)) as TextAsset;

            StringReader csvFile = new StringReader (csvAsset.text);
            if (csvFile == null) {
                Debug.Log ("RoadHog_Missions.txt not found or not readable");
            }
            else {
				Mission cMission=null;
				
                string inputLine = "";
                bool isHeaderLine = true;                
                while ((inputLine = csvFile.ReadLine()) != null) {
                
                    //column headers on first line
	                if (isHeaderLine)  {
	                    isHeaderLine = false;
	                } else { 
	                    // The split is a plain comma split with no quote handling, so no field,
	                    // including the description, may contain a comma. The Active and SingleRun
	                    // checks are case-insensitive and pass for any text containing an X.
	                    string[] values = inputLine.Split(',');
	             		//only add active missions
						if(values[(int)MissionRow.Active].ToUpper().Contains("X"))
						{
							
							bool isSingleRun;
							if(values[(int)MissionRow.SingleRun].ToUpper().Contains("X"))
							{
								isSingleRun=true;
							}
							else
							{
								isSingleRun=false;
							}
							
							// Enum.Parse needs the exact enum member name, or a number, in the
							// Type column; any other text throws. int.Parse below throws on a
							// non-integer ID or goal.
							MType = (Mission.MissionType)System.Enum.Parse (
								typeof(Mission.MissionType), values[(int)MissionRow.Type]);
							
							Mission.MissionConstructorParameter param=new Mission.MissionConstructorParameter(
								int.Parse (values [(int)MissionRow.ID]),
								MType,
								values [(int)MissionRow.Description],											
								isSingleRun);
							
							// The goal column goes into the one field that matches the type, so
							// the same column means a count, a distance or a flag depending on the
							// row.
							switch (MType) {
							case Mission.MissionType.AirTime:
								param.Airtime=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.BarrelRoll:
								param.BarrelRolls=int.Parse (values [(int)MissionRow.Goal]); 
								break;
							case Mission.MissionType.Bucks:
								param.Bucks=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.CloseShave:
								param.CloseShaves=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.Cone:
								param.ConesDestroyed=int.Parse (values [(int)MissionRow.Goal]); 
								break;
							case Mission.MissionType.CrashBridge:
								param.CrashBridge=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.CrashTruck:
								param.CrashTruck=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.DepleteNitro:
								param.NitrosDepleted=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.DoubleBarrelRoll:
								param.DoubleBarrelRoll=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.DriveNMiles:
								param.TraveledDistance=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.DriveNMilesFullSpeed:
								param.FullSpeedDistance=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.GetNitro:
								param.NitrosCollected=int.Parse (values [(int)MissionRow.Goal]);
								break;													
							case Mission.MissionType.Jumps:		
								param.BulletTimes=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.NiceLanding:
								param.NiceLandings=int.Parse (values [(int)MissionRow.Goal]); 
								break;
							case Mission.MissionType.NiceLandingBarrelRoll:
								param.NiceLandingBarrelRoll=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.Overtake:
								param.Overtakes=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.RoadBlock:
								param.RoadblocksDestroyed=int.Parse (values [(int)MissionRow.Goal]);
								break;
							case Mission.MissionType.Signs:
								param.SignsDestroyed=int.Parse (values [(int)MissionRow.Goal]);
								break;																					
							case Mission.MissionType.TripleBarrelRoll:
								param.TripleBarrelRoll=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.UseNitro:
								// UseNitro is a yes/no goal: any goal above 0 sets the flag.
								param.HasUsedNitro=int.Parse (values [(int)MissionRow.Goal])>0;
								break;	
							case Mission.MissionType.Achieve3XMultiplier:
								param.Achieve3XMultiplier=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.Achieve5XMultiplier:
								param.Achieve5XMultiplier=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.AirBucks:								
								param.AirBucks=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							case Mission.MissionType.AirNitro:
								param.AirNitro=int.Parse (values [(int)MissionRow.Goal]);
								break;	
							// Types not listed here, such as Null, get no goal set.
							default:
								break;
							}
					

							cMission = new Mission(param);
		
							// only adds missions that are not part of the
							// active, inactive or completed list yet
							if (cMission != null && !isMissionInList(cMission, inactive) &&
								!isMissionInList(cMission, completed) && !isMissionInList(cMission, activeMissions)) {
								// New missions fill the active list up to three, and the rest
								// queue as inactive; for example, five new rows give three active
								// and two inactive.
								if (activeMissions.Count < 3) {
				                    activeMissions.Add (cMission);
				                } else {
				                    inactive.Add (cMission);
				                }
			            	}
						}
					}
				}
        	}
        }
		
		

		#endregion
}
