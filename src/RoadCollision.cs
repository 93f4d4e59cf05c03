using UnityEngine;

/// <summary>
/// Sits in an obstacle's children; Obstacle clears its collision flag when the obstacle is reused.
/// </summary>
public class RoadCollision : MonoBehaviour {
	
	internal bool playerCarHasJustCollided = false;
}
