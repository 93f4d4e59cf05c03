/// <summary>
/// Why bucks were earned, for the HUD's bucks popup.
/// </summary>
public enum BucksReason {
	GotBuck,
	CloseShave,
	PrecisionLanding,
	BarrelRoll,
	PrecisionLanding_BarrelRoll
}
