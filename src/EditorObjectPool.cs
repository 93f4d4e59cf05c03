using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The level pool: one free list and one in-use list per prefab of the LevelSpawner's RHPool,
/// indexed like RHPool.objectPrefabs. Every instance lives under the "ObjectPool" GameObject and
/// keeps its prefab's name, which is how a returned object finds its list.
/// </summary>
public static class EditorObjectPool {
	
	public static GameObject[] objectPrefabs;
	public static int[] amountToBuffer;
	
	private static List<GameObject>[] pooledObjects;
	private static List<GameObject>[] usedObjects;
	// per prefab, how many free objects were destroyed while the application was paused
	private static int[] destroyedObjects;
	private static GameObject containerObject;
	
	// NPC car prefabs that share one pool size (the groups of UpdatePoolValues)
	private static int[][] npcCarGroups = new int[][] {
		new int[] {21, 22, 23, 114},
		new int[] {116, 117, 118, 119},
		new int[] {120, 121, 122, 123},
		new int[] {115, 134, 135, 136}
	};
	
	public static void InitPrefabs (GameObject levelSpawner) {
		RHPool pool = levelSpawner.GetComponent<RHPool>();
		objectPrefabs = pool.objectPrefabs;
		amountToBuffer = pool.amountToBuffer;
	}
	
	/// <summary>
	/// Fills the pool once; later calls return at once while the "ObjectPool" GameObject lives.
	/// </summary>
	public static void Start () {
		if (containerObject != null) return;
		
		containerObject = new GameObject("ObjectPool");
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		usedObjects = new List<GameObject>[objectPrefabs.Length];
		destroyedObjects = new int[objectPrefabs.Length];
		
		for (int i = 0; i < objectPrefabs.Length; i++) {
			pooledObjects[i] = new List<GameObject>();
			usedObjects[i] = new List<GameObject>();
			int bufferAmount = (i < amountToBuffer.Length) ? amountToBuffer[i] : 0;
			for (int n = 0; n < bufferAmount; n++) {
				PoolObject(NewObject(i));
			}
		}
	}
	
	private static GameObject NewObject (int index) {
		GameObject newObj = Object.Instantiate(objectPrefabs[index]) as GameObject;
		newObj.name = objectPrefabs[index].name;
		newObj.transform.parent = containerObject.transform;
		return newObj;
	}
	
	public static int GetIndexOfPrefab (string name) {
		for (int i = 0; i < objectPrefabs.Length; i++) {
			if (objectPrefabs[i].name == name) {
				return i;
			}
		}
		return -1;
	}
	
	public static GameObject GetObjectForType (string objectType, bool onlyPooled, bool hideStatic) {
		int index = GetIndexOfPrefab(objectType);
		if (index < 0) {
			return null;
		}
		return GetObjectForIndex(index, onlyPooled, hideStatic);
	}
	
	/// <summary>
	/// Hands out a free object of the prefab, activated through Obstacle.activateObject. With no
	/// free object the oldest one in use is taken back first; with none at all, a new one is made
	/// unless onlyPooled is set, and then null is returned.
	/// </summary>
	public static GameObject GetObjectForIndex (int index, bool onlyPooled, bool hideStatic) {
		if (pooledObjects[index].Count == 0 && usedObjects[index].Count > 0) {
			PoolObject(usedObjects[index][0]);
		}
		
		GameObject obj;
		if (pooledObjects[index].Count > 0) {
			obj = pooledObjects[index][0];
			pooledObjects[index].RemoveAt(0);
		} else if (!onlyPooled) {
			obj = NewObject(index);
		} else {
			return null;
		}
		
		usedObjects[index].Add(obj);
		Obstacle obstacle = obj.GetComponent<Obstacle>();
		if (obstacle != null) {
			obstacle.activateObject(hideStatic);
		} else {
			obj.SetActiveRecursively(true);
		}
		return obj;
	}
	
	/// <summary>
	/// Puts the object back inactive, at the origin and at rest.
	/// </summary>
	public static void PoolObject (GameObject obj) {
		int index = GetIndexOfPrefab(obj.name);
		
		if (obj.rigidbody != null) {
			obj.rigidbody.velocity = Vector3.zero;
			obj.rigidbody.angularVelocity = Vector3.zero;
			if (objectPrefabs[index].rigidbody != null) {
				obj.rigidbody.isKinematic = objectPrefabs[index].rigidbody.isKinematic;
			}
		}
		obj.transform.position = Vector3.zero;
		obj.transform.rotation = Quaternion.identity;
		// so the obstacle wakes again (and an NPC car drives again) on its next use
		Obstacle obstacle = obj.GetComponent<Obstacle>();
		if (obstacle != null) {
			obstacle.wasActivated = false;
		}
		
		obj.SetActiveRecursively(false);
		if (obj.transform.parent != containerObject.transform) {
			obj.transform.parent = containerObject.transform;
		}
		
		usedObjects[index].Remove(obj);
		if (!pooledObjects[index].Contains(obj)) {
			pooledObjects[index].Add(obj);
		}
	}
	
	public static IEnumerator PoolObject (GameObject obj, float seconds) {
		yield return new WaitForSeconds(seconds);
		PoolObject(obj);
	}
	
	/// <summary>
	/// Inside an NPC car group the cars share one pool size, so when the asked car has no free
	/// object, the group member with the most free objects is taken instead.
	/// </summary>
	public static int ReturnOptimizedNPCCarIndex (int index) {
		if (pooledObjects[index].Count > 0) return index;
		
		foreach (int[] group in npcCarGroups) {
			if (System.Array.IndexOf(group, index) < 0) continue;
			
			int best = index;
			foreach (int member in group) {
				if (member < pooledObjects.Length && pooledObjects[member].Count > pooledObjects[best].Count) {
					best = member;
				}
			}
			return best;
		}
		return index;
	}
	
	/// <summary>
	/// Frees the memory of the free objects while the application is paused.
	/// </summary>
	public static void DestroyInactivePoolObjects () {
		if (containerObject == null) return;
		
		for (int i = 0; i < pooledObjects.Length; i++) {
			destroyedObjects[i] += pooledObjects[i].Count;
			foreach (GameObject obj in pooledObjects[i]) {
				Object.Destroy(obj);
			}
			pooledObjects[i].Clear();
		}
	}
	
	public static void RecreateDestroyedObjects () {
		if (containerObject == null) return;
		
		for (int i = 0; i < destroyedObjects.Length; i++) {
			for (int n = 0; n < destroyedObjects[i]; n++) {
				PoolObject(NewObject(i));
			}
			destroyedObjects[i] = 0;
		}
	}
}
