// The rules the level tools and the road rest on: saving and loading a level,
// the level structure, LevelSequencer, the pool, pool sizes and level ids. They run in the test's
// temp copy of Assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the level tools' building blocks directly, without the menu commands: saving and loading
/// levels, LevelSequencer's draws, level ids, EditorObjectPool and the pool sizes worked out from
/// saved levels. Spawner builds a LevelSpawner whose RHPool holds prefabs p0..pN-1 and registers
/// them with EditorObjectPool.InitPrefabs; the calls by prefab name or index that follow rely on
/// this. Layout and Save write editor-style levels into tier folders, and Sequencer wires a
/// sequencer and a LevelManager over two tiers of one level each. Most tests call Spawner first, so
/// the static pool state comes from the latest spawner.
/// </summary>
public class LevelToolTests : GameTest
{
	const string Levels = "Assets/Resources/SerializedLevels/";

	// A "LevelSpawner" whose RHPool has plain prefabs "p0".."pN-1", buffered as given.
	static GameObject Spawner(int prefabs, int buffer)
	{
		GameObject spawner = new GameObject("LevelSpawner");
		LevelSequencer sequencer = spawner.AddComponent<LevelSequencer>();
		// Every public int[] field of LevelSequencer starts as an empty array, so a sequence that
		// a test does not set reads as empty.
		foreach (FieldInfo f in typeof(LevelSequencer).GetFields())
			if (f.FieldType == typeof(int[]))
				f.SetValue(sequencer, new int[0]);
		RHPool pool = spawner.AddComponent<RHPool>();
		pool.objectPrefabs = new GameObject[prefabs];
		pool.amountToBuffer = new int[prefabs];
		for (int i = 0; i < prefabs; i++) {
			pool.objectPrefabs[i] = Host.CreatePrefab("p" + i);
			pool.amountToBuffer[i] = buffer;
		}
		// Registers the prefabs and buffer sizes with the static EditorObjectPool, whose
		// amountToBuffer the pool tests then change before they call Start.
		EditorObjectPool.InitPrefabs(spawner);
		return spawner;
	}

	// A level as laid out in the editor: markers and pieces named like the prefabs.
	static GameObject Layout(string name, float startZ, float endZ, params (string prefab, Vector3 at)[] pieces)
	{
		GameObject level = Host.CreatePrefab(name);
		// The two markers bound the level along z; each piece is a child named after its prefab,
		// which is how UpdatePoolSizes matches p3 to slot 3.
		Build.Child(level, "LIMIT_MARKER_START", new Vector3(0, 0, startZ));
		Build.Child(level, "LIMIT_MARKER_END", new Vector3(0, 0, endZ));
		foreach (var piece in pieces)
			Build.Child(level, piece.prefab, piece.at);
		return level;
	}

	static void Save(GameObject level, int tier)
	{
		// The tier folder is created first; SerializeAtPath is given the tier path relative to
		// SerializedLevels, with a trailing slash.
		Directory.CreateDirectory(Levels + "Tier " + tier);
		SerializationManager.SerializeAtPath(SerializationManager.CreateSerializableLevel(level), "Tier " + tier + "/");
	}

	static LevelManager.Level Level(string name)
	{
		LevelManager.Level level = new LevelManager.Level();
		level.name = name;
		return level;
	}

	[Fact]
	public void Deserialize_MissingLevelThrows_AndMissingStructureReadsNull()
	{
		if (Directory.Exists("Assets/Resources/LevelStructure"))
			Directory.Delete("Assets/Resources/LevelStructure", true);

		// ThrowsAny also accepts subclasses of ArgumentException.
		Assert.ThrowsAny<ArgumentException>(() => SerializationManager.Deserialize("SerializedLevels/Tier 0/No Such Level"));
		Assert.Null(SerializationManager.LoadLevelStructure());
	}

