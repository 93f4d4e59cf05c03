// The host's part: the road's prefabs (RHPool), the placeholder levels laid out for the level
// tools, and the tools' menu commands run the way the Unity editor's menu would.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Road
{
	// RHPool's prefabs in pool-index order (the saved levels refer to these indexes).
	public static readonly string[] Names = {
		"road_grass", "bucks", "nitro", "cone_small", "roadblock_red", "sign", "Guard_rail",
		"Bridge_side", "barrier", "Ramp", "KillBox", "Truck", "Car_npc"
	};

	// RHPool.amountToBuffer: 3 times a level's most of each prefab, as up to 3 levels lie between the car and the road's end (`tool update-pool` gives 2 times).
	public static readonly int[] PoolSizes = { 6, 9, 3, 3, 3, 3, 6, 3, 3, 3, 3, 3, 6 };

	public static GameObject[] Prefabs()
	{
		GameObject[] prefabs = new GameObject[Names.Length];
		for (int i = 0; i < Names.Length; i++)
			prefabs[i] = Prefab(Names[i]);
		return prefabs;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = Host.CreatePrefab(name);
		switch (name) {
		case "road_grass":
			go.AddComponent<FixedObstacle>().staticObstacle = true;
			Build.Mesh(go);
			break;
		case "bucks":
			go.AddComponent<Obstacle>();
			go.AddComponent<BuckCollision>();
			Build.Box(go, Vector3.one);
			Build.Sound(go, "Coin", 0.3f);
			Build.Mesh(Build.Child(go, "Coin"));
			Build.Anim(go.transform.Find("Coin").gameObject, 1f, "coinRotate");
			Build.Anim(Build.Child(go, "Pickup"), 0.5f, "coinpickup");
			break;
		case "nitro":
			go.AddComponent<Obstacle>();
			GameObject can = Build.Child(go, "Nitro Can");
			can.AddComponent<NitroCollision>();
			Build.Box(can, Vector3.one);
			Build.Mesh(can);
			Build.Sound(can, "Nitro Pickup", 0.5f);
			break;
		case "cone_small":
		case "roadblock_red":
		case "sign":
			go.tag = name == "cone_small" ? "CONE" : name == "sign" ? "SIGN" : "ROADBLOCK";
			go.AddComponent<CosmeticObstacle>();
			go.AddComponent<CosmeticCollision>().isParent = true;
			go.AddComponent<Rigidbody>().isKinematic = true;
			Build.Box(go, Vector3.one);
			Build.Mesh(go);
			Build.Sound(go, name, 0.5f);
			break;
		case "Guard_rail":
			go.AddComponent<FixedObstacle>().staticObstacle = true;
			Build.Box(go, new Vector3(0.3f, 1f, 50f));
			Build.Mesh(go);
			break;
		case "Bridge_side":
		case "barrier":
			if (name == "barrier")
				go.AddComponent<StrongObstacle>().staticObstacle = true;
			else {
				go.tag = "ROAD_SIDE_BRIDGE";
				go.AddComponent<FixedObstacle>().staticObstacle = true;
			}
			go.AddComponent<FixedCollision>().isParent = true;
			Build.Box(go, new Vector3(2f, 2f, 2f));
			Build.Mesh(go);
			Build.Sound(go, name, 0.5f);
			break;
		case "Ramp":
			go.AddComponent<FixedObstacle>().staticObstacle = true;
			go.AddComponent<RampCollision>();
			Build.Box(go, new Vector3(3f, 1f, 6f));
			Build.Mesh(go);
			Build.Sound(go, "Ramp", 0.5f);
			break;
		case "KillBox":
			go.AddComponent<Obstacle>().staticObstacle = true;
			go.AddComponent<KillBoxCollision>();
			Build.Box(go, new Vector3(10f, 2f, 10f));
			break;
		case "Truck":
		case "Car_npc":
			go.tag = "NPCCAR";
			go.AddComponent<SimpleNpcCar>().cruiseVelocity = name == "Truck" ? 15f : 20f;
			go.AddComponent<NpcProperties>();
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.mass = name == "Truck" ? 5000f : 1200f;
			body.useGravity = false;
			Build.Box(go, name == "Truck" ? new Vector3(2.5f, 3f, 8f) : new Vector3(2f, 1.4f, 4f));
			Build.Mesh(go);
			Build.Sound(go, name + " Engine", 2f);
			Build.Anim(Build.Child(go, "Blinkers"), 0.5f, "SteerLeft", "SteerRight");
			break;
		}
		MeshRenderer mesh = go.GetComponentInChildren<MeshRenderer>();
		if (mesh != null)
			go.GetComponent<Obstacle>().mesh = mesh.transform;
		return go;
	}

	// ---- placeholder levels (what a level designer laid out in the editor) ----

	class Piece
	{
		public string name;
		public Vector3 position;
		public int lane;
		public Piece(string name, float x, float y, float z) { this.name = name; position = new Vector3(x, y, z); }
	}

	static Piece P(string name, float x, float y, float z) { return new Piece(name, x, y, z); }

	static Piece Npc(string name, float x, float z, int lane)
	{
		Piece piece = new Piece(name, x, 0f, z);
		piece.lane = lane;
		return piece;
	}

	// tier -> levels (name -> pieces); every level runs from z 0 to z 100 on two road pieces
	static Dictionary<string, Piece[]>[] Layouts()
	{
		Dictionary<string, Piece[]> tier0 = new Dictionary<string, Piece[]>();
		tier0["Open Road"] = new Piece[] {
			P("road_grass", 0, 0, 0), P("road_grass", 0, 0, 50), P("Guard_rail", -7, 0, 0), P("Guard_rail", 7, 0, 50),
			P("bucks", 1.6f, 0.5f, 20), P("bucks", 1.6f, 0.5f, 25), P("bucks", 1.6f, 0.5f, 30),
			P("nitro", -1.6f, 0.5f, 60), P("cone_small", 4.8f, 0, 80)
		};
		tier0["Signs"] = new Piece[] {
			P("road_grass", 0, 0, 0), P("road_grass", 0, 0, 50), P("sign", 6, 0, 30), P("roadblock_red", -4.8f, 0, 45),
			P("bucks", -1.6f, 0.5f, 65), P("bucks", -1.6f, 0.5f, 70), P("Ramp", 1.6f, 0, 90),
			P("nitro", -1.6f, 0.5f, 15)
		};
		Dictionary<string, Piece[]> tier1 = new Dictionary<string, Piece[]>();
		tier1["Traffic"] = new Piece[] {
			P("road_grass", 0, 0, 0), P("road_grass", 0, 0, 50), Npc("Truck", -1.6f, 40, 3), Npc("Car_npc", 4.8f, 70, 0),
			Npc("Car_npc", 1.6f, 90, 0), P("bucks", 1.6f, 0.5f, 55), P("nitro", 4.8f, 0.5f, 30)
		};
		tier1["Bridge"] = new Piece[] {
			P("road_grass", 0, 0, 0), P("road_grass", 0, 0, 50), P("Bridge_side", -7, 0, 50), P("barrier", 4.8f, 0, 60),
			P("KillBox", 15, 0, 50), Npc("Car_npc", 1.6f, 20, 2), P("bucks", -1.6f, 0.5f, 80),
			P("nitro", -1.6f, 0.5f, 40)
		};
		return new Dictionary<string, Piece[]>[] { tier0, tier1 };
	}

	// The layout as the editor's scene holds it: a level object, its pieces named as their prefabs, and the limit markers.
	static GameObject Layout(string name, Piece[] pieces)
	{
		GameObject level = Host.CreatePrefab(name);
		Build.Child(level, "LIMIT_MARKER_START", Vector3.zero);
		Build.Child(level, "LIMIT_MARKER_END", new Vector3(0f, 0f, 100f));
		foreach (Piece piece in pieces) {
			GameObject go = Build.Child(level, piece.name, piece.position);
			if (piece.name == "Truck" || piece.name == "Car_npc") {
				go.tag = "NPCCAR";
				NpcProperties npc = go.AddComponent<NpcProperties>();
				npc.goToLane = piece.lane;
				npc.cruiseVelocity = piece.name == "Truck" ? 15f : 20f;
			}
		}
		return level;
	}

	// ---- the level tools' menu ----

	public static string Tool(string[] args)
	{
		GameObject spawner = GameObject.Find("LevelSpawner");
		if (spawner == null) {
			// as in the editor with the level open
			spawner = (GameObject)Object.Instantiate(Resources.Load("LevelSpawner"));
			spawner.name = "LevelSpawner";
		}
		EditorObjectPool.InitPrefabs(spawner);
		string levelsPath = Application.dataPath + "/Resources/SerializedLevels/";
		switch (args.Length > 0 ? args[0] : "") {
		case "save-levels":
			Dictionary<string, Piece[]>[] tiers = Layouts();
			int saved = 0;
			for (int tier = 0; tier < tiers.Length; tier++) {
				Directory.CreateDirectory(levelsPath + "Tier " + tier);
				foreach (KeyValuePair<string, Piece[]> level in tiers[tier]) {
					GameObject layout = Layout(level.Key, level.Value);
					SerializationManager.SerializeAtPath(SerializationManager.CreateSerializableLevel(layout), "Tier " + tier + "/");
					Object.DestroyImmediate(layout);
					saved++;
				}
			}
			return "saved " + saved + " levels under " + levelsPath;
		case "update-structure":
			Directory.CreateDirectory(Application.dataPath + "/Resources/LevelStructure");
			UpdateLevelStructure.UpdateStructure();
			LevelStructure structure = SerializationManager.LoadLevelStructure();
			string tiersText = "";
			foreach (TierMemento tier in structure.tiers)
				tiersText += " " + tier.numLevels;
			return "level structure: " + structure.tiers.Count + " tiers, levels per tier:" + tiersText;
		case "update-pool":
			UpdatePoolValues.UpdatePoolSizes();
			UpdatePoolValues.PrintPrefabsStats();
			return "pool sizes (amountToBuffer): " + string.Join(", ", spawner.GetComponent<RHPool>().amountToBuffer);
		case "level-ids":
			// the game's own method logs each distinct layout's id
			UpdatePoolValues.PrintLevelIds();
			return "";
		case "spawn":
			// e.g. "tool spawn Tier 0/Open Road": lays a saved level out in the scene, as the editor's load command
			string levelPath = "SerializedLevels/" + string.Join(" ", args, 1, args.Length - 1);
			List<string> before = Laid("ObjectPool");
			SerializationManager.DeserializeAndSpawn(levelPath, false);
			return "spawned " + levelPath + ":" + string.Concat(Laid("ObjectPool", before));
		case "place":
			// e.g. "tool place 3 1.6 40": the level editor places a pooled object by type (ObjectPool2), or "tool place road 0 50"
			if (ObjectPool2.instance == null) {
				// set up like a scene object: fields first, then it wakes and fills its pool
				GameObject editorPool = new GameObject("Editor Pool");
				editorPool.active = false;
				ObjectPool2 pool = editorPool.AddComponent<ObjectPool2>();
				pool.objectPrefabs = spawner.GetComponent<RHPool>().objectPrefabs;
				pool.amountToBuffer = new int[0];
				editorPool.active = true;
			}
			Vector3 position = new Vector3(float.Parse(args[2]), 0f, float.Parse(args[3]));
			List<string> was = Laid("ObjectPool2");
			if (args[1] == "road")
				SpawnObject.SpawnRoadWithTypeAtPosition(RoadType.Road_grass, position);
			else
				SpawnObject.SpawnObjectWithTypeAtPosition((ObstacleType)int.Parse(args[1]), position);
			return "placed " + args[1] + " at " + position + ":" + string.Concat(Laid("ObjectPool2", was));
		}
		return "tool commands: save-levels | update-structure | update-pool | level-ids | spawn <Tier N/level> | place <index|road> <x> <z>";
	}

	// " name@place" of each shown object under a pool's root object, less those shown before.
	static List<string> Laid(string root, List<string> before = null)
	{
		List<string> laid = new List<string>();
		foreach (Transform t in Program.Pooled(root))
			if (t.gameObject.active)
				laid.Add(" " + t.name + "@" + t.position);
		if (before != null)
			before.ForEach(s => laid.Remove(s));
		return laid;
	}
}
