/*
 * Records the number of level files in one tier of the saved level structure.
 */
using System;

[Serializable]
public class TierMemento : IMemento{
	public int numLevels;
	public TierMemento(int _numLevels){
		numLevels = _numLevels;
	}
}
