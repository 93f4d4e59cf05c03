// Stand-in for Unity's Collider and BoxCollider: plain shapes whose world box (bounds) raycasts and culling use.
namespace UnityEngine {
	public class Collider : Component {

		// the box in the collider's local space
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		public Bounds bounds { get { return Bounds.Transformed(LocalBounds, transform.localToWorldMatrix); } }

		// the Rigidbody on this object or the nearest one above it
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}
}
