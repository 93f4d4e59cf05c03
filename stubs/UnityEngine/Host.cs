// Stand-in only: what Unity's player does for the scripts (the player loop, messages, coroutines,
// Invoke, Instantiate and Destroy), and the hooks the host (example, tests) uses in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<Object> destroyQueue = new List<Object>();
		static List<KeyValuePair<int, AsyncOperation>> pendingLoads = new List<KeyValuePair<int, AsyncOperation>>();
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int building;
		static bool inFrame, inEndOfFrame;
		static int frame;
		static float fixedTimeLeft;

		class Invocation {
			public MonoBehaviour owner;
			public string name;
			public float time, repeat;
		}

		public static bool QuitRequested { get; internal set; }

		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			prefabs.Clear();
			scenes.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingLoads.Clear();
			building = 0;
			inFrame = inEndOfFrame = false;
			frame = 0;
			fixedTimeLeft = 0f;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Unload();
		}

		public static void SetPersistentDataPath(string path) {
			Application.persistentDataPath = path;
			PlayerPrefs.Unload();
		}

		public static void RegisterPrefab(string resourcePath, GameObject prefab) {
			prefab.isPrefab = true;
			prefabs[resourcePath] = prefab;
		}

		public static GameObject CreatePrefab(string name) {
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		public static void LoadScene(int index) { LoadLevelNow(index); }

		public static void Frames(int count, float deltaTime) {
			for (int i = 0; i < count && !QuitRequested; i++) Frame(deltaTime);
		}

		public static void Frame(float deltaTime) {
			inFrame = true;
			frame++;
			// The frame's time step is not capped here, so one long frame runs as many FixedUpdate
			// steps as fit into it; Unity limits a frame's step to Time.maximumDeltaTime.
			Time.frameDelta = deltaTime * Time.timeScale;
			Time.scaledTime += Time.frameDelta;

			RunStarts();
			fixedTimeLeft += Time.frameDelta;
			while (Time.fixedDeltaTime > 0f && fixedTimeLeft >= Time.fixedDeltaTime) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (MonoBehaviour b in Running()) if (b.started) Send(b, "FixedUpdate", null, false);
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}

			RunStarts();
			foreach (MonoBehaviour b in Running()) if (b.started) Send(b, "Update", null, false);
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour b in Running()) if (b.started) Send(b, "LateUpdate", null, false);
			inEndOfFrame = true;
			RunCoroutines();
			inEndOfFrame = false;

			RunDestroys();
			RunLoads();
			Input.EndFrame();
			inFrame = false;
		}

		public static void ApplicationPause(bool paused) {
			foreach (MonoBehaviour b in Running()) Send(b, "OnApplicationPause", paused, true);
		}

		internal static void ApplicationQuit() {
			foreach (GameObject go in objects.ToArray()) if (go.live) foreach (Component c in go.components.ToArray()) Send(c, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void SetButton(string name, bool held) {
			if (held && !Input.buttonsHeld.Contains(name)) Input.buttonsDown.Add(name);
			if (held) Input.buttonsHeld.Add(name); else Input.buttonsHeld.Remove(name);
		}

		public static void TriggerEnter(GameObject a, GameObject b) { SendContact(a, "OnTriggerEnter", b.collider); SendContact(b, "OnTriggerEnter", a.collider); }
		public static void TriggerExit(GameObject a, GameObject b) { SendContact(a, "OnTriggerExit", b.collider); SendContact(b, "OnTriggerExit", a.collider); }
		public static void CollisionEnter(GameObject a, GameObject b, Vector3 relativeVelocity) { SendCollision(a, b, "OnCollisionEnter", relativeVelocity); }
		public static void CollisionStay(GameObject a, GameObject b, Vector3 relativeVelocity) { SendCollision(a, b, "OnCollisionStay", relativeVelocity); }
		public static void CollisionExit(GameObject a, GameObject b, Vector3 relativeVelocity) { SendCollision(a, b, "OnCollisionExit", relativeVelocity); }

		static void SendCollision(GameObject a, GameObject b, string message, Vector3 relativeVelocity) {
			SendContact(a, message, new Collision(a, b, relativeVelocity));
			SendContact(b, message, new Collision(b, a, relativeVelocity));
		}

		// The object with the collider gets the message, and so does the object of the rigidbody it is attached to.
		static void SendContact(GameObject go, string message, object arg) {
			if (!go.live) return;
			foreach (Component c in go.components.ToArray()) Send(c, message, arg, true);
			for (Transform t = go.transform.parent; t != null; t = t.parent) {
				if (t.gameObject.rigidbody == null) continue;
				if (t.gameObject.live) foreach (Component c in t.gameObject.components.ToArray()) Send(c, message, arg, true);
				break;
			}
		}

		// ---- scenes ----

		internal static void LoadLevel(int index) {
			if (inFrame) pendingLoads.Add(new KeyValuePair<int, AsyncOperation>(index, null));
			else LoadLevelNow(index);
		}

		internal static AsyncOperation LoadLevelAdditiveAsync(int index) {
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
			return op;
		}

		static void LoadLevelNow(int index) {
			if (!scenes.ContainsKey(index)) {
				Debug.LogError("Level " + index + " couldn't be loaded: no scene builder registered");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isPrefab && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			// No OnLevelWasLoaded message follows the build here; Unity sends it to the scripts
			// once a level has loaded.
			Build(index);
		}

		static void RunLoads() {
			foreach (KeyValuePair<int, AsyncOperation> load in pendingLoads.ToArray()) {
				pendingLoads.Remove(load);
				if (load.Value == null) LoadLevelNow(load.Key);
				else {
					if (scenes.ContainsKey(load.Key)) Build(load.Key);
					else Debug.LogError("Level " + load.Key + " couldn't be loaded: no scene builder registered");
					load.Value.done = true;
				}
			}
		}

		// While a scene builder runs, Awake waits: the builder sets the inspector fields first.
		static void Build(int index) {
			building++;
			try { scenes[index](); }
			finally { building--; }
			if (building == 0) foreach (GameObject go in objects.ToArray()) Wake(go);
		}

		// ---- messages ----

		static IEnumerable<MonoBehaviour> Running() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.live) foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in list) if (!b.destroyed && b.go.live && b.enabled && b.awoken) yield return b;
		}

		static void RunStarts() {
			foreach (MonoBehaviour b in Running()) if (!b.started) {
				b.started = true;
				Send(b, "Start", null, false);
			}
		}

		// Awake (once) and OnEnable for the components of go and its children that are in the scene and active.
		internal static void Wake(GameObject go) {
			if (building > 0) return;
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken || c.destroyed || !go.live) continue;
				c.awoken = true;
				Send(c, "Awake", null, false);
				if (go.live && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) Send(c, "OnEnable", null, false);
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void Activated(List<GameObject> gos) {
			if (building > 0) return;
			List<Component> enabled = new List<Component>();
			foreach (GameObject go in gos)
				foreach (Component c in go.components)
					if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) enabled.Add(c);
			foreach (Component c in enabled) if (c.go.live && !c.destroyed) Send(c, "OnEnable", null, false);
			foreach (GameObject go in gos) Wake(go);
		}

		internal static void Deactivating(GameObject go) {
			if (!go.live) return;
			foreach (Component c in go.components.ToArray())
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnDisable", null, false);
			coroutines.RemoveAll(r => ReferenceEquals(r.owner.go, go));
		}

		static MethodInfo[] Methods(Type type, string name) {
			MethodInfo[] found;
			if (methods.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
			found = list.ToArray();
			methods[(type, name)] = found;
			return found;
		}

		// Calls the method by name on c (private and inherited too); an IEnumerator result runs as a coroutine.
		// Returns whether c has such a method.
		internal static bool Send(Component c, string name, object arg, bool withArg) {
			MethodInfo[] found = Methods(c.GetType(), name);
			if (found.Length == 0) return false;
			object result = Invoke(c, found, arg, withArg);
			if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
			return true;
		}

		internal static object Call(Component c, string name, object arg, bool withArg) {
			MethodInfo[] found = Methods(c.GetType(), name);
			if (found.Length == 0) {
				Debug.LogError("Method " + name + " not found on " + c.GetType().Name);
				return null;
			}
			return Invoke(c, found, arg, withArg);
		}

		// the number of parameters of each message method, looked up once
		static readonly Dictionary<MethodInfo, int> arity = new Dictionary<MethodInfo, int>();
		static int Arity(MethodInfo m) {
			int n;
			if (!arity.TryGetValue(m, out n)) arity[m] = n = m.GetParameters().Length;
			return n;
		}

		static object Invoke(Component c, MethodInfo[] found, object arg, bool withArg) {
			MethodInfo m = found[0];
			foreach (MethodInfo candidate in found) if (Arity(candidate) == (withArg ? 1 : 0)) { m = candidate; break; }
			object[] args = Arity(m) == 0 ? null : new object[] { arg };
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				// Unity logs an exception thrown by a script and goes on.
				Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) return null;
			if (!owner.go.live) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && (methodName == null || co.methodName == methodName)) {
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more) {
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.waitFor = co.routine.Current;
			co.resumeFrame = co.waitFor is WaitForEndOfFrame && !inEndOfFrame ? frame : frame + 1;
			if (co.waitFor is WaitForSeconds) co.resumeTime = Time.scaledTime + ((WaitForSeconds)co.waitFor).seconds;
		}

		static bool Ready(Coroutine co) {
			object w = co.waitFor;
			if (inEndOfFrame) return w is WaitForEndOfFrame && frame >= co.resumeFrame;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (frame < co.resumeFrame || w is WaitForEndOfFrame) return false;
			if (w is WaitForSeconds) return Time.scaledTime >= co.resumeTime;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.live) {
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co)) Step(co);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) {
			invokes.Add(new Invocation { owner = owner, name = name, time = Time.scaledTime + time, repeat = repeat });
		}

		// Like Unity's, an Invoke goes on while its object is inactive; it ends with the object.
		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (i.owner.destroyed) {
					invokes.Remove(i);
					continue;
				}
				if (i.time > Time.scaledTime) continue;
				if (i.repeat > 0f) i.time += i.repeat;
				else invokes.Remove(i);
				Call(i.owner, i.name, null, false);
			}
		}

		// ---- Instantiate and Destroy ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			// Only a GameObject can be cloned here, since any other Object fails this cast;
			// Unity's Instantiate also takes a component, clones its whole object and returns the
			// copy of that component.
			GameObject source = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(source, null, map, sources);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
			Wake(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.isActive = source.isActive;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			go.transform.SetParentKeepLocal(parent);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			// Every instance field declared below MonoBehaviour is copied here, including private
			// and non-serialized ones, and a plain class object is shared rather than copied;
			// Unity's Instantiate copies only serialized fields, deep-copies serializable plain
			// objects and leaves other fields at their initial values.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		// References into the cloned hierarchy point at the clone; arrays and lists are copied.
		static object Remap(object value, Dictionary<object, object> map) {
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array) {
				Array array = (Array)((Array)value).Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

		static void RunDestroys() {
			Object[] due = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in due) DestroyNow(obj);
			objects.RemoveAll(go => go.destroyed);
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			// Only a GameObject can be destroyed here; Unity's Destroy also takes a single
			// component and removes just that one.
			GameObject go = (GameObject)obj;
			Deactivating(go);
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			go.transform.SetParentKeepLocal(null);
			// The destroyed components get no OnDestroy message here; Unity sends OnDestroy to the
			// scripts of a destroyed object that had been active.
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}
	}
}
