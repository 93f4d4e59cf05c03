// The rules the shop jobs (11-13) and the run (3, 7) rest on: PlayerProfile kept in PlayerPrefs,
// ProductList read from its file, InAppSetup turning bought levels into the run's values.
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
		profile.EarnedBucks(-1000);
		profile.SetStat(PlayerProfile.StatType.OwnsCar, PlayerProfile.CarType.Manero, 1);
		profile.SetStat(PlayerProfile.StatType.Life_Increase, 2);
		profile.secondChances = 1;
		profile.Highscore = 777;
		profile.ShowAds = false;
		profile.forceCompleteMission[1] = true;
		profile.SaveEverythingToDisk();

		Host.Reset();
		PlayerProfile again = NewProfile();

		Assert.Equal(4000, again.Bucks);
		Assert.True(again.PurchasedAnyCar());
		Assert.Equal(2, again.GetStat(PlayerProfile.StatType.Life_Increase));
		Assert.Equal(1, again.GetStat(PlayerProfile.StatType.Second_Chance));
		Assert.Equal(777, again.Highscore);
		Assert.False(again.ShowAds);
		Assert.Equal(new[] { false, true, false }, again.forceCompleteMission);
	}

	[Fact]
	public void ParseCSV_ReadsUpgradeLevels_Cars_AndBucksPacksSmallestFirst()
	{
		ProductList.Instance.parseCSV();
		ProductList.Instance.parseCSV();
		var products = ProductList.Instance.productsDictionary;

		ProductList.ProductWithLevels life = (ProductList.ProductWithLevels)products[InAppHelper.Product.Life_Increase];
		Assert.Equal(5, life.levelsProducts.Count);
		Assert.False(life.levelsProducts[0].relative);
		Assert.Equal(10000f, ((ProductList.SimpleProduct)products[InAppHelper.Product.Car10_Cameron]).price);
		float last = 0;
		foreach (var p in products)
			if (p.Key.ToString().Contains("Bucks")) {
				float effect = ((ProductList.SimpleProduct)p.Value).effect;
				Assert.True(effect > last);
				last = effect;
			}
		Assert.Equal(420000f, last);
	}

	[Theory]
	[InlineData(0, 3, 50f, 100f, 1)]      // nothing bought: the car's own values
	[InlineData(2, 5, 55f, 140f, 2)]      // level 2: lives replaced (5), speed x1.1, nitro x1.4; double coins
	public void InAppSetup_TurnsBoughtLevelsIntoTheRunsValues(int level, int lives, float turbo, float maxNitro, int buckValue)
	{
		PlayerProfile profile = NewProfile();
		ProductList.Instance.parseCSV();
		profile.SetStat(PlayerProfile.StatType.Life_Increase, level);
		profile.SetStat(PlayerProfile.StatType.Nitro_Speed_Bonus, level);
		profile.SetStat(PlayerProfile.StatType.Max_Nitro_Size_Bonus, level);
		profile.coinsValueLevel = level / 2;

		Assert.Equal(lives, InAppSetup.Instance.SetupInitialLives(3));
		Assert.Equal(turbo, InAppSetup.Instance.SetupTurboVelocity(50f), 3);
		Assert.Equal(maxNitro, InAppSetup.Instance.SetupMaxNitro(100f), 3);
		profile.CollectedBucks();
		Assert.Equal(buckValue, profile.Bucks);
	}
}
