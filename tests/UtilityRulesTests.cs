// Rules of the classes that stand alone: the car stats file (Utilities.ParseCarStats) and the
// analytics buckets (GoogleAnalytics.TrackInterval).
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UtilityRulesTests : GameTest
{
	[Fact]
	public void ParseCarStats_ReadsRowsAfterTheCostHeader_NormalisesNumbers_AndStopsAfterCameron()
	{
		// Nine cars come before Cameron, each with a zero cost and ones for every stat.
		string[] cars = { "Marcatto", "Leonardo", "RatRod", "Manero", "Lully", "DeVille", "Sasha56", "WatsonWeiller", "LittleAnnie" };
		// A title line, then the header with Cost; only rows after that header are read.
		List<string> lines = new List<string> { "Car stats,,,,,,", "Name,Long Name,Cost,Life,Max Speed,Nitro,Handling" };
		foreach (string car in cars)
			lines.Add(car + "," + car + " Long,0,1,1,1,1");
		// Leading zeros check the normalising: "0100000" must come out as "100000" and "05" as
		// "5".
		lines.Add("Cameron,Cameron GT,0100000,05,4,3,2");
		// A row after Cameron that must be ignored; if it were read, Marcatto's long name would
		// change.
		lines.Add("Marcatto,After Cameron,9,9,9,9,9");
		// Overwrites the stats file in Resources that ParseCarStats reads.
		File.WriteAllLines(Path.Combine(Application.dataPath, "Resources", "RoadHog_CarStats.txt"), lines);

		var stats = Utilities.Instance.ParseCarStats();

		// Ten entries: the nine cars plus Cameron.
		Assert.Equal(10, stats.Count);
		Assert.Equal("Marcatto Long", stats[PlayerProfile.CarType.Marcatto][Utilities.CarStat.LongName]);
		var cameron = stats[PlayerProfile.CarType.Cameron];
		Assert.Equal("100000", cameron[Utilities.CarStat.Cost]);
		Assert.Equal("5", cameron[Utilities.CarStat.Life]);
		Assert.Equal("2", cameron[Utilities.CarStat.Handling]);
		// The Name column is not kept as a stat.
		Assert.False(cameron.ContainsKey(Utilities.CarStat.Name));
	}

	[Theory]
	[InlineData(100f, "Less than or equal to 100")]
	[InlineData(101f, "Less than or equal to 350")]
	[InlineData(10100f, "Less than or equal to 10100")]
	[InlineData(10101f, "More than 10100")]
	public void TrackInterval_SendsOneEvent_ForTheFirstBucketHoldingTheValue_OrMoreThanTheEnd(float value, string bucket)
	{
		GoogleAnalytics analytics = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();

		// Buckets start at 100 and step by 250 up to 10100: 101 falls in the 350 bucket (100 +
		// 250), and 10100 is 100 + 40 × 250.
		analytics.TrackInterval(value, "High Score", 100, 10100, 250);   // as OnApplicationQuit does for a new high score

		// Exactly one event is sent, with the value cast to int as its last field.
		Assert.Equal(new[] { "High Score / " + bucket + " /  / " + (int)value }, GoogleAnalyticsFacade.events);
	}
}
