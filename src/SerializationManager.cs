/*
 * Turns a level GameObject into a SerializableLevel and writes it with BinaryFormatter to a .bytes
 * file under Resources. It reads such files back through Resources.Load, either as raw data, as
 * spawned prefabs or as a LevelManager.Level. It also saves and loads the single LevelStructure
 * file that records the levels in each tier. The formatter, the object list and the reader and
 * writer streams are static and shared by every call, so a level must be built and saved before
 * the next one is built.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System;

public static class SerializationManager {
	private static string name;
	private static List<TransformMemento> objects = new List<TransformMemento> ();
	private static BinaryFormatter formatter = new BinaryFormatter ();
	private static Stream writer = null;
	private static Stream reader = null;

	public static SerializableLevel CreateSerializableLevel(GameObject level){
		name = level.name;
		float startZ = 0, endZ = 0;
		// The static list is shared between calls and is cleared when the level is saved, or fails
		// to save, so building two levels before saving merges their pieces.
		foreach (Transform t in level.transform) {
			if (t.CompareTag ("NPCCAR")) {
				objects.Add (new NPCCarMemento (t));
			} else if (t.name == "LIMIT_MARKER_START") {
				startZ = t.position.z;
			} else if (t.name == "LIMIT_MARKER_END") {
				endZ = t.position.z;
			} else {
				objects.Add (new TransformMemento (t));
			}


		}
        // The returned level keeps a reference to the static list, so clearing that list after
        // saving also empties this level's objects.
        return new SerializableLevel(name, objects, startZ, endZ); 
    }

	public static void SerializeAtPath(SerializableLevel serializableLevel, string tierPath){
		// tierPath must end with a separator; for example "Tier 0/" and a level named Level3 give
		// .../Resources/SerializedLevels/Tier 0/Level3.bytes.
		string tierStr = Application.dataPath + "/Resources/SerializedLevels/"+tierPath+serializableLevel.name + ".bytes";
		try {
			if (File.Exists (tierStr))
				File.Delete (tierStr);
			writer = File.Create(tierStr);
			formatter.Serialize(writer, serializableLevel);
			objects.Clear();
			writer.Close();
		} catch (Exception e) {
			objects.Clear();
			Debug.Log (e.ToString ());
			// Failures are logged and rethrown, unlike SaveLevelStructure, which only logs them.
			throw;
		}
	}

	public static SerializableLevel Deserialize(string path){
        
		byte[] binary=null;
        // path is relative to a Resources folder and has no extension, e.g. "SerializedLevels/Tier
        // 0/Level3"; the asset must load as a TextAsset, or binary stays null and the MemoryStream
        // constructor throws.
        UnityEngine.Object levelObj = Resources.Load (path);
		if(levelObj is TextAsset){
			TextAsset txt = (TextAsset)levelObj;
			binary = txt.bytes;
		}

		reader = new MemoryStream (binary);
		SerializableLevel obj = (SerializableLevel)formatter.Deserialize (reader);
		reader.Close ();
		return obj;
	}
    
   
	public static SerializableLevel Deserialize(UnityEngine.Object binary){
        
		byte[] binaryy=null;
        if(binary is TextAsset){
			TextAsset txt = (TextAsset)binary;
			binaryy = txt.bytes;
		}

		reader = new MemoryStream (binaryy);
		SerializableLevel obj = (SerializableLevel)formatter.Deserialize (reader);
		reader.Close ();

		return obj;
	}

    public static void DeserializeAndSpawn(string path, bool hideStatic){
		EditorObjectPool.InitPrefabs(GameObject.Find ("LevelSpawner"));
		EditorObjectPool.Start ();
		SerializableLevel objs = Deserialize (path);
		foreach (TransformMemento t in objs.objects) {
			Vector3 pos = new Vector3 (t.px,t.py,t.pz);
			// Each object is spawned by its prefab index at its stored position.
			SpawnObject.SpawnPrefabWithIndexAtPosition(t.index, pos, hideStatic);
		}
	}

	public static LevelManager.Level DeserializeToLevel(string path, bool init){
		// init prepares EditorObjectPool from the LevelSpawner object first; pass false to skip
		// this when the pool is already prepared.
		if (init) {
			EditorObjectPool.InitPrefabs (GameObject.Find ("LevelSpawner"));
			EditorObjectPool.Start ();
		}
		SerializableLevel level = Deserialize (path);

        LevelManager.Level newLevel = new LevelManager.Level();
        newLevel.startZ = level.startZ;
        newLevel.endZ = level.endZ;

		foreach (TransformMemento t in level.objects) {
			newLevel.pieces.Add (t);
		}

		return newLevel;
	}


    public static LevelManager.Level DeserializeToLevel(UnityEngine.Object levelObject, bool init){
        if (init) {
			EditorObjectPool.InitPrefabs (GameObject.Find ("LevelSpawner"));
			EditorObjectPool.Start ();
		}
        SerializableLevel level = Deserialize(levelObject);

        LevelManager.Level newLevel = new LevelManager.Level();
        newLevel.startZ = level.startZ;
        newLevel.endZ = level.endZ;
        newLevel.name = level.name;

        foreach (TransformMemento t in level.objects)
        {
            newLevel.pieces.Add(t);
        }

        return newLevel;
    }

    public static void SaveLevelStructure(LevelStructure levelStructure){
		string structureStr = Application.dataPath + "/Resources/LevelStructure/levelStructure.bytes";
		try {
			if (File.Exists (structureStr))
				File.Delete (structureStr);

			writer = File.Create(structureStr);
			// Errors here are logged and not rethrown.
			formatter.Serialize(writer, levelStructure);
			writer.Close();
		} catch (Exception e) {
			Debug.Log (e.ToString ());
		}
	}

	public static LevelStructure LoadLevelStructure(){
		// The file is loaded from Resources, so this reads the copy that SaveLevelStructure wrote
		// under Assets/Resources/LevelStructure; any failure is logged and null is returned.
		string filePath = "LevelStructure/levelStructure";

		try{
			byte[] binary=null;
        	UnityEngine.Object levelObj = Resources.Load (filePath);
			if(levelObj is TextAsset){
				TextAsset txt = (TextAsset)levelObj;
				binary = txt.bytes;
			}
			reader = new MemoryStream (binary);
			LevelStructure structure = (LevelStructure)formatter.Deserialize (reader);
			reader.Close ();
			return structure;
		}catch(Exception e){
			Debug.Log (e.ToString ());
		}
        
		return null;
	}
}
