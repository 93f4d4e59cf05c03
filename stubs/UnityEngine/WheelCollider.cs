// Stand-in for Unity's WheelCollider: plain wheel data; Physics.Simulate turns motorTorque and brakeTorque into the
// body's push and slowdown, and steerAngle into a turn, while the body stands on the ground (y = 0).
namespace UnityEngine {
	public class WheelCollider : Collider {
		public float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		internal override Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one * radius * 2f); } }

		// on the ground while its body (or, without one, the wheel itself) stands at y = 0
		public bool isGrounded {
			get {
				Rigidbody body = attachedRigidbody;
				float bottom = body != null ? body.transform.position.y : transform.position.y - radius;
				return bottom <= Physics.GroundTolerance;
			}
		}
	}
}
