/// <summary>
/// Indexes EditorObjectPool.objectPrefabs; no member is named in the code.
/// </summary>
public enum ObstacleType {
}
