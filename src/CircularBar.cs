using UnityEngine;

/// <summary>
/// A ring meter: the value is an angle from 0 to 355 degrees, and the bar turns to it about its
/// z axis.
/// </summary>
public class CircularBar : MonoBehaviour {
	
	public void SetBarValue (float value) {
		transform.localRotation = Quaternion.Euler(0, 0, -value);
	}
}
