/// <summary>
/// Marks the saved snapshots of the level tools (TransformMemento, TierMemento).
/// </summary>
public interface IMemento {
}
