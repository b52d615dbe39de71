// The host side of the engine stand-in (not a Unity type): what a program or a test uses to drive
// the game's scripts without Unity. It registers scenes and Resources assets, runs frames, feeds
// input for the next frame, sets the device facts (screen, language, network) and reads back what
// the scripts asked of the device (opened URLs, Quit). A tap lands on the buttons marked with
// CoverScreen first, and on nothing while an object marked with CoverScreen(name) is active.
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
		static readonly List<Button> screenButtons = new List<Button>();
		static readonly List<string> screenCovers = new List<string>();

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
			OpenedUrls.Clear();
			screenButtons.Clear();
			screenCovers.Clear();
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

		public static void MouseUp(Vector2 p) {
			Input.FrameInput f = Input.Next(0);
			f.up[0] = true;
			f.mouse = p;
		}

		public static void KeyDown(KeyCode k) { Input.Next(0).keys.Add(k); }

		// The button covers the whole screen: a tap lands on it while it is active and interactable.
		public static void CoverScreen(Button b) { screenButtons.Add(b); }

		// An active object of this name (a prefab's part, found again in each copy) is drawn over
		// everything: a tap then is over UI and clicks nothing.
		public static void CoverScreen(string objectName) { screenCovers.Add(objectName); }

		// Mouse down and a touch beginning next frame; mouse up and the touch ending the frame after.
		// A tap on a button (the last marked by CoverScreen that can be clicked) is over UI for both
		// frames and clicks it on release; elsewhere it reaches the game alone.
		public static void Tap(Vector2 p) {
			bool covered = screenCovers.Exists(n => GameObject.Find(n) != null);
			Button cover = covered ? null : screenButtons.FindLast(b => !Object.Dead(b) && b.isActiveAndEnabled && b.interactable);
			for (int i = 0; i < 2; i++) {
				Input.FrameInput f = Input.Next(i);
				if (i == 0) f.down[0] = true; else f.up[0] = true;
				f.mouse = p;
				f.touches.Add(new UnityEngine.Touch { position = p, phase = i == 0 ? TouchPhase.Began : TouchPhase.Ended });
				f.overUI = covered || cover != null;
			}
			Input.Next(1).click = cover;
		}

		// One finger pressed at a, held still 20 frames, moved to b over 5, then lifted; returns the
		// frames it takes.
		public static int Drag(Vector2 a, Vector2 b) {
			for (int i = 0; i <= 26; i++) {
				Input.FrameInput f = Input.Next(i);
				f.mouse = Vector2.Lerp(a, b, (i - 20) / 5f);
				TouchPhase phase = i == 0 ? TouchPhase.Began : i <= 20 ? TouchPhase.Stationary : i <= 25 ? TouchPhase.Moved : TouchPhase.Ended;
				f.touches.Add(new UnityEngine.Touch { position = f.mouse.Value, deltaPosition = phase == TouchPhase.Moved ? (b - a) * 0.2f : default(Vector2), phase = phase });
			}
			Input.Next(0).down[0] = true;
			Input.Next(26).up[0] = true;
			return 27;
		}

		// Two fingers either side of centre, their gap going from `from` to `to` pixels over 10
		// frames, then lifted; returns the frames it takes.
		public static int Pinch(Vector2 centre, float from, float to) {
			for (int i = 0; i <= 11; i++) {
				float gap = from + (to - from) * Mathf.Min(i, 10) / 10f;
				float step = i == 0 || i == 11 ? 0f : (to - from) / 10f;
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved;
				for (int side = -1; side <= 1; side += 2)
					Input.Next(i).touches.Add(new UnityEngine.Touch { position = centre + new Vector2(side * gap / 2f, 0f), deltaPosition = new Vector2(side * step / 2f, 0f), phase = phase });
			}
			return 12;
		}

		// Clicks the button as the UI would: only an interactable, enabled button of an active object.
		public static bool Click(Button b) {
			if (Object.Dead(b) || !b.isActiveAndEnabled || !b.interactable) return false;
			b.onClick.Invoke();
			return true;
		}
	}
}
