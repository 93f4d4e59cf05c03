/*
 * Scans every serialized level in each tier folder to size the object pool and to report
 * statistics. GetNumObjectsPerPrefab loads each level, counts its objects per prefab index, and
 * keeps the highest count seen for each prefab along with the level where it occurred.
 * UpdatePoolSizes turns those peaks into RHPool buffer sizes, and PrintPrefabsStats logs the mean
 * and spread for each prefab. The remaining helpers walk the same files to log level ids or to
 * test for a range of prefab indices. The pool-related methods rely on the LevelSpawner object
 * carrying an RHPool.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class UpdatePoolValues : MonoBehaviour {

	public static string[] GetTiers( ){
		return Directory.GetDirectories (Directory.GetCurrentDirectory()+"/Assets/Resources/SerializedLevels","*",SearchOption.TopDirectoryOnly);
	}

	public static int[] GetNumObjectsPerPrefab(out List<int[]> prefabsStats, out string[] maxLevel, out int[] maxInMaxLevel){
		string[] tiers = GetTiers( );
		prefabsStats = new List<int[]> ();
		RHPool pool = GameObject.Find ("LevelSpawner").GetComponent<RHPool>();
		// These arrays are sized by amountToBuffer but filled by looping over objectPrefabs below,
		// so both arrays need the same length, and every stored index must fall inside it.
		int [] NumObjectsPerPrefab = new int[pool.amountToBuffer.Length]; 
		maxLevel = new string[pool.amountToBuffer.Length];
		maxInMaxLevel = new int[pool.amountToBuffer.Length];

		for (int i = 0; i < tiers.Length; i++) {
			string[] tierLevels = Directory.GetFiles (tiers[i], "*.bytes");
			for (int l = 0; l < tierLevels.Length; l++) {
				int[] tempStats = new int[pool.amountToBuffer.Length];
				// Splitting on separators and dots leaves the file name second to last; for
				// example "...\Tier 0\Level3.bytes" yields "Level3".
				string[] split = tierLevels[l].Split (new Char[] { '/', '.', '\\' });
				// The level is read from the folder it was listed in, whatever the listing order.
				string path = "SerializedLevels/"+Path.GetFileName (tiers[i])+"/"+split [split.Length - 2];
				SerializableLevel level= SerializationManager.Deserialize (path);
				foreach (TransformMemento t in level.objects) {
					tempStats[t.index]++;
				}
				for (int p = 0; p < pool.objectPrefabs.Length; p++) {
					// Strictly greater keeps the first level that reaches a peak on ties; prefabs
					// that are never used keep a count of 0 and a null maxLevel.
					if (tempStats[p] > NumObjectsPerPrefab[p]) {
						NumObjectsPerPrefab[p] = tempStats[p];
						maxLevel[p] = path;
						maxInMaxLevel[p] = tempStats[p];
					}
				}	
				prefabsStats.Add (tempStats);
			}
		}
		return NumObjectsPerPrefab;
	}

	public static void PrintPrefabsStats(){
		RHPool pool = GameObject.Find ("LevelSpawner").GetComponent<RHPool>();
		List<int[]> prefabsStats;
		string[] maxLevel;
		// The out call replaces this array, so its initial value is never read.
		int[] maxInMaxLevel = new int[pool.amountToBuffer.Length];
		GetNumObjectsPerPrefab (out prefabsStats, out maxLevel, out maxInMaxLevel);

		// With no level files there are no stats to print.
		if (prefabsStats.Count == 0)
			return;
		int[] total = new int[prefabsStats [0].Length];
		float[] mean = new float[prefabsStats [0].Length];
		float[] sum = new float[prefabsStats [0].Length];

		for (int i =0; i < prefabsStats[0].Length; i++) {
			for (int l = 0; l < prefabsStats.Count; l++) {
				total[i] += prefabsStats [l][i];
			}
			// The mean is taken over all levels, including those where the prefab is absent.
			mean [i] = (float)total [i]/prefabsStats.Count;
		}
		for (int i = 0; i < prefabsStats[0].Length; i++) {
			for (int l = 0; l < prefabsStats.Count; l++) {
				sum [i] += (prefabsStats [l][i]-mean[i]) * (prefabsStats [l][i]-mean[i]);
			}
			// This is the population standard deviation: counts 2 and 4 give a mean of 3 and a
			// deviation of sqrt((1+1)/2) = 1.
			sum [i] = Mathf.Sqrt (sum [i] / prefabsStats.Count);
			Debug.Log(i+" "+pool.objectPrefabs[i].name+"---------\t"+mean[i]+"\t"+sum[i]+" maior quantidade "+maxInMaxLevel[i]+" em "+maxLevel[i]);
		}
	}

	public static void UpdatePoolSizes() {
		RHPool pool = GameObject.Find ("LevelSpawner").GetComponent<RHPool>();

		EditorObjectPool.InitPrefabs (pool.gameObject);
		List<int[]> prefabsStats;
		string[] maxLevel;
		int[] maxInMaxLevel = new int[pool.amountToBuffer.Length];
		int[] newPoolValues = GetNumObjectsPerPrefab (out prefabsStats, out maxLevel, out maxInMaxLevel);

		// Each pool gets twice its peak per-level count, while the listed index groups share twice
		// the sum of their group's peaks; for example, peaks 1, 2, 0 and 3 give each of 21, 22, 23
		// and 114 a size of 12.
		for (int i = 0; i < pool.amountToBuffer.Length; i++) {
			if (i==21 || i==22 || i==23 || i==114)
				pool.amountToBuffer[i] = (newPoolValues[21]+newPoolValues[22]+newPoolValues[23]+newPoolValues[114])*2;
			else if (i==116 || i==117 || i==118 || i==119)
				pool.amountToBuffer[i] = (newPoolValues[116]+newPoolValues[117]+newPoolValues[118]+newPoolValues[119])*2;
			else if (i==120 || i==121 || i==122 || i==123)
				pool.amountToBuffer[i] = (newPoolValues[120]+newPoolValues[121]+newPoolValues[122]+newPoolValues[123])*2;
			else if (i==115 || i==134 || i==135 || i==136)
				pool.amountToBuffer[i] = (newPoolValues[115]+newPoolValues[134]+newPoolValues[135]+newPoolValues[136])*2;
			else
				pool.amountToBuffer[i] = newPoolValues[i]*2;
		}		
	}


	public static void PrintLevelIds(){
		Hashtable ht = new Hashtable();

		string[] tiers = GetTiers( );

		for (int i = 0; i < tiers.Length; i++) {
			string[] tierLevels = Directory.GetFiles (tiers[i], "*.bytes");
			for (int l = 0; l < tierLevels.Length; l++) {
				string[] split = tierLevels[l].Split (new Char[] { '/', '.', '\\' });
				string path = "SerializedLevels/"+Path.GetFileName (tiers[i])+"/"+split [split.Length - 2];
				SerializableLevel level = SerializationManager.Deserialize (path);
				int id = LevelManager.GenerateUniqueLevelID (level.objects);
				// Hashtable returns null for a missing key, so only the first level with a given
				// id is logged and later duplicates are skipped.
				if (ht[id] != null)
					continue;
				
				ht [id] = path;
				Debug.Log(path + " id " + id);
			}
		}
	}

	public static void printLevelsWith(){
		bool print = false;

		string[] tiers = GetTiers( );

		for (int i = 0; i < tiers.Length; i++) {
			string[] tierLevels = Directory.GetFiles (tiers[i], "*.bytes");
			for (int l = 0; l < tierLevels.Length; l++) {
				string[] split = tierLevels[l].Split (new Char[] { '/', '.', '\\' });
				string path = "SerializedLevels/"+Path.GetFileName (tiers[i])+"/"+split [split.Length - 2];
				SerializableLevel level = SerializationManager.Deserialize (path);
				// Marks whether the level holds any object with prefab index 124 to 131.
				print = false;
				foreach (TransformMemento t in level.objects) {
					if(t.index>=124 && t.index <=131){
						if(!print)
							print = true;
					}
				}
			}
		}

	}

}
