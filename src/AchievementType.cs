/// <summary>
/// The achievement tiers; each chain unlocks its next tier in AchievementManager.
/// </summary>
public enum AchievementType {
	BulletTime50,
	BulletTime100,
	BulletTime500,
	Distance25000,
	Distance50000,
	Distance100000,
	Overtake100,
	Overtake250,
	Overtake500,
	Overtake1000,
	Overtake5000,
	CloseShave100,
	CloseShave500,
	CloseShave1000,
	CloseShave5000,
	CloseShave9001
}
