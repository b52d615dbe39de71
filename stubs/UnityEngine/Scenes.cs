// Stand-in for Unity's scene loading (SceneManager, Scene, AsyncOperation), Resources, PlayerPrefs
// and Application: a plain replacement so the game's scripts run without the engine. Scenes are
// not files: the host registers each one with a name, a build index and a builder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	/// <summary>
	/// Runs scene loads as requests settled around frames, serves assets and text files by path,
	/// keeps preferences in a dictionary and passes Application queries to Host; its AsyncOperation
	/// carries only isDone, while Unity's also has progress and allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	static class Scenes {
		internal class Entry { internal string name; internal int index; internal Action build; }
		class Request { internal Entry scene; internal AsyncOperation op; internal int frame; internal bool duringFrame; }

		internal static List<Entry> registered = new List<Entry>();
		internal static Entry active;
		static List<Request> pending = new List<Request>();

		internal static void Reset() {
			registered.Clear();
			active = null;
			pending.Clear();
		}

		internal static Entry Get(string name) {
			Entry e = registered.Find(s => s.name == name);
			if (e == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return e;
		}
		internal static Entry Get(int index) {
			Entry e = registered.Find(s => s.index == index);
			if (e == null) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
			return e;
		}

		internal static AsyncOperation Ask(Entry e, bool async) {
			Request r = new Request { scene = e, op = new AsyncOperation(), frame = Time.frameCount, duringFrame = Loop.inFrame && !async };
			pending.Add(r);
			return r.op;
		}

		// At a frame's start: every load asked for before it. After a frame: the plain loads asked
		// for during it (an async load always finishes on a later frame).
		internal static void RunPending() {
			foreach (Request r in pending.ToArray()) {
				bool now = Loop.inFrame ? r.frame < Time.frameCount : r.duringFrame;
				if (!now) continue;
				pending.Remove(r);
				Load(r.scene);
				r.op.isDone = true;
			}
		}

		// Removes what DontDestroyOnLoad didn't keep, builds the scene, wakes it and sends
		// OnLevelWasLoaded(buildIndex) to every active behaviour.
		internal static void Load(Entry e) {
			foreach (GameObject g in Object.AllGameObjects())
				if (!g.destroyed && g.transform.parentT == null && !g.keep) Loop.DestroyNow(g);
			active = e;
			Time.levelLoadD = Time.timeD;
			Loop.Build(e.build);
			foreach (GameObject g in Object.AllGameObjects())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Messages.Send(c, "OnLevelWasLoaded", e.index);
		}
	}

	namespace SceneManagement {
		public struct Scene {
			internal string sceneName;
			internal int index;
			public string name { get { return sceneName; } }
			public int buildIndex { get { return index; } }
			public bool IsValid() { return sceneName != null; }
		}

		public static class SceneManager {
			public static Scene GetActiveScene() {
				return Scenes.active == null ? new Scene { sceneName = "", index = -1 } : new Scene { sceneName = Scenes.active.name, index = Scenes.active.index };
			}
			public static void LoadScene(int sceneBuildIndex) { Scenes.Ask(Scenes.Get(sceneBuildIndex), false); }
			public static AsyncOperation LoadSceneAsync(string sceneName) { return Scenes.Ask(Scenes.Get(sceneName), true); }
		}
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, TextAsset> files = new Dictionary<string, TextAsset>();

		internal static void Reset() { assets.Clear(); files.Clear(); }

		// A registered asset, else a file of the Resources folder named path plus any extension.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) {
			Object o;
			if (assets.TryGetValue(path, out o) && !Object.Dead(o) && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			TextAsset t;
			if (files.TryGetValue(path, out t)) return t;
			string dir = Path.GetDirectoryName(Path.Combine(Host.ResourcesFolder, path));
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == file) {
					t = new TextAsset(File.ReadAllText(f)) { name = file };
					files[path] = t;
					return t;
				}
			return null;
		}
		// Every live GameObject or component, active or not.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object {
			List<T> list = new List<T>();
			foreach (GameObject g in GameObject.registry) {
				if (g is T) list.Add(g as T);
				foreach (Component c in g.components) if (c is T) list.Add(c as T);
			}
			return list.ToArray();
		}
		/// <summary>
		/// Returns an operation that is already done and unloads nothing, whereas Unity frees
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	// Kept in memory; when Host.PlayerPrefsFile names a file, it is read on first use and Save
	// writes it (one "type key value" line per key, key and value escaped).
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;

		internal static void Reset() { prefs = null; }

		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				string f = Host.PlayerPrefsFile;
				if (f != null && File.Exists(f))
					foreach (string line in File.ReadAllLines(f)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Unescape(p[1]), v = Unescape(p[2]);
						prefs[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return prefs;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		internal static IEnumerable<KeyValuePair<string, string>> Dump() {
			List<string> keys = new List<string>(Prefs.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string k in keys) yield return new KeyValuePair<string, string>(k, Convert.ToString(Prefs[k], CultureInfo.InvariantCulture));
		}

		public static void Save() {
			string f = Host.PlayerPrefsFile;
			if (f == null) return;
			StringBuilder b = new StringBuilder();
			foreach (var p in Prefs) {
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(f, b.ToString());
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Dutch, English, Japanese }

	public static class Application {
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		/// <summary>
		/// Always false here; Unity reports true while its splash screen is playing.
		/// </summary>
		public static bool isShowingSplashScreen { get { return false; } }
		public static string dataPath { get { return Host.DataPath; } }
		/// <summary>
		/// Only sets Host.QuitCalled; Unity's player closes the application.
		/// </summary>
		public static void Quit() { Host.QuitCalled = true; }
		public static void OpenURL(string url) {
			// Records and logs the URL; Unity opens it in the system's browser or handler.
			Host.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}
	}
}
