/// <summary>
/// An NPC car's state.
/// </summary>
public enum CarStatus {
	Waiting,
	Driving,
	PreChangeLane,
	ChangingLane,
	FinishedChangingLane,
	Crashing
}
