// The host side of the engine stand-in (not a Unity type): what a program or a test uses to drive
// the game's scripts without Unity. It registers scenes and Resources assets, runs frames, feeds
// input for the next frame, sets the device facts (screen, language, network) and reads back what
// the scripts asked of the device (opened URLs, Quit).
// For the physics stand-in: Object.AllGameObjects() (internal) lists the live GameObjects in
// creation order, and the loop calls PhysicsWorld.Step() after each FixedUpdate step and
// PhysicsWorld.Clear() on Reset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Host {
		static readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();
		static string prefsFile;

		// Exceptions thrown by the scripts inside the loop (reported, then the loop goes on, as in Unity).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static string ResourcesFolder = DefaultResources();
		public static string DataPath = AppContext.BaseDirectory;
		// Where PlayerPrefs.Save writes and from where the keys are read on first use; null: memory only.
		public static string PlayerPrefsFile {
			get { return prefsFile; }
			set { prefsFile = value; PlayerPrefs.Reset(); }
		}

		public static bool PointerOverUI;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage Language = SystemLanguage.English;
		public static bool ShowingSplashScreen;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;

		static string DefaultResources() { return Path.Combine(AppContext.BaseDirectory, "Resources"); }

		// Every object destroyed (no messages sent), and scenes, Resources assets, saved keys (in
		// memory), time, input, clip lengths and device facts back to their start values.
		public static void Reset() {
			foreach (GameObject g in GameObject.registry) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			GameObject.registry.Clear();
			Loop.Reset();
			Scenes.Reset();
			Resources.Reset();
			prefsFile = null;
			PlayerPrefs.Reset();
			Time.Reset();
			Input.Reset();
			PhysicsWorld.Clear();
			Random.rng = new System.Random(0);
			Screen.width = 1280;
			Screen.height = 720;
			clipLengths.Clear();
			Exceptions.Clear();
			ResourcesFolder = DefaultResources();
			DataPath = AppContext.BaseDirectory;
			PointerOverUI = false;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Language = SystemLanguage.English;
			ShowingSplashScreen = false;
			OpenedUrls.Clear();
			QuitCalled = false;
			UnityEngine.Purchasing.BillingTestControl.ResetForTests();
			UnityEngine.Advertisements.AdsTestControl.ResetForTests();
			GooglePlayGames.PlayGamesTestControl.ResetForTests();
		}

		// ---- scenes and assets ----

		public static void RegisterScene(string name, int buildIndex, Action build) {
			Scenes.registered.RemoveAll(s => s.name == name);
			Scenes.registered.Add(new Scenes.Entry { name = name, index = buildIndex, build = build });
		}

		// Resources.Load(path) gives this asset.
		public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

		// Live GameObjects, active or not, in creation order.
		public static List<GameObject> AllObjects() { return Object.AllGameObjects(); }

		// Script execution order: lower runs first among the calls of one phase (Awake of a
		// scene's objects, Start, FixedUpdate, Update, LateUpdate); default 0. Reset clears it.
		public static void SetExecutionOrder(Type type, int order) { Loop.order[type] = order; }

		// ---- frames ----

		public static void Frame(float dt = 1f / 60f) {
			if (Loop.inFrame) throw new InvalidOperationException("Host.Frame called inside a frame.");
			Loop.Frame(dt);
		}

		public static void Frames(int n, float dt = 1f / 60f) {
			for (int i = 0; i < n; i++) Frame(dt);
		}

		// ---- device ----

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		// Animator states and Animation clips of this name last this long (else 0).
		public static void SetClipLength(string name, float seconds) { clipLengths[name] = seconds; }

		// Every saved key with its value as text, sorted by key.
		public static IEnumerable<KeyValuePair<string, string>> PlayerPrefsDump() { return PlayerPrefs.Dump(); }

		internal static float ClipLength(string name) {
			float s;
			return name != null && clipLengths.TryGetValue(name, out s) ? s : 0f;
		}

		// ---- input, for the next frame ----

		public static void MouseDown(Vector2 p) {
			Input.FrameInput f = Input.Next(0);
			f.down[0] = true;
			f.mouse = p;
		}

		public static void MouseUp(Vector2 p) {
			Input.FrameInput f = Input.Next(0);
			f.up[0] = true;
			f.mouse = p;
		}

		public static void Touch(Vector2 p, TouchPhase phase, Vector2 delta = default(Vector2)) {
			Input.FrameInput f = Input.Next(0);
			f.touches.Add(new UnityEngine.Touch { position = p, deltaPosition = delta, phase = phase });
		}

		public static void KeyDown(KeyCode k) { Input.Next(0).keys.Add(k); }

		// Mouse down and a touch beginning next frame; mouse up and the touch ending the frame after.
		public static void Tap(Vector2 p) {
			for (int i = 0; i < 2; i++) {
				Input.FrameInput f = Input.Next(i);
				if (i == 0) f.down[0] = true; else f.up[0] = true;
				f.mouse = p;
				f.touches.Add(new UnityEngine.Touch { position = p, phase = i == 0 ? TouchPhase.Began : TouchPhase.Ended });
			}
		}

		// Clicks the button as the UI would: only an interactable, enabled button of an active object.
		public static bool Click(Button b) {
			if (Object.Dead(b) || !b.isActiveAndEnabled || !b.interactable) return false;
			b.onClick.Invoke();
			return true;
		}
	}
}
