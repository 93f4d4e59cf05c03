/*
 * An Obstacle subtype with no members of its own; all behavior is inherited.
 */
using UnityEngine;

public class FixedObstacle : Obstacle {
	
	#region methods
	#endregion

}
