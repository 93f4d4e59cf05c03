using UnityEngine;

/// <summary>
/// Which accelerometer axis steers the car, set in the scene. JControlledCar reads it when one
/// exists and otherwise picks the axis by platform.
/// </summary>
public class AxisConfig : MonoBehaviour {
	
	public enum CarAxis {X, Y, Z}
	
	private static AxisConfig instance;
	public static AxisConfig Instance { get { return instance; } }
	
	public CarAxis Axis = CarAxis.X;
	
	void Awake () {
		instance = this;
	}
}
