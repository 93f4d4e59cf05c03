// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: there is no Java here; they do nothing.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {}
		public T GetStatic<T>(string fieldName) { return default(T); }
	}
}
