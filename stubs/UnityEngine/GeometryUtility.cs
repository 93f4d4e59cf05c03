// Stand-in for Unity's GeometryUtility: a camera's frustum planes and the box test against them.
namespace UnityEngine {
	public static class GeometryUtility {
		// left, right, bottom, top, near, far; normals point inwards
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
			float halfH, halfW;
			Plane[] planes = new Plane[6];
			if (camera.orthographic) {
				halfH = camera.orthographicSize;
				halfW = halfH * camera.aspect;
				planes[0] = new Plane(r, p - r * halfW);
				planes[1] = new Plane(-r, p + r * halfW);
				planes[2] = new Plane(u, p - u * halfH);
				planes[3] = new Plane(-u, p + u * halfH);
			} else {
				halfH = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
				halfW = halfH * camera.aspect;
				planes[0] = new Plane(Vector3.Cross(u, f - r * halfW), p);
				planes[1] = new Plane(Vector3.Cross(f + r * halfW, u), p);
				planes[2] = new Plane(Vector3.Cross(f - u * halfH, r), p);
				planes[3] = new Plane(Vector3.Cross(r, f + u * halfH), p);
			}
			planes[4] = new Plane(f, p + f * camera.nearClipPlane);
			planes[5] = new Plane(-f, p + f * camera.farClipPlane);
			return planes;
		}

		// false when the box lies wholly behind one of the planes
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			foreach (Plane plane in planes) {
				Vector3 n = plane.normal, e = bounds.extents;
				float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
				if (plane.GetDistanceToPoint(bounds.center) + reach < 0f) return false;
			}
			return true;
		}
	}
}
