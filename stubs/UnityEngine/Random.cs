// Stand-in for Unity's Random.
namespace UnityEngine {
	public static class Random {
		static System.Random generator = new System.Random();

		// int max is exclusive (unless min == max), float max is inclusive
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}
}
