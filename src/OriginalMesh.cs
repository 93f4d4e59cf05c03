using UnityEngine;

/// <summary>
/// A component Obstacle keeps a reference type for; the code uses none of its members.
/// </summary>
public class OriginalMesh : MonoBehaviour {
}
