// Small helpers the scene and prefab builders use (the part of the Unity editor that makes
// objects, sets their inspector fields and wires Button onClick to a method).
using System;
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build {
	static GameObject prefabHolder;

	// A new object named name under parent (null: scene root). For an object that starts
	// inactive, call Inactive() after its children are built.
	public static GameObject Obj (string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	// A UI object (RectTransform) named name under parent.
	public static GameObject UI (string name, Transform parent = null, bool active = true) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent, false);
		if (!active)
			go.SetActive(false);
		return go;
	}

	// An object with one component added; returns the component.
	public static T Obj<T> (string name, Transform parent = null) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	public static GameObject Tag (GameObject go, string tag) {
		go.tag = tag;
		return go;
	}

	public static GameObject Inactive (GameObject go) {
		go.SetActive(false);
		return go;
	}

	// A Canvas root (Canvas + CanvasScaler-free GraphicRaycaster) for UI objects.
	public static GameObject Canvas (string name, Transform parent = null) {
		GameObject go = UI(name, parent);
		go.AddComponent<Canvas>();
		go.AddComponent<GraphicRaycaster>();
		return go;
	}

	public static Text Text (string name, Transform parent, string text = "") {
		GameObject go = UI(name, parent);
		Text t = go.AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image (string name, Transform parent, Sprite sprite = null, bool active = true) {
		GameObject go = UI(name, parent, active);
		Image img = go.AddComponent<Image>();
		img.sprite = sprite;
		return img;
	}

	// A Button with its Image (button.image) and onClick wired to the given method.
	// label: when given, a child Text named labelName with that text.
	public static Button Button (string name, Transform parent, UnityAction onClick = null,
			string label = null, string labelName = null, Sprite sprite = null) {
		GameObject go = UI(name, parent);
		Image img = go.AddComponent<Image>();
		img.sprite = sprite != null ? sprite : Sprite(name);
		Button b = go.AddComponent<Button>();
		b.targetGraphic = img;
		if (onClick != null)
			UnityEventTools.AddPersistentListener(b.onClick, onClick);
		if (label != null)
			Text(labelName, go.transform, label);
		return b;
	}

	// Wires one more method to an existing button.
	public static Button OnClick (Button b, UnityAction onClick) {
		UnityEventTools.AddPersistentListener(b.onClick, onClick);
		return b;
	}

	public static Animator Animator (GameObject go, bool enabled = true, string controllerName = null) {
		Animator a = go.AddComponent<Animator>();
		if (controllerName != null)
			a.runtimeAnimatorController = Controller(controllerName);
		a.enabled = enabled;
		return a;
	}

	public static RuntimeAnimatorController Controller (string name) {
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		c.name = name;
		return c;
	}

	// Blank placeholder art and sounds, named after what they stand for.
	public static Texture2D Texture (string name) {
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	public static Sprite Sprite (string name) {
		Sprite s = UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	public static Sprite[] Sprites (params string[] names) {
		Sprite[] r = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
			r[i] = Sprite(names[i]);
		return r;
	}

	public static AudioClip Clip (string name) {
		return AudioClip.Create(name, 441, 1, 44100, false);
	}

	// Prefabs: assets that are not part of any scene. Each prefab root sits (active) under one
	// inactive, persistent holder, so none of its scripts wake; Instantiate puts an active copy at
	// the scene root (Unity's semantics for a prefab). Register Resources prefabs with
	// Host.RegisterResource(path, prefab).
	public static GameObject Prefab (string name) {
		return Obj(name, Holder());
	}

	// A prefab whose root is a UI object (RectTransform).
	public static GameObject UIPrefab (string name) {
		return UI(name, Holder());
	}

	static Transform Holder () {
		if (prefabHolder == null) {
			prefabHolder = new GameObject("~Prefabs");
			prefabHolder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabHolder);
		}
		return prefabHolder.transform;
	}

	// Forget the holder (Host.Reset destroys every object, the holder too).
	public static void ResetPrefabs () {
		prefabHolder = null;
	}

}

// Stands in for an Animator controller's clips (assets the example builds in code): while the
// Animator is enabled, each watched bool shows or hides its panel the way the slide-in clips do,
// and clip events (methods the scripts leave to animation events) fire when the Animator is
// first enabled or when a bool turns on.
public class AnimatorClips : MonoBehaviour {
	public Animator animator;
	readonly System.Collections.Generic.List<KeyValuePair<string, GameObject>> shows =
		new System.Collections.Generic.List<KeyValuePair<string, GameObject>>();
	readonly System.Collections.Generic.List<KeyValuePair<string, Action>> onBool =
		new System.Collections.Generic.List<KeyValuePair<string, Action>>();
	readonly System.Collections.Generic.Dictionary<string, bool> last =
		new System.Collections.Generic.Dictionary<string, bool>();
	Action onEnabled;
	bool wasEnabled;

	public static AnimatorClips On (Animator animator) {
		AnimatorClips c = animator.gameObject.AddComponent<AnimatorClips>();
		c.animator = animator;
		return c;
	}

	// While the Animator is enabled, panel is active exactly when the bool is true.
	public AnimatorClips Shows (string boolName, GameObject panel) {
		shows.Add(new KeyValuePair<string, GameObject>(boolName, panel));
		return this;
	}

	// A clip event of the state the bool leads to: fires once each time the bool turns true
	// (after the panels are shown).
	public AnimatorClips OnBool (string boolName, Action action) {
		onBool.Add(new KeyValuePair<string, Action>(boolName, action));
		return this;
	}

	// Clip events of the entry state: fire once, the first frame the Animator is enabled.
	public AnimatorClips OnEnabled (Action action) {
		onEnabled += action;
		return this;
	}

	void LateUpdate () {
		if (animator == null || !animator.enabled)
			return;
		if (!wasEnabled) {
			wasEnabled = true;
			if (onEnabled != null)
				onEnabled();
		}
		foreach (KeyValuePair<string, GameObject> s in shows) {
			bool on = animator.GetBool(s.Key);
			if (s.Value.activeSelf != on)
				s.Value.SetActive(on);
		}
		foreach (KeyValuePair<string, Action> e in onBool) {
			bool on = animator.GetBool(e.Key);
			bool before;
			last.TryGetValue(e.Key, out before);
			if (on && !before)
				e.Value();
		}
		foreach (KeyValuePair<string, Action> e in onBool)
			last[e.Key] = animator.GetBool(e.Key);
	}
}
