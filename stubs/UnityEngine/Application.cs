// Stand-in for Unity's Application: paths, platform, level loading (through the host's scene builders), Quit, OpenURL.
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public static class Application {
		public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets"); } }
		public static string persistentDataPath { get; internal set; }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;

		// Loads at the end of the current frame (at once when no frame is running).
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		// Builds the scene at the end of the frame; isDone from then on.
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Host.LoadLevelAdditiveAsync(index); }
		public static void Quit() { Host.ApplicationQuit(); }
		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }
	}
}
