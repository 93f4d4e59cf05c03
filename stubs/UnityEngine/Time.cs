// Stand-in for Unity's Time: the host's Frame advances it.
namespace UnityEngine {
	public static class Time {
		internal static float scaledTime, frameDelta;
		internal static bool inFixedStep;

		public static float time { get { return scaledTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;

		internal static void Reset() {
			scaledTime = frameDelta = 0f;
			inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
