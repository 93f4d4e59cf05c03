using UnityEngine;

/// <summary>
/// Drives a car through the WheelColliders among its children: the front wheels steer, the rear
/// wheels are driven. Subclasses decide steer and accel and call HandleMotor each physics step.
/// </summary>
public class JCar : MonoBehaviour {
	
	/// <summary>
	/// Centre of mass, in the car's local space.
	/// </summary>
	public Vector3 shiftCentre = new Vector3(0f, -0.25f, 0f);
	/// <summary>
	/// Motor torque on each driven wheel at accel 1.
	/// </summary>
	public float motorTorque = 2500f;
	/// <summary>
	/// Steering angle of the front wheels at steer 1 (and at most).
	/// </summary>
	public float maxSteerAngle = 30f;
	/// <summary>
	/// The car takes no input while this object is inactive (none: always).
	/// </summary>
	public GameObject checkForActive;
	
	/// <summary>
	/// Brake torque put on every wheel when accel is below 0, scaled by -accel.
	/// </summary>
	public float brakeTorque;
	/// <summary>
	/// Driven wheels that touched the ground in the last physics step.
	/// </summary>
	public int drivenWheelsGroundContacts;
	
	private WheelCollider[] wheels;
	// the wheels ahead of the centre steer, the others are driven
	private bool[] front;
	
	protected virtual void Start () {
		rigidbody.centerOfMass = shiftCentre;
		wheels = GetComponentsInChildren<WheelCollider>();
		front = new bool[wheels.Length];
		for (int i = 0; i < wheels.Length; i++) {
			front[i] = transform.InverseTransformPoint(wheels[i].transform.position).z > 0f;
		}
	}
	
	protected void HandleMotor (float steer, float accel) {
		rigidbody.centerOfMass = shiftCentre;
		drivenWheelsGroundContacts = 0;
		
		for (int i = 0; i < wheels.Length; i++) {
			WheelCollider wheel = wheels[i];
			if (front[i]) {
				wheel.steerAngle = Mathf.Clamp(steer, -1f, 1f) * maxSteerAngle;
			}
			
			if (accel < 0f) {
				wheel.motorTorque = 0f;
				wheel.brakeTorque = brakeTorque * -accel;
			} else {
				wheel.motorTorque = front[i] ? 0f : accel * motorTorque;
				wheel.brakeTorque = 0f;
			}
			
			if (!front[i] && wheel.isGrounded) {
				drivenWheelsGroundContacts++;
			}
		}
	}
	
	/// <summary>
	/// Brakes off, no torque and the front wheels straight, as at the start of a run.
	/// </summary>
	public void SetAllWheelsToDrivingMode () {
		foreach (WheelCollider wheel in wheels) {
			wheel.motorTorque = 0f;
			wheel.brakeTorque = 0f;
			wheel.steerAngle = 0f;
		}
		brakeTorque = 0f;
	}
}