	// tier 0 = {A}, tier 1 = {B}; sequences as given (empty ones are left out)
	static LevelSequencer Sequencer(bool randomize, params int[][] sequences)
	{
		// One prefab with no buffer, because only the sequencer and the LevelManager matter here.
		GameObject spawner = Spawner(1, 0);
		LevelSequencer sequencer = spawner.GetComponent<LevelSequencer>();
		for (int i = 0; i < sequences.Length; i++)
			typeof(LevelSequencer).GetField("sequence" + i).SetValue(sequencer, sequences[i]);
		sequencer.randomize = new bool[25];
		for (int i = 0; i < 25; i++)
			sequencer.randomize[i] = randomize;
		// One level per tier, matching the two single-level lists set below.
		Get<int[]>(sequencer, "numOfLevelsPerTier")[0] = 1;
		Get<int[]>(sequencer, "numOfLevelsPerTier")[1] = 1;
		sequencer.Start();
		LevelManager manager = spawner.AddComponent<LevelManager>();
		// Tier 0 holds only A and tier 1 only B, so each drawn name shows which tier an entry
		// asked for.
		manager.loadedLevelsList = new List<List<LevelManager.Level>> {
			new List<LevelManager.Level> { Level("A") }, new List<LevelManager.Level> { Level("B") }
		};
		return sequencer;
	}

	static string Names(List<LevelManager.Level> levels)
	{
		return string.Join(",", levels.ConvertAll(l => l.name));
	}

	[Fact]
	public void LevelSequenceForIndex_DrawsALevelOfEachEntrysTier_InOrder_SkippingEmptySequences()
	{
		// Sequence 1 is empty and is skipped, so index 1 yields sequence 2, {1, 1}, which gives
		// B,B.
		LevelSequencer sequencer = Sequencer(false, new[] { 0, 1, 0 }, new int[0], new[] { 1, 1 });

		Assert.Equal("A,B,A", Names(sequencer.LevelSequenceForIndex(0)));
		Assert.Equal("B,B", Names(sequencer.LevelSequenceForIndex(1)));
	}

	[Fact]
	public void LevelSequenceForIndex_PastTheLastSequence_RepeatsOneOfTheLast()
	{
		int[][] sequences = new int[10][];
		for (int i = 0; i < 10; i++)
			sequences[i] = new[] { 0 };
		sequences[9] = new[] { 1, 1 };
		LevelSequencer sequencer = Sequencer(false, sequences);

		// Index 40 lies past the ten sequences; only the last is {1, 1}, so B,B shows that the
		// last one is used.
		Assert.Equal("B,B", Names(sequencer.LevelSequenceForIndex(40)));
	}

	[Fact]
	public void LevelSequenceForIndex_Randomized_KeepsEveryDrawnLevelOnce()
	{
		LevelSequencer sequencer = Sequencer(true, new[] { 0, 1 });

		List<LevelManager.Level> levels = sequencer.LevelSequenceForIndex(0);
		// The draw is shuffled, so the names are sorted before they are compared.
		levels.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		Assert.Equal("A,B", Names(levels));
	}

	static TransformMemento Piece(string prefab, Vector3 at)
	{
		GameObject go = new GameObject(prefab);
		go.transform.position = at;
		return new TransformMemento(go.transform);
	}

	[Fact]
	public void GenerateUniqueLevelID_SameLayoutInAnyOrderSameId_MovedPieceOtherId()
	{
		// Three prefabs, so p1 and p2 resolve to pool indexes.
		Spawner(3, 0);
		TransformMemento a = Piece("p1", new Vector3(0, 0, 10)), b = Piece("p2", new Vector3(1.6f, 0, 40));
		TransformMemento moved = Piece("p2", new Vector3(1.6f, 0, 41)), other = Piece("p1", new Vector3(1.6f, 0, 40));

		int id = LevelManager.GenerateUniqueLevelID(new List<TransformMemento> { a, b });
		Assert.Equal(id, LevelManager.GenerateUniqueLevelID(new List<TransformMemento> { b, a }));
		// Moving one piece from z 40 to 41 changes the id, and so does swapping its prefab from p2
		// to p1 at the same spot.
		Assert.NotEqual(id, LevelManager.GenerateUniqueLevelID(new List<TransformMemento> { a, moved }));
		Assert.NotEqual(id, LevelManager.GenerateUniqueLevelID(new List<TransformMemento> { a, other }));
	}

