// Stand-in for Unity's GameObject (Unity 3 rules: "active" is the object's own flag).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isActive = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		Transform ownTransform;

		/// <summary>
		/// Any string is accepted as a tag in this stub; in Unity, setting a tag that is not
		/// defined in the project throws.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Host.objects.Add(this);
		}

		// In the scene (not a prefab), not destroyed and its own flag active: it gets messages.
		internal bool live { get { return isActive && !destroyed && !ownTransform.root.gameObject.isPrefab; } }

		public Transform transform { get { return ownTransform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool active {
			get { return isActive; }
			set {
				if (isActive == value) return;
				if (!value) Host.Deactivating(this);
				isActive = value;
				if (value) Host.Activated(new List<GameObject> { this });
			}
		}

		// The whole subtree is switched first; then its objects get their messages.
		public void SetActiveRecursively(bool state) {
			List<GameObject> changed = new List<GameObject>();
			Switch(this, state, changed);
			if (state) Host.Activated(changed);
		}

		static void Switch(GameObject go, bool state, List<GameObject> changed) {
			if (go.isActive != state) {
				if (!state) Host.Deactivating(go);
				go.isActive = state;
				changed.Add(go);
			}
			foreach (Transform child in go.transform.children.ToArray()) Switch(child.gameObject, state, changed);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Host.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : Component {
			if (go.isActive || includeInactive) foreach (Component c in go.components) if (!c.destroyed && c is T) list.Add((T)c);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		// To every component of an active object that has the method (private ones too).
		public void SendMessage(string methodName, object value) {
			bool received = false;
			if (live) foreach (Component c in components.ToArray()) if (!c.destroyed) received |= Host.Send(c, methodName, value, true);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only an exact name match counts here; Unity's GameObject.Find also reads a name
		/// containing '/' as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Host.objects) if (go.live && go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Host.objects) if (go.live && go.tag == tag) return go;
			return null;
		}
	}
}
