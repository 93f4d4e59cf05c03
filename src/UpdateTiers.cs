/*
 * Loads the saved level structure on Awake and copies its tier count and per-tier level counts
 * into LevelSequencer.
 */
using UnityEngine;

public class UpdateTiers : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		LevelStructure structure = SerializationManager.LoadLevelStructure ();
		int tiers = structure.tiers.Count;
		gameObject.GetComponent<LevelSequencer>().numTiers = tiers;
		// numOfLevelsPerTier is written by index and not resized, so it must already hold every
		// tier.
		for (int i = 0; i < tiers; i++)
			 gameObject.GetComponent<LevelSequencer>().numOfLevelsPerTier[i] = structure.tiers [i].numLevels;
	}
}
