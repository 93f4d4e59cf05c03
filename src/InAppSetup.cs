/*
 * Computes run-start values from the upgrade levels stored in the player profile: nitro speed,
 * nitro capacity, lives, mileage bonus, close-shave and landing bonuses, and coin value. Each
 * Setup method reads a level. Level 0 returns the base value. Otherwise the entry at index level-1
 * of that product's level table either scales the base, when marked relative, or replaces it.
 */
using UnityEngine;
public class InAppSetup 
{
	private static InAppSetup instance;
	private InAppSetup ()
	{
		// The profile is captured once, when the singleton is first built, and reused by every
		// method.
		profileScript = PlayerProfile.Instance;
	}
	public static InAppSetup Instance
	{
		get {
			if (instance == null) {
				instance = new InAppSetup();
			}		
			return instance;
		}
	}
	PlayerProfile profileScript;

	public float SetupTurboVelocity(float baseVelocity)
	{
		int prod = profileScript.GetStat(PlayerProfile.StatType.Nitro_Speed_Bonus);
		float velocity = 0;
		if (prod == 0)
		{
			velocity = baseVelocity;

		} else {
			// The cast assumes this product is stored as ProductWithLevels. A level higher than
			// the table length would index past its end.
			ProductList.ProductWithLevels p = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[InAppHelper.Product.Nitro_Speed_Bonus];
			if (p.levelsProducts[prod-1].relative)
			{
				// For example, level 2 with a relative effect of 1.2 turns a base of 50 into 60. A
				// non-relative effect of 70 returns 70 regardless of the base.
				velocity = baseVelocity * p.levelsProducts[prod-1].effect;
			} else {
				velocity = p.levelsProducts[prod-1].effect;
			}
		}
		return velocity;
	}

	public float SetupMaxNitro(float baseMaxNitro)
	{
		int prod = profileScript.GetStat(PlayerProfile.StatType.Max_Nitro_Size_Bonus);
		float maxNitro = 0;
		if (prod == 0)
		{
			maxNitro = baseMaxNitro;
		} else {
			ProductList.ProductWithLevels p = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[InAppHelper.Product.Max_Nitro_Size_Bonus];
			if (p.levelsProducts[prod-1].relative)
			{
				maxNitro = baseMaxNitro * p.levelsProducts[prod-1].effect;
			} else {
				maxNitro = p.levelsProducts[prod-1].effect;
			}
		}
		return maxNitro;
	}

	public int SetupInitialLives(int baseInitialLives)
	{
		int prod = profileScript.GetStat(PlayerProfile.StatType.Life_Increase);
		int lives = 0;
		if (prod == 0)
		{
			lives = baseInitialLives;
		} else {
			ProductList.ProductWithLevels p = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[InAppHelper.Product.Life_Increase];
			if (p.levelsProducts[prod-1].relative)
			{
				// Relative lives round up: 3 × 1.5 = 4.5 gives 5.
				lives = Mathf.CeilToInt(baseInitialLives * p.levelsProducts[prod-1].effect);
			} else {
				lives = (int)p.levelsProducts[prod-1].effect;
			}
		}
		return lives;
	}

	public float SetupMileageBonus(float baseMilesBonus)
	{
		int prod = profileScript.GetStat(PlayerProfile.StatType.Mileage_Bonus);
		float milesBonus = 0;
		if (prod == 0)
		{
			milesBonus = baseMilesBonus;
		} else {
			ProductList.ProductWithLevels p = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[InAppHelper.Product.Mileage_Bonus];
			if (p.levelsProducts[prod-1].relative)
			{
				milesBonus = baseMilesBonus * p.levelsProducts[prod-1].effect;
			} else {
				milesBonus = p.levelsProducts[prod-1].effect;
			}
		}
		return milesBonus;
	}
					
	public int SetupCloseShaveBonus(float baseCloseShaveBonus)
	{
		int prod = profileScript.GetStat(PlayerProfile.StatType.Close_Shave_Bonus);
		int closeShaveBonus = 0;
		if (prod == 0)
		{
			closeShaveBonus = (int)baseCloseShaveBonus;
		} else {
			ProductList.ProductWithLevels p = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[InAppHelper.Product.Close_Shave_Bonus];
			if (p.levelsProducts[prod-1].relative)
			{
				// Bonuses are truncated toward zero: 7 × 1.5 = 10.5 gives 10. The level-0 path
				// also truncates the float base.
				closeShaveBonus = (int)( baseCloseShaveBonus * p.levelsProducts[prod-1].effect );
			} else {
				closeShaveBonus = (int)p.levelsProducts[prod-1].effect;
			}
		}
		return closeShaveBonus;
	}

	public int SetupNiceLandingBonus(float baseNiceLandingBonus)
	{
		int prod = profileScript.GetStat(PlayerProfile.StatType.Jump_Bonus);
		int niceLandingBonus = 0;
		if (prod == 0)
		{
			niceLandingBonus = (int)baseNiceLandingBonus;
		} else {
			ProductList.ProductWithLevels p = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[InAppHelper.Product.Jump_Bonus];
			if (p.levelsProducts[prod-1].relative)
			{
				niceLandingBonus = (int)( baseNiceLandingBonus * p.levelsProducts[prod-1].effect );
			} else {
				niceLandingBonus = (int)p.levelsProducts[prod-1].effect;
			}
		}
		return niceLandingBonus;
	}

	/// <summary>
	/// The coin multiplier is the stored level plus one, so level 0 yields 1 and level 1 yields 2.
	/// </summary>
	public int SetupBucksValue()
	{
			return PlayerProfile.Instance.coinsValueLevel + 1;
	}
}
