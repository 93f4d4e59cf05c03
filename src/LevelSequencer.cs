using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects the non-empty editor sequences at Start and turns one of them into a list of levels
/// taken from the LevelManager on the same GameObject.
/// </summary>
public class LevelSequencer : MonoBehaviour {
	
	/// <summary>
	/// Epic-Hack: Level manager gets the number of tiers from this class.
	/// </summary>
	public int							numTiers { get; set; }
	/// <summary>
	/// If set to true, the levels picked for a sequence are returned in random order.
	/// If set to false, they are returned in the order of the sequence.
	/// </summary>
	public bool[]						randomize;
	// these are a static list of sequences as displayed in the editor
	public int[]						sequence0;
	public int[]						sequence1;
	public int[]						sequence2;
	public int[]						sequence3;
	public int[]						sequence4;
	public int[]						sequence5;
	public int[]						sequence6;
	public int[]						sequence7;
	public int[]						sequence8;
	public int[]						sequence9;
	public int[]						sequence10;
	public int[]						sequence11;
	public int[]						sequence12;
	public int[]						sequence13;
	public int[]						sequence14;
	public int[]						sequence15;
	public int[]						sequence16;
	public int[]						sequence17;
	public int[]						sequence18;
	public int[]						sequence19;
	public int[]						sequence20;
	public int[]						sequence21;
	public int[]						sequence22;
	public int[]						sequence23;
	public int[]						sequence24;
	/// <summary>
	/// When an index beyond the defined sequences is requested, a sequence is picked at random
	/// from the last infiniteRepeatPercentage percent of the defined sequences.
	/// </summary>
	public int							infiniteRepeatPercentage = 10;
	
	// preset size since we load statically anyway
	internal int[]						numOfLevelsPerTier = new int[25];
	internal List<int[]>				levelSequences = new List<int[]>();
	
	// copies over all non-empty arrays from the given array into the level sequence list
	private void AddNonEmptySequenceToList(int[] sequence, ref List<int[]> list)
	{
		// Empty arrays are skipped, so list positions close up. With sequence1 empty, sequence2
		// becomes index 1, and randomize is read at that same list position.
		if (sequence.Length > 0) {
			list.Add(sequence);
		}
	}
	
	// Use this for initialization
	public void Start () {
		AddNonEmptySequenceToList(sequence0, ref levelSequences);
		AddNonEmptySequenceToList(sequence1, ref levelSequences);
		AddNonEmptySequenceToList(sequence2, ref levelSequences);
		AddNonEmptySequenceToList(sequence3, ref levelSequences);
		AddNonEmptySequenceToList(sequence4, ref levelSequences);
		AddNonEmptySequenceToList(sequence5, ref levelSequences);
		AddNonEmptySequenceToList(sequence6, ref levelSequences);
		AddNonEmptySequenceToList(sequence7, ref levelSequences);
		AddNonEmptySequenceToList(sequence8, ref levelSequences);
		AddNonEmptySequenceToList(sequence9, ref levelSequences);
		AddNonEmptySequenceToList(sequence10, ref levelSequences);
		AddNonEmptySequenceToList(sequence11, ref levelSequences);
		AddNonEmptySequenceToList(sequence12, ref levelSequences);
		AddNonEmptySequenceToList(sequence13, ref levelSequences);
		AddNonEmptySequenceToList(sequence14, ref levelSequences);
		AddNonEmptySequenceToList(sequence15, ref levelSequences);
		AddNonEmptySequenceToList(sequence16, ref levelSequences);
		AddNonEmptySequenceToList(sequence17, ref levelSequences);
		AddNonEmptySequenceToList(sequence18, ref levelSequences);
		AddNonEmptySequenceToList(sequence19, ref levelSequences);
		AddNonEmptySequenceToList(sequence20, ref levelSequences);
		AddNonEmptySequenceToList(sequence21, ref levelSequences);
		AddNonEmptySequenceToList(sequence22, ref levelSequences);
		AddNonEmptySequenceToList(sequence23, ref levelSequences);
		AddNonEmptySequenceToList(sequence24, ref levelSequences);
	}
	
	/// <summary>
	/// Each entry of a sequence is a tier, and one level is drawn from each tier. Needs Start to
	/// have run and a LevelManager on this GameObject.
	/// </summary>
	public List<LevelManager.Level> LevelSequenceForIndex (int index)
	{
		LevelManager levelManager = this.gameObject.GetComponent<LevelManager>();
		List<LevelManager.Level> toReturn = new List<LevelManager.Level>();
		List<LevelManager.Level> result = new List<LevelManager.Level>();
		
		int numOfSequences = levelSequences.Count;
		if (index >= numOfSequences) {
			// figure out what random sequence to take
			// we want to take one of the last sequences out of the ones we have
			int r = numOfSequences * (100 - this.infiniteRepeatPercentage) / 100;
			// hack: make sure at least the last sequence can be picked
			if (r >= numOfSequences) r = numOfSequences - 1;
			
			index = UnityEngine.Random.Range(r, numOfSequences);
		}
		
		// pre-calculate arrays of the levels
		
		int[] thisSequence = levelSequences[index];
		for (int i = 0; i < thisSequence.Length; ++i) {
			
			// we get a random level out of the tier list
			int idx = levelSequences[index][i];
			
			// Tiers past the 25 counted entries are treated as holding one level, so level 0 is
			// taken.
			int numLevels = (idx < numOfLevelsPerTier.Length) ? numOfLevelsPerTier[idx] : 1;
			int levelRandomIdx = 0;
			// try up to 10 times to pick a level that is not already in the result
			// if possible, as in, if there are more than 1 levels in this tier
			int counter = 0;
			// After 10 tries, or in a single-level tier, a duplicate is accepted. The result
			// always has one level per sequence entry.
			do
			{
				levelRandomIdx = UnityEngine.Random.Range(0, numLevels);
				counter++;
			} while (result.Contains(levelManager.loadedLevelsList[idx][levelRandomIdx]) && counter < 10 && numLevels > 1);
			
			result.Add(levelManager.loadedLevelsList[idx][levelRandomIdx]);
		}
		
		// count is captured first because the randomised branch shrinks result. There i only
		// counts draws, and each pick is removed so no level repeats.
		for (int i = 0, count = result.Count; i < count; ++i) {
			int randomElement = UnityEngine.Random.Range(0, result.Count);
			
			// if randomised, take a random remaining level, otherwise keep the order
			if (randomize[index]) {
				toReturn.Add(result[randomElement]);
				result.RemoveAt(randomElement);
			} else {
				toReturn.Add (result[i]);
			}
		}
		
		return toReturn;
	}
}
