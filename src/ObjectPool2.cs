/*
 * A singleton pool that, on first setup, creates a set number of inactive instances of each prefab
 * under one container object. GetObjectForType hands out instances by prefab name and records them
 * as used. When a type's free list is empty, it reclaims the oldest used instance. PoolObject puts
 * an object back by matching its name to a prefab, so pooled objects must keep their prefab's
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool2 : MonoBehaviour {
	/// <summary>
	/// Guards setup so it runs once, even though Awake calls Start directly and Unity calls Start
	/// again later.
	/// </summary>
	public static bool started = false;
	
	public GameObject[] objectPrefabs;
	
	internal List<GameObject>[] pooledObjects;
	internal List<GameObject>[] usedObjects;
	public int defaultBufferAmount = 3;
	/// <summary>
	/// Per-prefab counts matched by index; prefabs past its end use defaultBufferAmount. For
	/// example, four prefabs with {5,2} get 5, 2, 3 and 3 instances.
	/// </summary>
	public int[] amountToBuffer;
	
	protected GameObject containerObject;

	public static ObjectPool2 instance = null;
	
	
	#region unity methods
	
	void Awake() {   
		if (instance == null)       instance=this;             
		started = false;   
		// Runs setup during Awake instead of waiting for Start; Unity's later Start call then
		// returns early.
		instance.Start();    
	}
	
	void Start()  {    
		if (started) return;
		started=true;
		
		containerObject = new GameObject("ObjectPool2");
		
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		usedObjects = new List<GameObject>[objectPrefabs.Length];		

		int i = 0;
		foreach (GameObject objectPrefab in objectPrefabs) {
			pooledObjects[i] = new List<GameObject>();			
			usedObjects[i] = new List<GameObject>();
			int bufferAmount;
			
			if (i < amountToBuffer.Length) {
				bufferAmount = amountToBuffer[i];
			}
			else {
				bufferAmount = defaultBufferAmount;	
			}
			
			for (int n = 0; n < bufferAmount; n++) {
				
				GameObject newObj = Instantiate(objectPrefab) as GameObject;
				// Instantiate adds a "(Clone)" suffix; renaming to the prefab name lets
				// PoolObject's name match find the right list.
				newObj.name = objectPrefab.name;
				
				PoolObject(newObj);
			}
			
			i++;
		}

	}
	
	#endregion
	
	
	#region methods
	
	
	//not very efficient, but is only called when more building blocks are needed
	public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		// Linear search by prefab name; returns null when no prefab has that name, or when
		// onlyPooled is set and no instance is free.
		for (int i = 0; i < objectPrefabs.Length; i++) {
			GameObject prefab = objectPrefabs[i];
			
			if (prefab.name == objectType) {
				
				//get unused instanced back automatically
				if ((pooledObjects[i].Count == 0)&&(usedObjects[i].Count > 0)) {
					GameObject currentObj=usedObjects[i][0];
					usedObjects[i].RemoveAt(0);		
					PoolObject(currentObj);
				}
				
				if (pooledObjects[i].Count > 0) {
					GameObject pooledObject = pooledObjects[i][0];
					//add to used/pooled list
					usedObjects[i].Add (pooledObject);		
					
					//call activate after adding to used/pooled list
					activateObject(pooledObject);
					
					//remove from list
					pooledObjects[i].RemoveAt(0);			
										
					return pooledObject;
				} else {
					
					//can instantiate on backup
					if (!onlyPooled) {
						// This fallback instance is not added to usedObjects.
						return Instantiate(objectPrefabs[i]) as GameObject;
					}
					else {
						break;
					}
				}	
				
			}		
			
			
			
		}
		return null;
	}
	
	/// <summary>
	/// Resets motion, position and rotation, deactivates the object, and parents it under the
	/// container. Objects whose name matches no prefab are left as they are.
	/// </summary>
	public void PoolObject(GameObject obj) {
		for (int i = 0; i < objectPrefabs.Length; i++) {
			if (objectPrefabs[i].name == obj.name) {
				if (obj.rigidbody != null) {
					obj.rigidbody.velocity = Vector3.zero;
					obj.rigidbody.angularVelocity = Vector3.zero;
				}
				obj.transform.position = Vector3.zero;
				obj.transform.rotation = Quaternion.identity;
					
				obj.SetActiveRecursively(false);					
				
				obj.transform.parent = containerObject.transform;
				pooledObjects[i].Add(obj);
				
				return;
			}
		}
	}
	
	public void activateObject (GameObject obj)
	{	
		//used for activating cars
		if(obj.CompareTag("NPCCAR"))
		{
			obj.active = true;
		}
		obj.SetActiveRecursively(true);

	}
	
	#endregion

}
