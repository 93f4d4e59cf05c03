// Stand-in for Unity's Camera and RenderSettings: plain state and the screen-to-world mapping; nothing is drawn.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// the first enabled camera on an active object tagged "MainCamera"
		public static Camera mainCamera {
			get {
				foreach (GameObject go in Host.objects) {
					if (!go.live || go.tag != "MainCamera") continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// x, y in pixels from the bottom left of the screen; z is the distance in front of the camera
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfH = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * aspect;
			float u = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
			float v = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
			Transform t = transform;
			return t.position + t.right * (u * halfW) + t.up * (v * halfH) + t.forward * position.z;
		}
	}

	public static class RenderSettings {
		public static float fogDensity = 0.01f;
	}
}
