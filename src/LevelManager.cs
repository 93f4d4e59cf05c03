using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the road out level by level ahead of the player car. Levels come from the saved tiers
/// (Resources "SerializedLevels/Tier N"); LevelSequencer, on the same GameObject, turns each
/// sequence of tiers into a list of levels. Each level is spawned from EditorObjectPool at
/// currentAnchorPoint, which then moves on by the level's length.
/// </summary>
public class LevelManager : MonoBehaviour {
	
	/// <summary>
	/// One saved level: its pieces are relative to where the level is placed, and it runs from
	/// startZ to endZ.
	/// </summary>
	public class Level {
		public string name;
		public float startZ;
		public float endZ;
		public List<TransformMemento> pieces = new List<TransformMemento>();
	}
	
	// where the first level starts, just past the start road
	private static Vector3 firstAnchorPoint = new Vector3(0, 0, 49.992302f);
	
	public LevelSequencer levelSequencerInstance;
	/// <summary>
	/// Parent of the copies of level meshes, made when a level is laid again while its mesh is
	/// still shown. Kept outside LevelSpawner, whose children are the level meshes themselves.
	/// </summary>
	public GameObject extraLevelMeshesParent;
	/// <summary>
	/// The next level is laid once the player car is this close to the end of the road.
	/// </summary>
	public float distanceToLoadNextLevel = 150f;
	
	public List<List<Level>> loadedLevelsList;
	public List<List<Level>> levelsSequenceList;
	public List<Level> levelList;
	public int currentLevelSequence;
	public int currentLevelListOrderIndex;
	public Vector3 currentAnchorPoint = firstAnchorPoint;
	
	/// <summary>
	/// Loads the tiers the first time, then starts the road again from the first sequence.
	/// </summary>
	public void Init () {
		levelSequencerInstance = GetComponent<LevelSequencer>();
		EditorObjectPool.InitPrefabs(gameObject);
		EditorObjectPool.Start();
		
		if (loadedLevelsList == null) {
			loadedLevelsList = new List<List<Level>>();
			for (int tier = 0; tier < levelSequencerInstance.numTiers; tier++) {
				List<Level> tierLevels = new List<Level>();
				foreach (Object levelObject in Resources.LoadAll("SerializedLevels/Tier " + tier)) {
					tierLevels.Add(SerializationManager.DeserializeToLevel(levelObject, false));
				}
				loadedLevelsList.Add(tierLevels);
			}
		}
		
		currentLevelSequence = 0;
		currentLevelListOrderIndex = 0;
		currentAnchorPoint = firstAnchorPoint;
		levelList = levelSequencerInstance.LevelSequenceForIndex(0);
		levelsSequenceList = new List<List<Level>>();
		levelsSequenceList.Add(levelList);
		
		loadNextLevel(0);
		loadNextLevel(0);
	}
	
	void Update () {
		if (levelList != null && GameManager.instance != null && GameManager.instance.playerCarWasSet
			&& GameManager.instance.playerCarTransform.position.z > currentAnchorPoint.z - distanceToLoadNextLevel) {
			loadNextLevel(0);
		}
	}
	
	/// <summary>
	/// Lays the next level of the list at the anchor. Past the end of the list the next sequence
	/// is taken: one already drawn (after a second chance stepped back) or a new one from the
	/// LevelSequencer. Every caller passes 0.
	/// </summary>
	public void loadNextLevel (int n) {
		if (currentLevelListOrderIndex >= levelList.Count) {
			currentLevelSequence++;
			if (currentLevelSequence >= levelsSequenceList.Count) {
				levelsSequenceList.Add(levelSequencerInstance.LevelSequenceForIndex(currentLevelSequence));
			}
			levelList = levelsSequenceList[currentLevelSequence];
			currentLevelListOrderIndex = 0;
		}
		
		Level level = levelList[currentLevelListOrderIndex];
		// pieces were saved at world positions, so the level's start goes to the anchor
		Vector3 levelOrigin = currentAnchorPoint - new Vector3(0, 0, level.startZ);
		
		// A level with its combined mesh among LevelSpawner's children shows that mesh and hides
		// its static pieces; a mesh still shown for an earlier placement is copied.
		Transform levelMesh = (level.name != null) ? transform.Find(level.name) : null;
		if (levelMesh != null) {
			if (levelMesh.renderer.enabled) {
				levelMesh = (Instantiate(levelMesh.gameObject) as GameObject).transform;
				levelMesh.parent = extraLevelMeshesParent.transform;
			}
			levelMesh.position = levelOrigin;
			levelMesh.renderer.enabled = true;
		}
		
		foreach (TransformMemento piece in level.pieces) {
			SpawnObject.SpawnPrefabByIndex(piece.index, piece, levelOrigin, levelMesh != null);
		}
		
		currentAnchorPoint.z += level.endZ - level.startZ;
		currentLevelListOrderIndex++;
	}
	
	/// <summary>
	/// One number per layout: the same pieces in the same places give the same id, in whatever
	/// order the pieces were saved.
	/// </summary>
	public static int GenerateUniqueLevelID (List<TransformMemento> pieces) {
		unchecked {
			int id = 17;
			foreach (TransformMemento t in pieces) {
				int piece = t.index;
				piece = piece * 31 + Mathf.RoundToInt(t.px * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.py * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.pz * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.rx * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.ry * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.rz * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.sx * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.sy * 100);
				piece = piece * 31 + Mathf.RoundToInt(t.sz * 100);
				// mixed so that pieces summed together do not cancel out
				piece ^= piece >> 15;
				piece *= 73244475;
				piece ^= piece >> 15;
				id += piece;
			}
			return id;
		}
	}
}
