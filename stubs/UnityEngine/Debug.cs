// Stand-in for Unity's Debug: prints to the console.
using System;

namespace UnityEngine {
	public static class Debug {
		public static bool Quiet;

		public static void Log(object message) { if (!Quiet) Console.WriteLine(message); }
		public static void LogError(object message) { if (!Quiet) Console.WriteLine("Error: " + message); }
		public static void Break() {}
	}
}
