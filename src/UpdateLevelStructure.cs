/*
 * Counts the tier folders under Assets/Resources/SerializedLevels and the level files in each. It
 * stores the counts on the LevelSpawner's LevelSequencer and saves them as a LevelStructure
 * through SerializationManager, which UpdateTiers reads at startup.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class UpdateLevelStructure : MonoBehaviour {


	public static string[] GetTiers(GameObject go){
		string[] tiers = Directory.GetDirectories (Directory.GetCurrentDirectory()+"/Assets/Resources/SerializedLevels","*",SearchOption.TopDirectoryOnly);
		// Listing the tiers also updates numTiers as a side effect.
		go.GetComponent<LevelSequencer>().numTiers = tiers.Length;

		return tiers;
	}

	public static int[] GetNumLevelsPerTier(GameObject go){
		string[] tiers = GetTiers( go );
		int[] numLevelsEachTier = new int[tiers.Length];
		for (int i = 0; i < tiers.Length; i++) {
			// Tier i's levels are counted in its folder "Tier i", where the game loads them from.
			string[] tierLevels = Directory.GetFiles (Path.GetDirectoryName (tiers[i])+"/Tier "+i, "*.bytes");
			numLevelsEachTier [i] = tierLevels.Length;
		}
		return numLevelsEachTier;
	}

	public static void UpdateStructure() {

		GameObject levelSpawner = GameObject.Find ("LevelSpawner");
		LevelStructure newStructure = new LevelStructure (new List<TierMemento>());

		levelSpawner.GetComponent<LevelSequencer>().numOfLevelsPerTier = GetNumLevelsPerTier (levelSpawner);

		newStructure.tiers.Clear ();
		// One TierMemento is added per tier, in folder index order; for example, counts {5, 3}
		// save two tiers holding 5 and 3 levels.
		for (int i = 0; i < levelSpawner.GetComponent<LevelSequencer>().numOfLevelsPerTier.Length; i++)
			newStructure.tiers.Add (new TierMemento (levelSpawner.GetComponent<LevelSequencer>().numOfLevelsPerTier [i]));

		SerializationManager.SaveLevelStructure (newStructure);

	}
}
