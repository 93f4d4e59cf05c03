// Stand-in for Unity's coroutine types: Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System.Collections;

namespace UnityEngine {
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitFor;
		internal int resumeFrame;	// earliest frame it may go on
		internal float resumeTime;	// for WaitForSeconds (scaled time)
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame {}

	public class AsyncOperation {
		internal bool done;
		public bool isDone { get { return done; } }
	}
}
