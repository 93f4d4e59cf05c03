/*
 * Adds nothing to FixedObstacle and differs from it only by type.
 */
using UnityEngine;

public class WeakObstacle : FixedObstacle {

}
