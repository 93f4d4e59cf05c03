/*
 * Measures the camera's visible world area and serves car stats from a comma-separated text
 * resource through one lazily created shared instance. The first stat lookup parses the resource
 * and caches the nested table in carStats, so later lookups only index it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine; 

public class Utilities {
	
	protected static Utilities instance;
	
	/// <summary>
	/// Keyed by car, then stat, with every value kept as a string; an empty table from a missing
	/// resource is cached too, so parsing is not retried.
	/// </summary>
	protected Dictionary<PlayerProfile.CarType,Dictionary<CarStat,string>> carStats;
    
    public enum CarStat{Name,LongName,Cost,Life,MaxSpeed,Nitro,Handling}
	
	public Utilities ()
	{
	}
	
	public static Utilities Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new Utilities();
			}
			return instance;
		}
	}

    /// <summary>
    /// Subtracts the world positions of the bottom-left and top-right screen pixels; an
    /// orthographic camera of size 5 on a 1920x1080 screen yields about (17.78, 10, 0).
    /// </summary>
    public Vector3 ScreenSize(Camera cam)
    {
        Vector3 bottomLeft = cam.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 topRight = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 screenSize = topRight - bottomLeft;
        return screenSize;
    }

    public string GetCarStatForKey(PlayerProfile.CarType car, CarStat stat)
    {
        if (carStats == null)
        {
            carStats = ParseCarStats();
        }
		return carStats[car][stat];
    }

    public Dictionary<PlayerProfile.CarType, Dictionary<CarStat, string>> ParseCarStats()
    {
        Dictionary<PlayerProfile.CarType, Dictionary<CarStat, string>> ret = new Dictionary<PlayerProfile.CarType, Dictionary<CarStat, string>>();
        TextAsset data = (TextAsset)Resources.Load("RoadHog_CarStats", typeof(TextAsset));
       
        StringReader sr = data != null ? new StringReader(data.text) : null;
        if (sr == null)
        {
            Debug.Log("RoadHog_CarStats.txt not found or not readable");
        }
        else
        {
            string line;
            // Stays false until a row whose third field contains "Cost" marks the header, so
            // earlier rows are ignored.
            bool parseCarStatsLines = false;
            while ((line = sr.ReadLine()) != null)
            {
                string[] split = line.Split(',');
                if (parseCarStatsLines)
                {
                    // Columns run car type, long name, cost, life, max speed, nitro, handling; a
                    // missing or non-numeric field makes Parse throw, and a repeated car type
                    // makes Add throw.
                    PlayerProfile.CarType type = (PlayerProfile.CarType)Enum.Parse(typeof(PlayerProfile.CarType), split[0]);
                    Dictionary<CarStat, string> dict = new Dictionary<CarStat, string>();

                    int cost = int.Parse(split[2]);
                    int life = int.Parse(split[3]);
                    int maxSpeed = int.Parse(split[4]);
                    int nitro = int.Parse(split[5]);
                    int handling = int.Parse(split[6]);
                    string longName = split[1];

                    dict.Add(CarStat.LongName, longName);
                    dict.Add(CarStat.Cost, cost.ToString());
                    dict.Add(CarStat.Life, life.ToString());
                    dict.Add(CarStat.MaxSpeed, maxSpeed.ToString());
                    dict.Add(CarStat.Nitro, nitro.ToString());
                    dict.Add(CarStat.Handling, handling.ToString());

                    ret.Add(type, dict);

                    // The Cameron row ends the table, so later lines are never read.
                    if (split[0].Contains(PlayerProfile.CarType.Cameron.ToString()))
                    {
                        parseCarStatsLines = false;
                        break;
                    }
                }
                else if (split[2].Contains(CarStat.Cost.ToString()))
                {
                    parseCarStatsLines = true;
                }
            }
        }
        return ret;
    }
}
