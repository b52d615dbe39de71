// The start: sets the game up the way the engine does (Setup), then reads commands from standard
// input, one a line, the way a player (and a level designer) acts. Debug.Log and the printouts go
// to standard output; at the end of input it exits.
//
// Commands:
//   frames N           run N frames (1/60 s each)
//   click NAME         the active object NAME's Button: onClick, if interactable (then 1 frame)
//   tap X Y            a tap at screen point (X, Y), pixels from the bottom left (2 frames); on
//                      a button that covers the screen (TapToStart) it clicks that button
//   tapobj NAME        a tap where the object NAME is on screen (Camera.main) (2 frames)
//   drag X1 Y1 X2 Y2   a finger held at (X1, Y1), moved to (X2, Y2), lifted (27 frames)
//   pinch X Y FROM TO  two fingers around (X, Y), their gap going from FROM to TO px (12 frames)
//   network on|off     the device reaches the network or not
//   key Escape         presses a key (1 frame)
//   export             attaches SceneToXML to the level: writes Scenes/XML/<scene>.xml (1 frame)
//   print NAME         active, position, rotation, Text, Image sprite and colour, Button,
//                      Animator, camera size, line ends, GUITexture, material and sprite colours
//                      of object NAME
//   prefs [PREFIX...]  the saved keys and their values (only those starting with a PREFIX)
//   # ...              a comment
// Application.Quit (Escape on the start menu) ends the program as it ends the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static int Main (string[] args) {
		Setup.Start(Directory.GetCurrentDirectory());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Run(line);
			if (Host.QuitCalled) {
				Console.WriteLine("Application.Quit");
				break;
			}
		}
		// Quitting saves the keys, as the player does.
		PlayerPrefs.Save();
		return 0;
	}

	// Runs one command line.
	public static void Run (string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		try {
			switch (cmd) {
			case "frames":
				Host.Frames(int.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "click":
				Click(arg);
				return;
			case "tap": {
				float[] p = Numbers(arg);
				Tap(new Vector2(p[0], p[1]));
				return;
			}
			case "tapobj":
				TapObject(arg);
				return;
			case "drag": {
				float[] p = Numbers(arg);
				Host.Frames(Host.Drag(new Vector2(p[0], p[1]), new Vector2(p[2], p[3])));
				return;
			}
			case "pinch": {
				float[] p = Numbers(arg);
				Host.Frames(Host.Pinch(new Vector2(p[0], p[1]), p[2], p[3]));
				return;
			}
			case "network":
				Host.InternetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				return;
			case "key":
				Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Host.Frame();
				return;
			case "export":
				Export();
				return;
			case "print":
				Console.WriteLine(Describe(arg));
				return;
			case "prefs":
				Console.WriteLine(Prefs(arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
				return;
			default:
				Console.WriteLine("unknown command: " + line);
				return;
			}
		} catch (Exception e) {
			Console.WriteLine("error in '" + line + "': " + e.GetType().Name + ": " + e.Message);
		}
	}

	static float[] Numbers (string arg) {
		return arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
	}

	// The active object name's Button: onClick when interactable, then one frame.
	public static void Click (string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("click: no active object " + name);
			return;
		}
		Button b = go.GetComponent<Button>();
		if (b == null) {
			Console.WriteLine("click: " + name + " has no Button");
			return;
		}
		try {
			if (!Host.Click(b))
				Console.WriteLine("click: " + name + " is not interactable");
		} catch (Exception e) {
			// The engine logs an exception thrown by a button's listener and goes on.
			Console.WriteLine("Exception in " + name + ".onClick: " + e);
		}
		Host.Frame();
	}

	// A tap: pressed this frame, released the next.
	public static void Tap (Vector2 p) {
		Host.Tap(p);
		Host.Frames(2);
	}

	public static void TapObject (string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("tapobj: no active object " + name);
			return;
		}
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		Tap(new Vector2(s.x, s.y));
	}

	// What a level designer does to export the open level: SceneToXML on an object of the level.
	public static void Export () {
		string folder = Path.Combine(Application.dataPath, "Scenes", "XML");
		Directory.CreateDirectory(folder);
		GameObject go = new GameObject("SceneExporter");
		go.AddComponent<SceneToXML>();
		Host.Frame();
		string file = Application.dataPath + "/Scenes/XML/" + SceneManager.GetActiveScene().name + ".xml";
		Console.WriteLine("exported " + file + (File.Exists(file) ? "" : " (not written)"));
	}

	// An object by name: the active one, else an inactive one of a scene (not a prefab).
	public static GameObject FindAny (string name) {
		GameObject go = GameObject.Find(name);
		if (go != null)
			return go;
		foreach (GameObject g in Resources.FindObjectsOfTypeAll<GameObject>()) {
			if (g.name == name && g.scene.IsValid() && g.transform.root.name != "~Prefabs")
				return g;
		}
		return null;
	}

	public static string Describe (string name) {
		GameObject go = FindAny(name);
		if (go == null)
			return name + ": not found";
		StringBuilder sb = new StringBuilder();
		sb.Append(name).Append(": active=").Append(go.activeInHierarchy ? "yes" : "no");
		if (go.activeSelf != go.activeInHierarchy)
			sb.Append(" (self active, parent inactive)");
		sb.Append(" position=").Append(VectorText(go.transform.position));
		if (go.transform.eulerAngles != Vector3.zero)
			sb.Append(" rotation=").Append(VectorText(go.transform.eulerAngles));
		if (go.transform.localScale != Vector3.one)
			sb.Append(" scale=").Append(VectorText(go.transform.localScale));
		Camera cam = go.GetComponent<Camera>();
		if (cam != null)
			sb.Append("\n  Camera: orthographicSize=").Append(cam.orthographicSize.ToString("0.###", CultureInfo.InvariantCulture));
		LineRenderer line = go.GetComponent<LineRenderer>();
		if (line != null)
			sb.Append("\n  LineRenderer: ").Append(string.Join(" - ", line.positions.Select(VectorText)));
		GUITexture gui = go.GetComponent<GUITexture>();
		if (gui != null)
			sb.Append("\n  GUITexture: color=").Append(ColorText(gui.color));
		Renderer r = go.GetComponent<Renderer>();
		if (r is SpriteRenderer)
			sb.Append("\n  SpriteRenderer: color=").Append(ColorText(((SpriteRenderer)r).color)).Append(r.enabled ? "" : " (disabled)");
		else if (r != null && r.sharedMaterial != null)
			sb.Append("\n  Renderer: material color=").Append(ColorText(r.sharedMaterial.color));
		Text t = go.GetComponent<Text>();
		if (t != null)
			sb.Append("\n  Text: \"").Append(t.text).Append("\"").Append(t.enabled ? "" : " (disabled)");
		Image img = go.GetComponent<Image>();
		if (img != null) {
			sb.Append("\n  Image: sprite=").Append(img.sprite != null ? img.sprite.name : "none");
			if (img.overrideSprite != img.sprite)
				sb.Append(" shown=").Append(img.overrideSprite != null ? img.overrideSprite.name : "none");
			sb.Append(" color=").Append(ColorText(img.color)).Append(img.enabled ? "" : " (disabled)");
		}
		Button b = go.GetComponent<Button>();
		if (b != null)
			sb.Append("\n  Button: interactable=").Append(b.interactable ? "yes" : "no");
		Animator a = go.GetComponent<Animator>();
		if (a != null) {
			sb.Append("\n  Animator: enabled=").Append(a.enabled ? "yes" : "no");
			string state = a.CurrentState();
			sb.Append(" state=").Append(state ?? "none");
			foreach (AnimatorControllerParameter p in a.parameters) {
				if (p.type == AnimatorControllerParameterType.Bool)
					sb.Append(" ").Append(p.name).Append("=").Append(a.GetBool(p.name) ? "true" : "false");
			}
		}
		return sb.ToString();
	}

	static string VectorText (Vector3 v) {
		return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z);
	}

	static string ColorText (Color c) {
		return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", c.r, c.g, c.b, c.a);
	}

	// The saved keys (only those starting with one of the prefixes, when given).
	public static string Prefs (params string[] prefixes) {
		StringBuilder sb = new StringBuilder("saved keys:");
		foreach (KeyValuePair<string, string> kv in Host.PlayerPrefsDump()) {
			if (prefixes.Length == 0 || prefixes.Any(p => kv.Key.StartsWith(p, StringComparison.Ordinal)))
				sb.Append("\n  ").Append(kv.Key).Append(" = ").Append(kv.Value);
		}
		return sb.ToString();
	}
}
