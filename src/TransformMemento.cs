/*
 * Snapshots a placed object's world position, its world rotation as Euler angles and its local
 * scale, plus the pool index of its prefab, in a form BinaryFormatter can write.
 */
using UnityEngine;
using System;

[Serializable]
public class TransformMemento : IMemento {

	public TransformMemento(Transform t){
		this.px = t.position.x;
		this.py = t.position.y;
		this.pz = t.position.z;
		this.rx = t.rotation.eulerAngles.x;
		this.ry = t.rotation.eulerAngles.y;
		this.rz = t.rotation.eulerAngles.z;
		this.sx = t.localScale.x;
		this.sy = t.localScale.y;
		this.sz = t.localScale.z;
		// The prefab index is found from the object's name, not from the prefab it was made from.
		this.index = EditorObjectPool.GetIndexOfPrefab (t.name);

	}

	public float px{ get; protected set;}
	public float py{ get; protected set;}
	public float pz{ get; protected set;}
	public float rx{ get; protected set;}
	public float ry{ get; protected set;}
	public float rz{ get; protected set;}
	public float sx{ get; protected set;}
	public float sy{ get; protected set;}
	public float sz{ get; protected set;}
	public int index { get; protected set; }


}
