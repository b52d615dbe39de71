// Stand-in for Unity's player loop, Time, coroutines and Invoke: a plain replacement so the game's
// scripts run without the engine. Host.Frame runs one frame in Unity's order: scene loads asked
// for before the frame, Start, FixedUpdate steps (each followed by the physics pass), a button
// click, Update, Invokes, coroutines, LateUpdate, then destroys and the scene loads asked for
// during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Time {
		internal static double timeD, realD, levelLoadD, fixedAcc;
		internal static float delta, unscaledDelta;
		internal static bool inFixed;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get { return (float)realD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadD); } }
		internal static int frameCount;

		internal static void Reset() {
			timeD = realD = levelLoadD = fixedAcc = 0;
			delta = unscaledDelta = 0f;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double resumeAt;
		internal bool done;
	}

	public partial class MonoBehaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator e = Messages.Call(this, methodName, value) as IEnumerator;
			return e == null ? null : Loop.StartCoroutine(this, e);
		}

		// In game time: at the first frame whose time reaches it, then every repeatRate seconds.
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.invokes.Add(new Loop.Invocation { owner = this, method = methodName, due = Time.timeD + time, rate = repeatRate }); }
	}

	// Finds messages by name on the game's classes, whatever their access, and calls them.
	static class Messages {
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name) {
			MethodInfo m;
			if (cache.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) { m = mi; break; }
			cache[(type, name)] = m;
			return m;
		}

		// Calls the method (passing value when it takes one); an exception is reported, as Unity
		// logs it and goes on. Returns whether the method exists.
		internal static bool Send(Component c, string name, object value = null) {
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			object r = Invoke(c, m, value);
			if (r is IEnumerator && c is MonoBehaviour) Loop.StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			return true;
		}

		internal static object Call(Component c, string name, object value) {
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) { Debug.LogError("Method " + name + " not found on " + c.GetType().Name); return null; }
			return Invoke(c, m, value);
		}

		static object Invoke(Component c, MethodInfo m, object value) {
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				return m.Invoke(m.IsStatic ? null : c, args);
			} catch (TargetInvocationException e) {
				Loop.Report(e.InnerException);
				return null;
			}
		}
	}

	static class Loop {
		internal class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal float rate;
		}

		internal static int deferDepth;
		internal static bool inFrame;
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		// Behaviours in the order they woke: Start, FixedUpdate, Update and LateUpdate go in this order.
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		// Script execution order (lower first, default 0); ties keep the order of waking.
		internal static Dictionary<Type, int> order = new Dictionary<Type, int>();

		static int Order(Component c) { int o; return order.TryGetValue(c.GetType(), out o) ? o : 0; }
		static T[] Sorted<T>(IEnumerable<T> list) where T : Component {
			return order.Count == 0 ? list.ToArray() : list.OrderBy(Order).ToArray();
		}

		internal static void Report(Exception e) {
			Host.Exceptions.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Reset() {
			deferDepth = 0;
			inFrame = false;
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			behaviours.Clear();
			order.Clear();
		}

		// ---- waking and sleeping ----

		// The object became active in the hierarchy: Awake (first time) and OnEnable.
		internal static void Wake(GameObject g) {
			foreach (Component c in g.components.ToArray()) {
				if (c.destroyed || !g.activeInHierarchy) continue;
				if (!c.awoken) WakeComponent(c);
				else if (c is Behaviour && ((Behaviour)c).enabled) Messages.Send(c, "OnEnable");
			}
		}

		internal static void WakeComponent(Component c) {
			c.awoken = true;
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			c.EngineAwake();
			Messages.Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed && c.go.activeInHierarchy) Messages.Send(c, "OnEnable");
		}

		// The object stops being active in the hierarchy: OnDisable, and its coroutines stop.
		internal static void Sleep(GameObject g) {
			foreach (Component c in g.components.ToArray()) {
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Messages.Send(c, "OnDisable");
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
			}
		}

		// Wakes whatever a build (a scene's builder) made, once the build is done.
		internal static void Build(Action build) {
			deferDepth++;
			try { build(); } finally { deferDepth--; }
			if (deferDepth > 0) return;
			List<Component> sleeping = new List<Component>();
			foreach (GameObject g in Object.AllGameObjects())
				if (!g.destroyed && g.activeInHierarchy) sleeping.AddRange(g.components.FindAll(c => !c.awoken));
			foreach (Component c in Sorted(sleeping))
				if (!c.awoken && !c.destroyed && c.go.activeInHierarchy) WakeComponent(c);
		}

		// ---- destroying ----

		internal static void DestroyNow(Object obj) {
			if (Object.Dead(obj)) return;
			GameObject g = obj as GameObject;
			Component comp = obj as Component;
			if (g != null) {
				List<GameObject> sub = g.Subtree();
				foreach (GameObject x in sub) if (x.activeInHierarchy) Sleep(x);
				foreach (GameObject x in sub)
					foreach (Component c in x.components.ToArray()) Gone(c);
				Transform t = g.transform;
				if (t.parentT != null) t.parentT.children.Remove(t);
				t.parentT = null;
				foreach (GameObject x in sub) {
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
				}
				GameObject.registry.RemoveAll(x => x.destroyed);
			} else if (comp != null) {
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp.awoken && comp is Behaviour && ((Behaviour)comp).enabled && comp.go.activeInHierarchy) Messages.Send(comp, "OnDisable");
				Gone(comp);
				comp.destroyed = true;
				comp.go.components.Remove(comp);
			} else {
				obj.destroyed = true;
			}
		}

		static void Gone(Component c) {
			if (c.awoken) Messages.Send(c, "OnDestroy");
			if (c is MonoBehaviour) {
				StopCoroutines((MonoBehaviour)c);
				invokes.RemoveAll(i => i.owner == (object)c);
			}
		}

		static void RunDestroys() {
			List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(p => p.Value <= Time.timeD);
			destroyQueue.RemoveAll(p => p.Value <= Time.timeD);
			foreach (var p in due) DestroyNow(p.Key);
		}

		// ---- the frame ----

		internal static void Frame(float dt) {
			inFrame = true;
			try {
				Time.frameCount++;
				Time.realD += dt;
				Time.unscaledDelta = dt;
				// The scaled delta has no upper bound here, unlike Unity, which caps deltaTime at
				// Time.maximumDeltaTime (a third of a second by default). A long frame here
				// therefore runs every fixed step it covers.
				Time.delta = dt * Time.timeScale;
				Time.timeD += Time.delta;
				behaviours.RemoveAll(m => m.destroyed);
				Input.NextFrame();
				Scenes.RunPending();
				RunStarts();
				Time.fixedAcc += Time.delta;
				while (Time.timeScale > 0f && Time.fixedAcc >= Time.fixedDeltaTime - 1e-7) {
					Time.fixedAcc -= Time.fixedDeltaTime;
					Time.inFixed = true;
					try {
						Each("FixedUpdate");
						PhysicsWorld.Step();
					} finally { Time.inFixed = false; }
				}
				RunStarts();
				Input.RunClick();
				Each("Update");
				RunInvokes();
				RunCoroutines();
				Each("LateUpdate");
				RunDestroys();
			} finally { inFrame = false; }
			Scenes.RunPending();
		}

		static void RunStarts() {
			foreach (MonoBehaviour m in Sorted(behaviours))
				if (!m.started && m.enabled && !m.destroyed && m.go.activeInHierarchy) {
					m.started = true;
					Messages.Send(m, "Start");
				}
		}

		// Every started, enabled behaviour of an active object.
		static void Each(string message) {
			foreach (MonoBehaviour m in Sorted(behaviours))
				if (m.started && m.enabled && !m.destroyed && m.go.activeInHierarchy) Messages.Send(m, message);
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (!invokes.Contains(i) || i.due > Time.timeD) continue;
				if (Object.Dead(i.owner)) { invokes.Remove(i); continue; }
				i.due += Math.Max(i.rate, 1e-4);
				Messages.Call(i.owner, i.method, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner) { co.done = true; coroutines.Remove(co); }
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator runs nested at once.
		static void Step(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) { Report(e); more = false; co.stack.Clear(); }
				if (co.done) return;
				if (!more) {
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				co.waitFrame = Time.frameCount;
				if (y is WaitForSeconds) co.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine co) {
			if (Time.frameCount <= co.waitFrame) return false;
			object w = co.wait;
			if (w is WaitForSeconds) return Time.timeD >= co.resumeAt - 1e-9;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (Object.Dead(co.owner)) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co)) Step(co);
			}
		}
	}
}
