// Stand-in for Unity's Input: holds what the host sets (see Host.PressKey, SetButton).
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Only two key codes exist in this stub, unlike Unity's full KeyCode list; Escape keeps
	/// Unity's value of 27.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Input {
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<string> buttonsHeld = new HashSet<string>();
		internal static HashSet<string> buttonsDown = new HashSet<string>();

		/// <summary>
		/// These three are settable here for the host, while in Unity they are read-only device
		/// readings.
		/// </summary>
		public static int touchCount { get; set; }
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// An unknown button name gives false here, where Unity throws ArgumentException for a
		/// button not set up.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		// the host moves no axis (a phone steers by tilt)
		public static float GetAxis(string axisName) { return 0f; }

		internal static void EndFrame() {
			keysDown.Clear();
			buttonsDown.Clear();
		}

		internal static void Reset() {
			EndFrame();
			buttonsHeld.Clear();
			touchCount = 0;
			acceleration = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
		}
	}
}
