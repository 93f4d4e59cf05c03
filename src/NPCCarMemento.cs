/*
 * Captures an NPC car's transform plus its lane-change and cruise settings, copied from its
 * NpcProperties component, so a saved level can restore how the car drives.
 */
using UnityEngine;
using System;

[Serializable]
public class NPCCarMemento : TransformMemento{

	public NPCCarMemento(Transform t) : base(t){
		// The transform must carry an NpcProperties component, because GetComponent returns null
		// without one and the reads below would then fail.
		NpcProperties np = t.GetComponent<NpcProperties> ();
		this.futureLane = np.goToLane;
		this.orGoToCustomPosition = np.orGoToCustomPosition;
		this.laneChangeTriggerDistance = np.laneChangeTriggerDistance;
		this.laneChangeTime = np.laneChangeTime;
		this.blinkBeforeChangeLaneDistance = np.blinkBeforeChangeLaneDistance;
		this.cruiseVelocity = np.cruiseVelocity;
		this.changeLaneMaxAngle = np.changeLaneMaxAngle;
	}
	public int futureLane{ get; protected set; }
	public float laneChangeTriggerDistance{ get; protected set; }
	public float laneChangeTime{ get; protected set; }
	public float blinkBeforeChangeLaneDistance{ get; protected set; }
	public float cruiseVelocity{ get; protected set; }
	public float orGoToCustomPosition{ get; private set; }
	public float changeLaneMaxAngle{ get; private set; }
}
