/// <summary>
/// The player car's near-miss bonus: Active while passing an NPC car, ExitedSuccessfully when it
/// was paid, Canceled when a crash forfeited it. The default is not Active.
/// </summary>
public enum CloseShaveBonusStatus {
	Canceled,
	Active,
	ExitedSuccessfully
}
