// Stand-in for Unity's Collision and ContactPoint: the host reports a contact and builds one.
namespace UnityEngine {
	public struct ContactPoint {
		public Collider thisCollider;
	}

	public class Collision {
		GameObject otherObject;

		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		// what Host.CollisionEnter/Stay/Exit use: the receiver self hit other (each with its own collider, if any)
		internal Collision(GameObject self, GameObject other, Vector3 relativeVelocity) {
			otherObject = other;
			this.relativeVelocity = relativeVelocity;
			ContactPoint contact = new ContactPoint();
			contact.thisCollider = self.GetComponent<Collider>();
			contacts = new ContactPoint[] { contact };
		}

		public GameObject gameObject { get { return otherObject; } }

		// stand-in: the impact is measured by the relative velocity
		public Vector3 impactForceSum { get { return relativeVelocity; } }
	}
}
