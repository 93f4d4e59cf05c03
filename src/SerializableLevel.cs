/*
 * Packages a level for binary saving: its name, a memento for each placed object, and the start
 * and end z read from its limit markers.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SerializableLevel{
	public string name { get; private set; } 
	public List<TransformMemento> objects;
	public float startZ { get; private set; }
	public float endZ { get; private set; }
	public SerializableLevel (string pName, List<TransformMemento> pObjects, float pStartZ, float pEndZ){
		objects = pObjects;
        name = pName;
        startZ = pStartZ;
        endZ = pEndZ;
	}
}
