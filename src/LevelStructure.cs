/*
 * Serializable container that keeps the list of tier mementos it is given.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class LevelStructure {
	public List<TierMemento> tiers;
	
	public LevelStructure (List<TierMemento> _tiers)
	{
		// Stores the caller's list itself, so later changes to it show here.
		tiers = _tiers;
	}
}
