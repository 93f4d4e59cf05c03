// Stand-in for Unity's Screen: the host sets the size.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 320;
		public static int sleepTimeout;
	}
}
