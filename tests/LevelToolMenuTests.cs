// The level tools' menu commands, run the way the example runs them (Road.Tool), in the
// test's temp copy of Assets.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the level tool commands through Road.Tool against a freshly emptied SerializedLevels folder
/// and checks both the summary each command returns and its effects on disk and in the scene. The
/// constructor deletes the saved levels before each test, so every test works only from what
/// save-levels writes. One test saves, reads a level back, spawns a layout and places objects.
/// Another rebuilds the level structure and checks that the game loads it. The third sizes the
/// pool, gathers the logged level ids, then reruns both commands after spreading the levels over
/// eleven tier folders.
/// </summary>
public class LevelToolMenuTests : GameTest
{
	const string Levels = "Assets/Resources/SerializedLevels";

	public LevelToolMenuTests()
	{
		// A recursive delete throws DirectoryNotFoundException when the folder is absent, so the
		// temp copy of Assets must hold it before every test.
		Directory.Delete(Levels, true);
		Scene.Setup(persistent);
	}

	[Fact]
	public void SaveLevels_ThenSpawnOneAndPlaceObjects()
	{
		// The message carries the absolute data path, so one assertion checks both the level count
		// and the folder written to.
		Assert.Equal("saved 4 levels under " + Application.dataPath + "/Resources/SerializedLevels/", Road.Tool(new[] { "save-levels" }));
		Assert.True(File.Exists(Levels + "/Tier 1/Traffic.bytes"));
		// The path is relative to Resources and has no .bytes extension, and it names the file
		// checked just above.
		LevelManager.Level traffic = SerializationManager.DeserializeToLevel("SerializedLevels/Tier 1/Traffic", false);
		Assert.Equal(100f, traffic.endZ);
		Assert.Equal(7, traffic.pieces.Count);    // the tool's shared list is emptied after each save
		// The cast and the [0] throw if the level holds no NPC car, so this also asserts that one
		// was saved.
		NPCCarMemento truck = (NPCCarMemento)traffic.pieces.FindAll(p => p is NPCCarMemento)[0];
		// A tuple compares lane and speed in one assertion.
		Assert.Equal((3, 15f), (truck.futureLane, truck.cruiseVelocity));

		// The level name arrives split on its spaces, as from a command line.
		Road.Tool(new[] { "spawn", "Tier", "0/Open", "Road" });
		GameObject pool = GameObject.Find("ObjectPool");
		int bucks = 0;
		// Only active objects count, because returned pool objects are inactive; the x comparison
		// is exact, so the bucks must land at exactly 1.6.
		foreach (Transform t in pool.transform)
			if (t.gameObject.active && t.name == "bucks" && t.position.x == 1.6f)
				bucks++;
		Assert.Equal(3, bucks);
		// a lane change time set in the editor reaches the spawned car
		GameObject laid = Host.CreatePrefab("Truck");
		laid.AddComponent<NpcProperties>().laneChangeTime = 2f;
		// The memento is built from the laid-out truck rather than the saved one, so its lane
		// change time comes from the object set up in the editor.
		GameObject spawned = SpawnObject.SpawnPrefabByIndex(truck.index, new NPCCarMemento(laid.transform), Vector3.zero, false);
		Assert.Equal(2f, spawned.GetComponent<SimpleNpcCar>().laneChangeTime);

		// The arguments are a count, then x and z; the placed objects are looked for under
		// ObjectPool2, not ObjectPool.
		Assert.StartsWith("placed 3", Road.Tool(new[] { "place", "3", "1.6", "40" }));
		Assert.Contains(GameObject.Find("ObjectPool2").GetComponentsInChildren<Transform>(), t => t.name == "cone_small" && t.position == new Vector3(1.6f, 0f, 40f));
		Assert.Equal("", Errors);
	}

	[Fact]
	public void UpdateStructure_CountsTheSavedTiers_AndTheGameLoadsThem()
	{
		Road.Tool(new[] { "save-levels" });
		File.Delete("Assets/Resources/LevelStructure/levelStructure.bytes");
		Assert.Equal("level structure: 2 tiers, levels per tier: 2 2", Road.Tool(new[] { "update-structure" }));

		StartGame();
		LevelManager levels = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
		Assert.Equal(2, levels.levelSequencerInstance.numTiers);
		Assert.Equal(new[] { 2, 2 }, Get<int[]>(levels.levelSequencerInstance, "numOfLevelsPerTier")[0..2]);
		Assert.Equal(2, levels.loadedLevelsList[1].Count);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void UpdatePool_SizesThePoolFromTheLevels_AndLevelIdsDiffer()
	{
		Road.Tool(new[] { "save-levels" });

		Assert.Equal("pool sizes (amountToBuffer): 4, 6, 2, 2, 2, 2, 4, 2, 2, 2, 2, 2, 4", Road.Tool(new[] { "update-pool" }));
		// PrintLevelIds logs "path id N" for each distinct layout
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Debug.Quiet = false;
		Road.Tool(new[] { "level-ids" });
		Console.SetOut(stdout);
		string[] lines = log.ToString().Trim().Split('\n');
		HashSet<string> ids = new HashSet<string>();
		foreach (string line in lines)
			ids.Add(line.Substring(line.LastIndexOf(' ') + 1));
		Assert.Equal(4, lines.Length);
		Assert.Equal(4, ids.Count);
		Assert.StartsWith("SerializedLevels/Tier 0/", lines[0]);

		// eleven tier folders, listed in no numeric order: each level is read and counted in its own tier
		for (int t = 2; t <= 10; t++)
			Directory.CreateDirectory(Levels + "/Tier " + t);
		File.Move(Levels + "/Tier 1/Traffic.bytes", Levels + "/Tier 10/Traffic.bytes");
		Assert.Equal("pool sizes (amountToBuffer): 4, 6, 2, 2, 2, 2, 4, 2, 2, 2, 2, 2, 4", Road.Tool(new[] { "update-pool" }));
		Assert.Equal("level structure: 11 tiers, levels per tier: 2 1 0 0 0 0 0 0 0 0 1", Road.Tool(new[] { "update-structure" }));
		Assert.Equal("", Errors);
	}
}
