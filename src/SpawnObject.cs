using UnityEngine;

public class SpawnObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Create a pooled road (TO BE USED BY THE LEVEL EDITOR)
	public static void SpawnRoadWithTypeAtPosition(RoadType type, Vector3 position){
		
		// Only Road_grass maps to a pool key; every other road type falls through to an empty
		// name, which the pool lookup has to handle.
		string name;
		
		switch(type){
		case RoadType.Road_grass:
			name = "road_grass";
			break;
		default:
			name = string.Empty;
			break;
		}
			
		// Instantiate from a pool
		GameObject thisRoad = ObjectPool2.instance.GetObjectForType(name, true);
		if(thisRoad != null) {
			thisRoad.transform.position = position;
		}
		else{
			Debug.Log("ROFL NULL!!11 tentei carregar o " + name);
		}
		
	}
	
	// Create a pooled object by its type (TO BE USED BY THE LEVEL EDITOR)
	public static void SpawnObjectWithTypeAtPosition(ObstacleType type, Vector3 position){
		
		// The ObstacleType value is used directly as an index into objectPrefabs, so the enum
		// order has to match the prefab array order.
		string name = EditorObjectPool.objectPrefabs[(int)type].name;
		
		GameObject thisObject = ObjectPool2.instance.GetObjectForType(name, true);
		if(thisObject != null) {
			// This throws if the pooled object has no Obstacle in its children. When the mesh is
			// null the object stays active but is not moved.
			Transform thisMesh = thisObject.GetComponentInChildren<Obstacle>().mesh;
			if(thisMesh != null) {
				thisObject.transform.position = position;
			}
		}
		else{
			Debug.Log("ROFL NULL!!11 tentei carregar o " + name);
		}
		
	}
	
	/// <summary>
	/// Spawns by prefab name through EditorObjectPool; hideStatic is passed through to that pool.
	/// </summary>
	public static void SpawnPrefabWithNameAtPosition(string name, Vector3 position, bool hideStatic){
		
		GameObject thisObject = EditorObjectPool.GetObjectForType(name, true, hideStatic);
		if(thisObject != null) {
			thisObject.transform.position = position;
		}
		else{
			Debug.Log("ROFL NULL!!11 tentei carregar o " + name);
		}		
	}
	
	public static void SpawnPrefabWithIndexAtPosition(int index, Vector3 position, bool hideStatic){
		
		GameObject thisObject = EditorObjectPool.GetObjectForIndex(index, true, hideStatic);
		if(thisObject != null) {
			// The mesh lookup result is not used, and any exception from a missing Obstacle is
			// swallowed, so the position is always set.
			try {
				Transform thisMesh = thisObject.GetComponentInChildren<Obstacle>().mesh;
			} catch {}
			thisObject.transform.position = position;
			
		}
		else{
			// When the pool returns null, this log indexes objectPrefabs again and throws if the
			// index is out of range.
			Debug.Log("ROFL NULL!!11 tentei carregar o " + EditorObjectPool.objectPrefabs[index].name);
		}
		
	}
	
	// Create a pooled object by its index reference (TO BE USED BY THE PLAYER OR THE MAP EDITOR)
	public static GameObject SpawnPrefabByIndex(int index, TransformMemento memento, Vector3 anchorPoint, bool hideStatic) {
		// A first object is fetched only to check that the index is valid; the object actually
		// returned is fetched again below, from the optimized NPC index, once the first is handed back.
		GameObject spawnedObj = EditorObjectPool.GetObjectForIndex(index, true, hideStatic);
		
		if(spawnedObj != null) {
			EditorObjectPool.PoolObject(spawnedObj);
			
			// The second fetch has no null check, so the lines below throw if the optimized index
			// yields nothing.
			spawnedObj = EditorObjectPool.GetObjectForIndex(EditorObjectPool.ReturnOptimizedNPCCarIndex(index), true, hideStatic);

			// Memento positions are relative to anchorPoint. For example, px 3 with anchor
			// (0,0,100) places the object at x 3, z 100.
			spawnedObj.transform.position = new Vector3(memento.px, memento.py, memento.pz) + anchorPoint;
				
			spawnedObj.transform.localScale = new Vector3(memento.sx, memento.sy, memento.sz);
			spawnedObj.transform.eulerAngles = new Vector3(memento.rx, memento.ry, memento.rz);
			
			spawnedObj.GetComponent<Obstacle>().activateObject(hideStatic);
			
			// Only NPC car mementos carry driving data. It is copied into NpcProperties, and Start
			// is then called by hand so the values reach SimpleNpcCar on reuse from the pool.
			if(memento is NPCCarMemento) {			
				NPCCarMemento npcMemento = (NPCCarMemento)memento;
				spawnedObj.GetComponent<NpcProperties>().blinkBeforeChangeLaneDistance = npcMemento.blinkBeforeChangeLaneDistance;
				spawnedObj.GetComponent<NpcProperties>().cruiseVelocity = npcMemento.cruiseVelocity;
				spawnedObj.GetComponent<NpcProperties>().goToLane = npcMemento.futureLane;
				spawnedObj.GetComponent<NpcProperties>().orGoToCustomPosition = npcMemento.orGoToCustomPosition;
				spawnedObj.GetComponent<NpcProperties>().laneChangeTime = npcMemento.laneChangeTime;
				spawnedObj.GetComponent<NpcProperties>().laneChangeTriggerDistance = npcMemento.laneChangeTriggerDistance;
				spawnedObj.GetComponent<NpcProperties>().changeLaneMaxAngle = npcMemento.changeLaneMaxAngle;
				spawnedObj.GetComponent<NpcProperties>().Start();
				
				// Both lateral targets are reset to the spawn x, so a pooled car does not keep a
				// lane offset from its previous use.
				spawnedObj.GetComponent<SimpleAutomaticCar>().initialCarX = memento.px;
				spawnedObj.GetComponent<SimpleAutomaticCar>().desiredCarX = memento.px;
			}
			
		}
		
		return spawnedObj;
	}
	
}
