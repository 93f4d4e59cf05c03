// The rules the shop and the run rest on: PlayerProfile kept in PlayerPrefs,
// InAppSetup turning bought levels into the run's values.
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	static PlayerProfile NewProfile()
	{
		return new GameObject("GameManager").AddComponent<PlayerProfile>();
	}

	[Fact]
	public void SaveEverythingToDisk_IsReadBackByTheNextLaunch()
	{
		PlayerProfile profile = NewProfile();
		profile.EarnedBucks(5000);
		profile.Highscore = 777;
		profile.ShowAds = false;
		profile.forceCompleteMission[1] = true;
		profile.SaveEverythingToDisk();

		Host.Reset();
		PlayerProfile again = NewProfile();

		Assert.Equal(5000, again.Bucks);
		Assert.Equal(777, again.Highscore);
		Assert.False(again.ShowAds);
		Assert.Equal(new[] { false, true, false }, again.forceCompleteMission);
	}

	[Fact]
	public void InAppSetup_TurnsBoughtLevelsIntoTheRunsValues()
	{
		PlayerProfile profile = NewProfile();
		ProductList.Instance.parseCSV();
		profile.SetStat(PlayerProfile.StatType.Nitro_Speed_Bonus, 2);
		profile.SetStat(PlayerProfile.StatType.Max_Nitro_Size_Bonus, 2);

		Assert.Equal(55f, InAppSetup.Instance.SetupTurboVelocity(50f), 3);      // level 2 scales: speed x1.1, nitro x1.4
		Assert.Equal(140f, InAppSetup.Instance.SetupMaxNitro(100f), 3);
	}
}
