// Stand-in for Unity's Input and Screen: a plain replacement so the game's scripts run without
// the engine. The host feeds touches, mouse buttons and keys frame by frame (Host.Tap, Host.Drag,
// Host.Pinch, Host.MouseUp, Host.KeyDown); each holds for its frame only. A tap the host lands on a
// button is over UI and clicks it on release, as the EventSystem does. Screen size is set by the
// host.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { Escape = 27 }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		internal class FrameInput {
			internal List<Touch> touches = new List<Touch>();
			internal bool[] down = new bool[3], up = new bool[3];
			internal List<KeyCode> keys = new List<KeyCode>();
			internal Vector3? mouse;
			internal bool overUI;
			internal Button click;
		}

		// queue[0] is the next frame's input, queue[1] the one after.
		internal static List<FrameInput> queue = new List<FrameInput>();
		static FrameInput now = new FrameInput();
		static Vector3 mouse;

		internal static FrameInput Next(int frame) {
			while (queue.Count <= frame) queue.Add(new FrameInput());
			return queue[frame];
		}

		internal static void Reset() {
			queue.Clear();
			now = new FrameInput();
			mouse = Vector3.zero;
		}

		internal static void NextFrame() {
			now = queue.Count > 0 ? queue[0] : new FrameInput();
			if (queue.Count > 0) queue.RemoveAt(0);
			if (now.mouse.HasValue) mouse = now.mouse.Value;
			Host.PointerOverUI = now.overUI;
		}

		// The EventSystem's part of the frame, before Update: the button released on is clicked.
		internal static void RunClick() {
			if (now.click == null) return;
			try {
				Host.Click(now.click);
			} catch (Exception e) {
				Loop.Report(e);
			}
		}

		public static int touchCount { get { return now.touches.Count; } }
		public static Touch GetTouch(int index) {
			if (index < 0 || index >= now.touches.Count) throw new ArgumentException("Index out of bounds.");
			return now.touches[index];
		}
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return now.down[button]; }
		public static bool GetMouseButtonUp(int button) { return now.up[button]; }
		public static bool GetKeyDown(KeyCode key) { return now.keys.Contains(key); }
	}

	public static class Screen {
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}
}
