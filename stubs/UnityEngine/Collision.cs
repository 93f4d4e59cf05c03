// Stand-in for Unity's Collision and ContactPoint: the host reports a contact and builds one.
namespace UnityEngine {
	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision {
		GameObject otherObject;
		Collider otherCollider;

		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		// Stand-in only (the host's part): other = the object hit; the contact lies between the two colliders.
		public Collision(GameObject other, Collider thisCollider, Collider otherCollider, Vector3 relativeVelocity) {
			otherObject = other;
			this.otherCollider = otherCollider;
			this.relativeVelocity = relativeVelocity;
			Vector3 thisCenter = thisCollider != null ? thisCollider.bounds.center : (otherCollider != null ? otherCollider.bounds.center : other.transform.position);
			Vector3 otherCenter = otherCollider != null ? otherCollider.bounds.center : other.transform.position;
			ContactPoint contact = new ContactPoint();
			contact.point = (thisCenter + otherCenter) * 0.5f;
			contact.normal = (thisCenter - otherCenter).normalized;
			contact.thisCollider = thisCollider;
			contact.otherCollider = otherCollider;
			contacts = new ContactPoint[] { contact };
		}

		// what Host.CollisionEnter/Stay/Exit use: the receiver self hit other (each with its own collider, if any)
		internal Collision(GameObject self, GameObject other, Vector3 relativeVelocity) : this(other, self.GetComponent<Collider>(), other.GetComponent<Collider>(), relativeVelocity) {}

		public GameObject gameObject { get { return otherObject; } }
		public Transform transform { get { return otherObject.transform; } }
		public Collider collider { get { return otherCollider; } }
		public Rigidbody rigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : otherObject.GetComponent<Rigidbody>(); } }

		// stand-in: the impact is measured by the relative velocity
		public Vector3 impactForceSum { get { return relativeVelocity; } }
	}
}
