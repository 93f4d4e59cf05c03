// Stand-in for Unity's UnityEngine.Object: names, Instantiate, Destroy, and the "destroyed is null" rule.
namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public string name {
			get { return this is Component ? ((Component)this).gameObject.objectName : objectName; }
			set { if (this is Component) ((Component)this).gameObject.objectName = value; else objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }

		public static void Destroy(Object obj) { if (obj) Host.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) {
			// A Component passed here is ignored, unlike Unity, which also keeps the Component's
			// GameObject across loads.
			GameObject go = target as GameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}
	}
}
