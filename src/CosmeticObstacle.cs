/*
 * An Obstacle subtype that adds no members and inherits all base behavior.
 */
using UnityEngine;

public class CosmeticObstacle : Obstacle {
	
	#region methods
	#endregion
}
