/// <summary>
/// A mission's state; Inactive, with value 0, is the default.
/// </summary>
public enum MissionStatus {
	Inactive,
	Active,
	Completed
}
