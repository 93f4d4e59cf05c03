using UnityEngine;

/// <summary>
/// The chase camera: keeps behind and above the target, widens its view as the car goes from
/// cruise to turbo speed, and shakes by shakeAmplitude, which dies away by itself.
/// </summary>
public class SimpleFollow : MonoBehaviour {
	
	public Transform target;
	
	public float distance = 6f;
	public float height = 2.5f;
	public float lookAhead = 4f;
	/// <summary>
	/// How quickly the camera catches up sideways and in height (the car's z is followed exactly).
	/// </summary>
	public float damping = 5f;
	/// <summary>
	/// Field of view added at turbo speed.
	/// </summary>
	public float turboFieldOfView = 10f;
	
	public float shakeAmplitude;
	/// <summary>
	/// shakeAmplitude lost per second.
	/// </summary>
	public float shakeDecay = 2f;
	
	public float turboVelocity;
	public float cruiseVelocity;
	
	private float cruiseFieldOfView;
	
	void Start () {
		cruiseFieldOfView = camera.fieldOfView;
	}
	
	public void SetupCameraTarget () {
		target = GameManager.instance.playerCarTransform;
	}
	
	void LateUpdate () {
		if (target == null) return;
		
		Vector3 wanted = target.position + new Vector3(0f, height, -distance);
		float t = Mathf.Clamp01(damping * Time.deltaTime);
		Vector3 position = new Vector3(Mathf.Lerp(transform.position.x, wanted.x, t), Mathf.Lerp(transform.position.y, wanted.y, t), wanted.z);
		
		if (shakeAmplitude > 0f) {
			position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmplitude * 0.1f;
			shakeAmplitude = Mathf.Max(0f, shakeAmplitude - shakeDecay * Time.deltaTime);
		}
		
		transform.position = position;
		transform.LookAt(target.position + Vector3.forward * lookAhead);
		
		if (target.rigidbody != null && turboVelocity > cruiseVelocity) {
			float speed = target.rigidbody.velocity.magnitude;
			camera.fieldOfView = cruiseFieldOfView + turboFieldOfView * Mathf.Clamp01((speed - cruiseVelocity) / (turboVelocity - cruiseVelocity));
		}
	}
}
