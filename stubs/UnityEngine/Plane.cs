// Stand-in for Unity's Plane.
namespace UnityEngine {
	/// <summary>
	/// Only the normal-and-point constructor and point distance exist here, unlike Unity's fuller
	/// Plane.
	/// </summary>
	public struct Plane {
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
	}
}
