// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour and
// the inspector attributes): a plain replacement so the game's scripts run without the engine.
// Live GameObjects sit in one registry in creation order; a destroyed object compares equal to
// null, as in Unity. Messages (Awake, Start, Update, ...) are found by name whatever their access.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	/// <summary>
	/// min and max are dropped here, while Unity's RangeAttribute keeps them in public min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public partial class Object {
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = Dead(a), bn = Dead(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Live GameObjects in creation order (a copy: callers may create or destroy while walking).
		internal static List<GameObject> AllGameObjects() { return new List<GameObject>(GameObject.registry); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		// At the end of the frame (or once t seconds of game time have passed).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (!Dead(obj)) Loop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (Dead(go)) return;
			if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else go.keep = true;
		}

		// Components (or GameObjects) of active objects, in creation order.
		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> list = new List<Object>();
			foreach (GameObject go in GameObject.registry) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		// Hook for the stand-in's own components (no message lookup).
		internal virtual void EngineAwake() { }
	}

	public class Behaviour : Component {
		[NonSerialized] bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && !destroyed && go.activeInHierarchy) Messages.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		// Set by the copy of a hierarchy before the copy wakes.
		internal void SetEnabledQuiet(bool v) { isEnabled = v; }
		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && go.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;
	}

	public class GameObject : Object {
		internal static List<GameObject> registry = new List<GameObject>();

		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool keep;
		[NonSerialized] Transform t;
		[NonSerialized] string tagName = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] types) {
			this.name = name;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			t = rect ? new RectTransform() : new Transform();
			t.go = this;
			t.awoken = true;
			components.Add(t);
			registry.Add(this);
			foreach (Type type in types)
				if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		// The active scene, or "DontDestroyOnLoad" for a kept object.
		public SceneManagement.Scene scene {
			get { return transform.root.gameObject.keep ? new SceneManagement.Scene { sceneName = "DontDestroyOnLoad", index = -1 } : SceneManagement.SceneManager.GetActiveScene(); }
		}
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { for (Transform p = t; p != null; p = p.parentT) if (!p.go.active) return false; return !destroyed; }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			if (!value) ActivationChanged(false, was);
			active = value;
			if (value) ActivationChanged(true, activeInHierarchy);
		}

		// Wakes (or puts to sleep) every object of the subtree whose activeInHierarchy changes.
		void ActivationChanged(bool on, bool changes) {
			if (!changes || Loop.deferDepth > 0) return;
			foreach (GameObject g in Subtree()) {
				if (!g.activeInHierarchy) continue;
				if (on) Loop.Wake(g);
				else Loop.Sleep(g);
			}
		}

		// This object and its descendants, depth first.
		internal List<GameObject> Subtree() {
			List<GameObject> list = new List<GameObject>();
			Collect(t, list);
			return list;
		}
		static void Collect(Transform tr, List<GameObject> list) {
			list.Add(tr.go);
			foreach (Transform c in tr.children) Collect(c, list);
		}

		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform)) return ToRectTransform();
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (Loop.deferDepth == 0 && activeInHierarchy) Loop.WakeComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Unity swaps the Transform for a RectTransform when one is added.
		RectTransform ToRectTransform() {
			if (t is RectTransform) return (RectTransform)t;
			RectTransform r = new RectTransform();
			r.go = this;
			r.awoken = true;
			r.CopyFrom(t);
			components[components.IndexOf(t)] = r;
			t.destroyed = true;
			t = r;
			return r;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() {
			foreach (GameObject g in Subtree())
				if (g.activeInHierarchy) {
					T c = g.GetComponent<T>();
					if (c != null) return c;
				}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() {
			List<T> list = new List<T>();
			foreach (GameObject g in Subtree())
				if (g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}
		public T GetComponentInParent<T>() {
			for (Transform p = t; p != null; p = p.parentT)
				if (p.go.activeInHierarchy) {
					T c = p.go.GetComponent<T>();
					if (c != null) return c;
				}
			return default(T);
		}

		// Active objects only, in creation order.
		public static GameObject Find(string name) {
			// The whole name must match here, while Unity's Find also reads a name with a slash as
			// a path through the hierarchy.
			foreach (GameObject g in registry) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// An unknown tag gives null here, while Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in registry) if (g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return registry.FindAll(g => g.tagName == tag && g.activeInHierarchy).ToArray();
		}
	}
}
