using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the game as a fresh process would (static fields back to their start values),
// on the scenes the example builds, and acts as a player: clicks, taps, keys and frames.
public abstract class GameTest : IDisposable {
	protected GameTest () {
		ResetGameStatics();
		Setup.Prepare();
	}

	public void Dispose () {
		Host.Reset();
	}

	// A new process: every static field of the game's classes back to its initial value.
	static void ResetGameStatics () {
		foreach (Type t in typeof(GameManager).Assembly.GetTypes()) {
			if (t.IsGenericTypeDefinition)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer != null)
				t.TypeInitializer.Invoke(null, null);
		}
	}

	// The game from its first scene, run until the start menu shows.
	protected void StartGame (int frames = 400) {
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		Frames(frames);
	}

	protected static void Frames (int n) {
		Host.Frames(n);
		NoScriptErrors();
	}

	protected static void NoScriptErrors () {
		Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions.Select(e => e.ToString())));
	}

	protected static GameObject Find (string name) {
		GameObject go = Program.FindAny(name);
		Assert.True(go != null, "no object " + name);
		return go;
	}

	protected static T Get<T> (string name) where T : Component {
		return Find(name).GetComponent<T>();
	}

	// A click on an active, interactable button, then one frame.
	protected static void Click (string name) {
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active button " + name);
		Assert.True(Host.Click(go.GetComponent<Button>()), name + " is not clickable");
		Frames(1);
	}

	protected static void TapObject (string name) {
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		Host.Tap(new Vector2(s.x, s.y));
		Frames(2);
	}

	protected static string Text (string name) {
		return Get<Text>(name).text;
	}

	protected static int SavedInt (string key) {
		return PlayerPrefs.GetInt(key);
	}
}