	[Fact]
	public void Pool_ReusesReturnedObjects_TakesBackTheOldestWhenEmpty_AndOnlyPooledGivesNull()
	{
		Spawner(2, 2);
		// With prefab 1 buffered at zero, Start makes only p0's two copies.
		EditorObjectPool.amountToBuffer[1] = 0;
		EditorObjectPool.Start();
		EditorObjectPool.Start();   // fills once
		Assert.Equal(2, ChildCount(GameObject.Find("ObjectPool")));

		GameObject first = EditorObjectPool.GetObjectForType("p0", true, false);
		// A lookup by name and a lookup by index reach the same prefab 0.
		GameObject second = EditorObjectPool.GetObjectForIndex(0, true, false);
		Assert.True(first.active && second.active && first != second);
		Assert.Same(first, EditorObjectPool.GetObjectForIndex(0, true, false));   // none free: the oldest comes back
		EditorObjectPool.PoolObject(second);
		Assert.False(second.active);
		Assert.Same(second, EditorObjectPool.GetObjectForIndex(0, true, false));
		Assert.Null(EditorObjectPool.GetObjectForIndex(1, true, false));
		Assert.NotNull(EditorObjectPool.GetObjectForIndex(1, false, false));
		Assert.Null(EditorObjectPool.GetObjectForType("none", false, false));
	}

	[Fact]
	public void Pool_OnAppPauseDestroysFreeObjects_AndRecreatesThemOnResume()
	{
		Spawner(1, 3);
		EditorObjectPool.Start();
		GameObject used = EditorObjectPool.GetObjectForIndex(0, true, false);

		EditorObjectPool.DestroyInactivePoolObjects();
		// Object.Destroy takes effect at the end of a frame, so a frame runs before the count;
		// only the one copy in use survives.
		Host.Frame(Dt);
		Assert.Equal(1, ChildCount(GameObject.Find("ObjectPool")));
		EditorObjectPool.RecreateDestroyedObjects();
		Assert.Equal(3, ChildCount(GameObject.Find("ObjectPool")));
		// Recreating brings the pool back to its buffer of 3 and leaves the object in use active.
		Assert.True(used.active);
	}

	[Fact]
	public void ReturnOptimizedNPCCarIndex_GivesTheGroupMemberWithMostFreeCars()
	{
		// 137 prefabs, so indexes 21, 22 and 114 exist; only 22 (one copy) and 114 (two copies)
		// are buffered.
		Spawner(137, 0);
		EditorObjectPool.amountToBuffer[22] = 1;
		EditorObjectPool.amountToBuffer[114] = 2;
		EditorObjectPool.Start();

		// 21 maps to 114, which has the most copies; 22 comes back as itself although 114 has
		// more, and 5 comes back unchanged.
		Assert.Equal(114, EditorObjectPool.ReturnOptimizedNPCCarIndex(21));
		Assert.Equal(22, EditorObjectPool.ReturnOptimizedNPCCarIndex(22));
		Assert.Equal(5, EditorObjectPool.ReturnOptimizedNPCCarIndex(5));
	}

	[Fact]
	public void UpdatePoolValues_TwiceThePerLevelMaximum_SharedInsideNpcGroups()
	{
		// UpdatePoolSizes reads every saved tier, so earlier levels are cleared out first.
		if (Directory.Exists(Levels))
			Directory.Delete(Levels, true);
		GameObject spawner = Spawner(137, 0);
		Save(Layout("A", 0, 50, ("p3", Vector3.zero), ("p3", Vector3.one), ("p21", Vector3.zero)), 0);
		Save(Layout("B", 0, 50, ("p3", Vector3.zero), ("p114", Vector3.zero), ("p114", Vector3.one)), 1);

		UpdatePoolValues.UpdatePoolSizes();

		int[] sizes = spawner.GetComponent<RHPool>().amountToBuffer;
		// p3 appears twice in A and once in B; the larger count, 2, doubled gives 4.
		Assert.Equal(4, sizes[3]);
		Assert.Equal(6, sizes[21]);    // (1 + 2) x 2 for 21, 22, 23 and 114
		Assert.Equal(6, sizes[23]);
		Assert.Equal(0, sizes[115]);
	}
}
