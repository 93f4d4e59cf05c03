// Stand-in for Unity's Ray and RaycastHit.
namespace UnityEngine {
	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit {
		internal Collider hitCollider;

		public Vector3 point;
		public Vector3 normal;
		public float distance;

		// null where the ray met the ground (y = 0)
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}
}
