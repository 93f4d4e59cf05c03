// Achievements and combined meshes: both are started by a caller's call.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Uses GameTest only for its fresh engine, reset statics, temp folder and Get helper; none of
/// these tests loads a scene or runs a frame.
/// </summary>
public class AchievementAndMeshTests : GameTest
{
	/// <summary>
	/// Reads the private list field named by list through GameTest.Get, which throws if neither the
	/// type nor a base type has it, and keeps each entry's achievementType in list order, so a
	/// whole list compares in one Assert.Equal.
	/// </summary>
	static List<AchievementType> Types(AchievementManager manager, string list)
	{
		return Get<List<Achievement>>(manager, list).ConvertAll(a => a.achievementType);
	}

	[Fact]
	public void CheckAchievements_UnlocksEveryMetTierOfAChain_AndQueuesTheNext()
	{
		// The distance is in PlayerPrefs before the manager is built and started, and the asserts
		// below show 30000 meets Distance25000 but not Distance50000.
		PlayerPrefs.SetFloat("TotalTraveledDistance", 30000f);
		AchievementManager manager = new AchievementManager();
		manager.Start();
		// Set after Start, so nothing Start loads overwrites it; 300 meets the 100 and 250
		// overtake tiers but not 500.
		manager.TotalOvertakes = 300;

		manager.CheckAchievements();
		Assert.Equal(3, Get<List<Achievement>>(manager, "achieved").Count);   // one call: the entry after a removed one is checked too
		// The second call unlocks nothing more: achieved still holds the same three, so a repeat
		// check neither adds duplicates nor moves past the queued tiers.
		manager.CheckAchievements();

		Assert.Equal(new[] { AchievementType.Distance25000, AchievementType.Overtake100, AchievementType.Overtake250 },
			Types(manager, "achieved"));
		// The pending list now holds the next tier of each advanced chain (Distance50000,
		// Overtake500) beside the untouched BulletTime50 and CloseShave100.
		Assert.Equal(new[] { AchievementType.BulletTime50, AchievementType.CloseShave100, AchievementType.Distance50000, AchievementType.Overtake500 },
			Types(manager, "achievements"));
	}

	[Fact]
	public void WriteManagerToDisk_KeepsTheTotalsForTheNextManager()
	{
		AchievementManager manager = new AchievementManager();
		// The distance is set directly, while each Update call adds once, so the expected 500,
		// three 1s and 2.5 below come from these single calls.
		manager.TotalTraveledDistance = 1234f;
		manager.UpdateDistanceAtFullSpeed(500f);
		manager.UpdateOvertakes();
		manager.UpdateBulletTimes();
		manager.UpdateCloseShaves();
		manager.UpdateAirTime(2.5f);
		manager.TotalSeconds = 60f;
		manager.TotalBucks = 70;
		// The only save in this test; the second manager is never started, yet reads all eight
		// totals back.
		manager.WriteManagerToDisk();

		AchievementManager next = new AchievementManager();
		Assert.Equal((1234f, 500f, 1, 1, 1, 60f, 2.5f, 70), (next.TotalTraveledDistance, next.TotalFullSpeedTraveledDistance,
			next.TotalOvertakes, next.TotalBulletTimes, next.TotalCloseShaves, next.TotalSeconds, next.TotalAirTime, next.TotalBucks));
	}

	[Fact]
	public void CombineMeshes_PlacesEachInstanceByItsTransform_AndShiftsItsTriangles()
	{
		GameObject go = new GameObject("Level Mesh");
		go.AddComponent<MeshFilter>();
		LevelMeshCombiner.MeshInstance[] quads = {
			Program.Quad(Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one), Color.red),
			Program.Quad(Matrix4x4.TRS(new Vector3(0, 0, 50), Quaternion.identity, new Vector3(2, 1, 1)), Color.red),
			Program.Quad(Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 45, 0), Vector3.one), Color.red)
		};
		quads[2].transform.m00 *= 2; quads[2].transform.m02 *= 2;   // turned 45 degrees under a parent scaled (2, 1, 1)

		new MeshData(12, 18).CombineMeshes(go, quads);

		Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
		// The second quad's third corner: scaled by (2, 1, 1) and moved by (0, 0, 50) it lands at
		// (2, 0, 51), so that corner lies at (1, 0, 1) in the quad's own space.
		Assert.Equal(new Vector3(2, 0, 51), mesh.vertices[6]);
		// The second quad's indices are shifted by its first vertex, 4: its own 0, 2, 1, 0, 3, 2
		// come out as 4, 6, 5, 4, 7, 6.
		Assert.Equal(new[] { 4, 6, 5, 4, 7, 6 }, mesh.triangles[6..12]);
		Assert.Equal(Vector3.up, mesh.normals[5]);          // scaled, then made unit length again
		Assert.Equal(-1f, mesh.tangents[7].w);
		Vector4 t = mesh.tangents[9];
		// Compared with Vector3's ==, which allows a squared difference just under 1e-10, because
		// the turned and scaled values carry float rounding.
		Assert.True(new Vector3(t.x, t.y, t.z) == (mesh.vertices[9] - mesh.vertices[8]).normalized, "the tangent runs along the quad's edge");
		// The UV of vertex 6 stays (1, 1) although its quad is scaled (2, 1, 1), so UVs are copied
		// per vertex without the transform.
		Assert.Equal(new Vector2(1, 1), mesh.uv[6]);
		Assert.Equal(Color.red, mesh.colors[7]);
	}
}
