using UnityEngine;

/// <summary>
/// The player's saved stats: bucks, upgrade levels, owned cars, high score and settings. It sits on
/// the GameManager object, loads from PlayerPrefs when it wakes and writes back in
/// SaveEverythingToDisk, also when the application pauses or quits.
/// </summary>
public class PlayerProfile : MonoBehaviour {
	
	/// <summary>
	/// 0 to 12 have the numbers of the same InAppHelper.Product members, so a product is cast
	/// straight to its stat. Owns_Subscription_Cars has the number of Subscription_Cars.
	/// </summary>
	public enum StatType {
		Close_Shave_Bonus,
		Jump_Bonus,
		Life_Increase,
		Mileage_Bonus,
		Money_Bonus,
		Nitro_Speed_Bonus,
		Max_Nitro_Size_Bonus,
		Double_Coins_Value,
		Head_Start,
		Second_Chance,
		Skip_Mission_1,
		Skip_Mission_2,
		Skip_Mission_3,
		Owns_Subscription_Cars,
		OwnsCar,
		Bucks
	}
	
	/// <summary>
	/// The cars in product order: CarType n is InAppHelper.Product n + 14.
	/// </summary>
	public enum CarType {
		Marcatto,
		Leonardo,
		RatRod,
		Manero,
		Lully,
		DeVille,
		Sasha56,
		WatsonWeiller,
		LittleAnnie,
		Cameron
	}
	
	public const string BCFAdsAppId = "YOUR_ADS_APP_ID";
	public const string BRAVERIAAdsAppId = BCFAdsAppId;
	
	private static PlayerProfile instance;
	
	/// <summary>
	/// Usable before this component's Awake: it finds the profile on the "GameManager" object and
	/// loads it. Null when there is no GameManager object.
	/// </summary>
	public static PlayerProfile Instance {
		get {
			if (instance == null) {
				GameObject manager = GameObject.Find("GameManager");
				if (manager != null) {
					instance = manager.GetComponent<PlayerProfile>();
					if (!instance.loaded) {
						instance.LoadEverythingFromDisk();
					}
				}
			}
			return instance;
		}
	}
	
	private bool loaded = false;
	
	// One value per StatType; the OwnsCar slot is unused, cars are kept in ownsCar.
	private int[] stats = new int[(int)StatType.Bucks + 1];
	private int[] ownsCar = new int[(int)CarType.Cameron + 1];
	
	/// <summary>
	/// Skip flags for the three current mission slots.
	/// </summary>
	public bool[] forceCompleteMission = new bool[3];
	
	public int Highscore;
	public bool ShowAds = true;
	public bool RatedApp = false;
	
	public int Bucks {
		get { return stats[(int)StatType.Bucks]; }
		set { stats[(int)StatType.Bucks] = value; }
	}
	
	public int ownsSubscriptionCars {
		get { return stats[(int)StatType.Owns_Subscription_Cars]; }
		set { stats[(int)StatType.Owns_Subscription_Cars] = value; }
	}
	
	public int coinsValueLevel {
		get { return stats[(int)StatType.Double_Coins_Value]; }
		set { stats[(int)StatType.Double_Coins_Value] = value; }
	}
	
	public int secondChances {
		get { return stats[(int)StatType.Second_Chance]; }
		set { stats[(int)StatType.Second_Chance] = value; }
	}
	
	void Awake () {
		instance = this;
		if (!loaded) {
			LoadEverythingFromDisk();
		}
	}
	
	public int GetStat (StatType stat) {
		return stats[(int)stat];
	}
	
	public int GetStat (StatType stat, CarType car) {
		if (stat == StatType.OwnsCar) {
			return ownsCar[(int)car];
		}
		return GetStat(stat);
	}
	
	public void SetStat (StatType stat, int value) {
		stats[(int)stat] = value;
	}
	
	public void SetStat (StatType stat, CarType car, int value) {
		if (stat == StatType.OwnsCar) {
			ownsCar[(int)car] = value;
		} else {
			SetStat(stat, value);
		}
	}
	
	/// <summary>
	/// Adds bucks; a negative amount takes them back.
	/// </summary>
	public void EarnedBucks (int bucks) {
		Bucks += bucks;
	}
	
	/// <summary>
	/// One buck picked up on the road, worth its current value (2 with double coins).
	/// </summary>
	public void CollectedBucks () {
		Bucks += InAppSetup.Instance.SetupBucksValue();
	}
	
	/// <summary>
	/// True when any car but the first, which everyone owns, was bought.
	/// </summary>
	public bool PurchasedAnyCar () {
		for (int i = 1; i < ownsCar.Length; i++) {
			if (ownsCar[i] > 0) {
				return true;
			}
		}
		return false;
	}
	
	void LoadEverythingFromDisk () {
		for (int i = 0; i < stats.Length; i++) {
			if (i != (int)StatType.OwnsCar) {
				stats[i] = PlayerPrefs.GetInt(((StatType)i).ToString());
			}
		}
		for (int i = 0; i < ownsCar.Length; i++) {
			ownsCar[i] = PlayerPrefs.GetInt("OwnsCar_" + ((CarType)i).ToString());
		}
		// The first car is always owned.
		ownsCar[0] = 1;
		for (int i = 0; i < forceCompleteMission.Length; i++) {
			forceCompleteMission[i] = PlayerPrefs.GetInt("ForceCompleteMission_" + i) == 1;
		}
		Highscore = PlayerPrefs.GetInt("Highscore");
		ShowAds = PlayerPrefs.GetInt("ShowAds", 1) == 1;
		RatedApp = PlayerPrefs.GetInt("RatedApp") == 1;
		loaded = true;
	}
	
	public void SaveEverythingToDisk () {
		for (int i = 0; i < stats.Length; i++) {
			if (i != (int)StatType.OwnsCar) {
				PlayerPrefs.SetInt(((StatType)i).ToString(), stats[i]);
			}
		}
		for (int i = 0; i < ownsCar.Length; i++) {
			PlayerPrefs.SetInt("OwnsCar_" + ((CarType)i).ToString(), ownsCar[i]);
		}
		for (int i = 0; i < forceCompleteMission.Length; i++) {
			PlayerPrefs.SetInt("ForceCompleteMission_" + i, forceCompleteMission[i] ? 1 : 0);
		}
		PlayerPrefs.SetInt("Highscore", Highscore);
		PlayerPrefs.SetInt("ShowAds", ShowAds ? 1 : 0);
		PlayerPrefs.SetInt("RatedApp", RatedApp ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	void OnApplicationPause (bool pause) {
		if (pause) {
			SaveEverythingToDisk();
		}
	}
	
	void OnApplicationQuit () {
		SaveEverythingToDisk();
	}
}
