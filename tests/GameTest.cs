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
	protected static void StartGame () {
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		Frames(400);
	}

	// The game started and Start clicked: the chapter wheel of MainMenuNew (its first showing loads
	// the character models).
	protected static void ToWheel () {
		StartGame();
		Click("StartButton");
		Frames(200);
	}

	// From the wheel at chapter 1: both stages of chapter 1 cleared with three discs (stage 2's
	// taught platform tapped blue); Next after the last opens the wheel on chapter 2.
	protected static void PlayChapter1 () {
		Click("ChapterGo");
		Frames(30);
		Click("LevelButton1");
		Frames(300);
		Click("TapToStart");
		Frames(700);
		Click("NextLevelButton");
		Frames(300);
		Click("TapToStart");
		TapAt(6, 0);
		Frames(700);
		Click("NextLevelButton");
		Frames(300);
	}

	// The unlock-all purchase where the player meets it: after chapter 1 the wheel opens on the
	// locked chapter 2 with the offer, and the billing stand-in pays at this test's own call.
	protected static void BuyChapters () {
		PlayChapter1();
		UnityEngine.Purchasing.BillingTestControl.PayNextPurchase();
		Click("InappChapters");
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

	// Frames until done, pressing x2 when the x2 tutorial holds play for it; each runs after every
	// frame.
	protected static void RunUntil (Func<bool> done, Action each = null, int limit = 3000) {
		for (int f = 0; f < limit && !done(); f++) {
			GameObject x2 = GameObject.Find("SpeedX2");
			if (Time.timeScale == 0 && x2 != null && x2.GetComponent<FastForwardTutorial>() != null && x2.GetComponent<Button>().enabled)
				Click("SpeedX2");
			else
				Frames(1);
			if (each != null)
				each();
		}
		Assert.True(done(), "not reached in " + limit + " frames");
	}

	// The screen point where the world point (x, y) is.
	protected static Vector2 OnScreen (float x, float y) {
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		return new Vector2(s.x, s.y);
	}

	// A tap on the screen where the world point (x, y) is.
	protected static void TapAt (float x, float y) {
		Host.Tap(OnScreen(x, y));
		Frames(2);
	}

	protected static string Text (string name) {
		return Get<Text>(name).text;
	}

	protected static int SavedInt (string key) {
		return PlayerPrefs.GetInt(key);
	}
}
