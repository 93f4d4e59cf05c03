// Stand-in for Unity's Rigidbody: plain state that Physics.Simulate moves each fixed step.
namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool useConeFriction;
		public float mass = 1f;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		// The force's effect goes straight into the velocity (over one fixed step for Acceleration).
		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) return;
			switch (mode) {
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force; break;
			}
		}

		// Pushes away from the explosion (moved down by upwardsModifier), fading to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
			float distance = d.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float fade = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce((distance > 0f ? d / distance : Vector3.up) * explosionForce * fade, mode);
		}
	}
}
