// The missions' rules: MissionManager reading "RH Missions", Mission goals and completion, the active list
// topped up from the inactive queue, and missions.xml kept across launches.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	static MissionManager Parsed()
	{
		MissionManager missions = new MissionManager();
		missions.Start();
		return missions;
	}

	static Mission Make(Mission.MissionType type, bool singleRun, float distance = 0, int overtakes = 0)
	{
		// Every mission made here has index 1 and name "m"; only the type and goals differ.
		Mission.MissionConstructorParameter p = new Mission.MissionConstructorParameter(1, type, "m", singleRun);
		p.TraveledDistance = distance;
		p.Overtakes = overtakes;
		return new Mission(p);
	}

	[Fact]
	public void ParseMissionsCSV_FirstThreeRowsActive_RestQueuedInFileOrder_WithGoalsOfTheirType()
	{
		MissionManager missions = Parsed();

		Assert.Equal(new[] { 1, 2, 3 }, missions.activeMissions.ConvertAll(m => m.GetIndex()));
		Assert.Equal(4, missions.inactive[0].GetIndex());
		Mission bucks = missions.activeMissions[0];
		Assert.Equal(10, bucks.gBucksCollected);
		Assert.True(bucks.inASingleRun);
		Assert.Equal(1f, missions.activeMissions[1].gTraveledDistance);
		Assert.False(missions.activeMissions[1].inASingleRun);
		Assert.True(missions.activeMissions[2].gHasUsedNitro);

		// parsing again adds no mission already listed
		missions.parseMissionsCSV();
		Assert.Equal(3, missions.activeMissions.Count);
		// 24 rows in all: 3 active and 21 queued. Parsing again leaves both counts unchanged.
		Assert.Equal(21, missions.inactive.Count);
	}

	[Theory]
	[InlineData(49f, false, MissionStatus.Active)]      // one mile is 50 units
	[InlineData(0f, true, MissionStatus.Completed)]     // bought skip: forced
	public void CheckComplete_DistanceGoalCountsMilesOf50Units_OrForced(float driven, bool force, MissionStatus expected)
	{
		// A goal of 1 mile is 50 units, so 49 units falls short.
		Mission m = Make(Mission.MissionType.DriveNMiles, false, distance: 1);
		m.UpdateDistance(driven);

		Assert.Equal(expected, m.CheckComplete(force));
		m.EndRun();
		Assert.Equal(expected, m.CheckComplete(false)); // once completed it stays so
	}

	[Fact]
	public void CheckComplete_NullMissionNeverCompletes_EvenForced()
	{
		// The overtake goal is met, yet a Null mission stays active.
		Mission m = Make(Mission.MissionType.Null, false, overtakes: 1);
		m.UpdateOvertakes();

		Assert.Equal(MissionStatus.Active, m.CheckComplete(true));
	}

	[Fact]
	public void EndRun_ResetsCountersOnlyOfSingleRunMissions()
	{
		Mission single = Make(Mission.MissionType.Overtake, true, overtakes: 2);
		Mission total = Make(Mission.MissionType.Overtake, false, overtakes: 2);
		// Each gets 1 overtake, then EndRun, then 1 more. The single-run mission holds 1 of 2 and
		// the total one holds 2 of 2.
		foreach (Mission m in new[] { single, total }) {
			m.UpdateOvertakes();
			m.EndRun();
			m.UpdateOvertakes();
		}

		Assert.Equal(MissionStatus.Active, single.CheckComplete(false));
		Assert.Equal(MissionStatus.Completed, total.CheckComplete(false));
	}

	[Fact]
	public void Completed_LeaveTheActiveList_WhichIsToppedUpFromTheQueue()
	{
		MissionManager missions = Parsed();
		missions.UpdateDistance(50f);                 // mission 2: drive 1 mile
		missions.UpdateMissionsCompleted(true, 2);    // mission 3 skipped (bought)
		missions.UpdateMissionsCompleted();

		Assert.Equal(new[] { 2, 3 }, missions.completed.ConvertAll(m => m.GetIndex()));
		missions.ClearCompleteAndUpdateActiveMissions();
		// Missions 2 and 3 leave. The next two queued, 4 and 5, fill their places, so the queue
		// goes from 21 to 19.
		Assert.Equal(new[] { 1, 4, 5 }, missions.activeMissions.ConvertAll(m => m.GetIndex()));
		Assert.Equal(19, missions.inactive.Count);
		Assert.Contains("Drive 1 mile.", missions.GetDisplayableMissionNames());
	}

	[Fact]
	public void GetCurrentMissions_PadsToThreeWithNullMissions()
	{
		MissionManager missions = Parsed();
		// With the queue empty, nothing replaces the completed mission.
		missions.inactive.Clear();
		missions.UpdateMissionsCompleted(true, 0);
		missions.ClearCompleteAndUpdateActiveMissions();

		List<Mission> current = missions.GetCurrentMissions();
		Assert.Equal(3, current.Count);
		Assert.Equal(Mission.MissionType.Null, current[2].MType);
		// Only the returned list is padded; the active list itself keeps 2.
		Assert.Equal(2, missions.activeMissions.Count);
	}

	[Fact]
	public void MissionsXml_KeepsProgressAcrossLaunches_AndAnUnreadableOneStartsAfresh()
	{
		MissionAndAchievementManager first = MissionAndAchievementManager.Instance;
		first.UpdateMissionsCompleted(true, 0);
		first.ClearCompleteAndUpdateActiveMissions();

		// a new launch reads missions.xml
		System.Reflection.FieldInfo instance = typeof(MissionAndAchievementManager).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		// Clears the private static instance, so the next Instance reads missions.xml as a new
		// launch would.
		instance.SetValue(null, null);
		List<Mission> current = MissionAndAchievementManager.Instance.GetCurrentMissions();
		// Mission 1 was completed before, so the list starts at 2.
		Assert.Equal(new[] { 2, 3, 4 }, current.ConvertAll(m => m.GetIndex()));

		// a file it cannot read gives the first missions, which are written in its place
		File.WriteAllText(Path.Combine(persistent, "missions.xml"), "<");
		instance.SetValue(null, null);
		Assert.Equal(new[] { 1, 2, 3 }, MissionAndAchievementManager.Instance.GetCurrentMissions().ConvertAll(m => m.GetIndex()));
		Assert.Contains("Collect 10 bucks", File.ReadAllText(Path.Combine(persistent, "missions.xml")));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]                  // the optional "MissionCompleteSFX" is not in the scene
	public void ARunCompletesMissions_TheGameOverBoardReplacesThem(bool missionSound)
	{
		StartGame();
		if (!missionSound)
			GameObject.Find("MissionCompleteSFX").name = "Other Sound";
		Play();
		Input.touchCount = 1;
		Host.Frames(10, Dt);
		Input.touchCount = 0;
		// Past 80 units, which is more than one mile. Missions 2 and 3 are completed, and 4 and 5
		// replace them.
		for (int i = 0; i < 600 && Game.playerCarTransform.position.z < 80f; i++)
			Host.Frame(Dt);
		Die();
		WaitForGameOverMenu();
		// Gives the game over board time to swap in the new missions.
		Host.Frames(150, Dt);

		Assert.Equal(new[] { 1, 4, 5 }, MissionAndAchievementManager.Instance.GetCurrentMissions().ConvertAll(m => m.GetIndex()));
		Assert.Contains("Overtake 5 cars", File.ReadAllText(Path.Combine(persistent, "missions.xml")));
		Assert.Equal("", Errors);
	}

	[Fact]
	public void DistanceMissions_KeepCounting_AfterSwitchingCars()
	{
		StartGame();
		Profile.SetStat(PlayerProfile.StatType.OwnsCar, PlayerProfile.CarType.Leonardo, 1);
		Profile.RatedApp = true;         // no rating dialog at game over
		Play();                          // the first car drives off
		Tap("Pause Button");
		Host.Frames(5, Dt);
		Tap("Quit Run");
		Host.Frames(60, Dt);
		Game.rouletteControl.list.ScrollToItem(1, 0f);
		Host.Frames(10, Dt);
		Tap("1/ItemButton");             // the second car plays
		Host.Frames(60, Dt);
		Assert.Same(Game.playerCars[1], Game.playerCar);
		for (int i = 0; i < 600 && Game.playerCarTransform.position.z < 80f; i++)
			Host.Frame(Dt);
		Die();
		WaitForGameOverMenu();
		Host.Frames(150, Dt);

		// Distance driven with the second car still counts toward mission 2.
		Assert.DoesNotContain(2, MissionAndAchievementManager.Instance.GetCurrentMissions().ConvertAll(m => m.GetIndex()));   // "Drive 1 mile." done
		Assert.Equal("", Errors);
	}
}
