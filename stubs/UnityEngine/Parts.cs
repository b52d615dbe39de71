// Stand-in for Unity's renderer, animation, particle, audio and camera parts and for its plain
// assets (Material, Sprite, Texture, AudioClip, TextAsset, Mesh, ...): a plain replacement so the
// game's scripts run without the engine. Nothing is drawn or heard; each part keeps what it is
// told so a test can read it. Animation and animator clip lengths come from Host.SetClipLength.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Debug {
		/// <summary>
		/// All three levels print plain text to standard output, with no level mark or stack trace,
		/// unlike Unity's console.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	// ---- assets ----

	public class Texture : Object { }

	public class Texture2D : Texture {
		/// <summary>
		/// The size is ignored here, so the texture has no width or height, unlike Unity's
		/// Texture2D.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object {
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { name = texture == null ? "" : texture.name };
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
	}

	public class Mesh : Object {
		public Bounds bounds;
	}


	public class TextAsset : Object {
		string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public class AudioClip : Object {
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class AnimationClip : Object { }

	internal struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Straight lines between the keys; constant before the first and after the last.
	public class AnimationCurve {
		internal Keyframe[] keys = new Keyframe[0];
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve { keys = new[] { new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd) } };
		}
		public float Evaluate(float time) {
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	// ---- renderers ----

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		// A default material stands in for the one every renderer has in a scene.
		public Material material {
			// Unity's material getter gives this renderer its own copy of the shared material.
			// Here it returns the shared one itself, so a change shows on every renderer that
			// shares it.
			get { if (sharedMaterial == null) sharedMaterial = new Material { name = "Default-Material" }; return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		/// <summary>
		/// The widths are ignored here, while Unity sets the line's start and end width.
		/// </summary>
		public void SetWidth(float start, float end) { }
	}

	public class GUITexture : Behaviour {
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	// ---- animation ----

	public struct AnimatorStateInfo {
		internal float len;
		public float length { get { return len; } }
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4 }

	public class AnimatorControllerParameter {
		public string name;
		public AnimatorControllerParameterType type;
	}

	public class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		[NonSerialized] Dictionary<int, KeyValuePair<string, double>> states = new Dictionary<int, KeyValuePair<string, double>>();
		Dictionary<string, object> values = new Dictionary<string, object>();

		public void Play(string stateName) { Play(stateName, 0, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) {
			// A negative layer goes to layer 0 here, while Unity's -1 means the first layer that
			// holds the state.
			if (layer < 0) layer = 0;
			float len = Host.ClipLength(stateName);
			states[layer] = new KeyValuePair<string, double>(stateName, Time.timeD - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime) * len);
		}
		/// <summary>
		/// transitionDuration is ignored here, so the state switches at once, with no blend as in
		/// Unity.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName, 0, 0f); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
		public void Stop() { states.Clear(); }

		// The state the layer is in (null before any Play), for tests and the example's print.
		public string CurrentState(int layer = 0) {
			KeyValuePair<string, double> s;
			return states.TryGetValue(layer, out s) ? s.Key : null;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			KeyValuePair<string, double> s;
			if (!states.TryGetValue(layerIndex, out s)) return new AnimatorStateInfo();
			return new AnimatorStateInfo { len = Host.ClipLength(s.Key) };
		}

		// The parameters set so far (there is no controller asset to list them from).
		public AnimatorControllerParameter[] parameters {
			get {
				List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
				foreach (var p in values)
					list.Add(new AnimatorControllerParameter { name = p.Key, type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float });
				return list.ToArray();
			}
		}

		public void SetBool(string name, bool value) { values[name] = value; }
		public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && v is bool && (bool)v; }
	}

	public class AnimationState {
		internal string clipName;
		internal bool playing;
		internal double start;
		public float length { get { return Host.ClipLength(clipName); } }
		public float time {
			get { return playing ? (float)(Time.timeD - start) : 0f; }
			set { start = Time.timeD - value; }
		}
	}

	// A clip plays for its length (Host.SetClipLength), then stops; Play does not rewind a clip that
	// is still playing.
	public class Animation : Behaviour {
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name creates a new state here, while Unity's indexer gives null for a clip
		/// the component does not hold.
		/// </summary>
		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { clipName = name };
				return s;
			}
		}
		/// <summary>
		/// Play always returns true here, even for a name never added, while Unity returns false
		/// when there is no such clip.
		/// </summary>
		public bool Play(string animation) {
			AnimationState st = this[animation];
			bool running = IsPlaying(animation);
			foreach (AnimationState s in states.Values) s.playing = false;
			st.playing = true;
			if (!running)
				st.start = Time.timeD;
			return true;
		}
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		/// <summary>
		/// The clip is ignored here and only a state named newName is made, whereas Unity adds the
		/// clip itself.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName) { AnimationState s = this[newName]; }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
		public bool IsPlaying(string name) {
			AnimationState s;
			return states.TryGetValue(name, out s) && s.playing && s.time < s.length;
		}
	}

	// ---- particles ----

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public float lifetime;
		}

		public float duration = 5f;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] double playedAt, agedAt;
		[NonSerialized] List<Particle> live = new List<Particle>();
		// How many times Play was called (for tests).
		[NonSerialized] public int playCount;

		internal override void EngineAwake() { if (playOnAwake) Play(); }

		// Play emits min(maxParticles, emissionRate * duration) particles at the system's position.
		public void Play() {
			playing = true;
			playCount++;
			playedAt = agedAt = Time.timeD;
			live.Clear();
			// All particles appear at once at Play here, while Unity emits them over time at
			// emissionRate.
			int n = Math.Min(maxParticles, (int)Math.Ceiling(emissionRate * duration));
			for (int i = 0; i < n; i++)
				live.Add(new Particle { position = transform.position, lifetime = startLifetime });
		}
		public void Stop() { playing = false; }

		void Age() {
			float dt = (float)(Time.timeD - agedAt);
			agedAt = Time.timeD;
			for (int i = 0; i < live.Count; i++) { Particle p = live[i]; p.lifetime -= dt; live[i] = p; }
			live.RemoveAll(p => p.lifetime <= 0f);
		}

		// A system that does not loop stops once its duration is over and its particles are gone.
		public bool isPlaying {
			get {
				Age();
				if (playing && !loop && Time.timeD - playedAt >= duration && live.Count == 0) playing = false;
				return playing;
			}
		}
		public bool isStopped { get { return !isPlaying && live.Count == 0; } }

		public int GetParticles(Particle[] particles) {
			Age();
			int n = Math.Min(particles.Length, live.Count);
			for (int i = 0; i < n; i++) particles[i] = live[i];
			return n;
		}
		public void SetParticles(Particle[] particles, int size) {
			live.Clear();
			for (int i = 0; i < size && i < particles.Length; i++) if (particles[i].lifetime > 0f) live.Add(particles[i]);
			agedAt = Time.timeD;
		}
	}

	// ---- audio ----

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute, loop;
		public bool playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] double startedAt;
		// Every clip played, by Play or PlayOneShot, in order (for tests).
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		internal override void EngineAwake() { if (playOnAwake && enabled && clip != null) Play(); }

		/// <summary>
		/// Pitch is ignored in timing here: isPlaying counts the clip's length in real time
		/// whatever the pitch, while in Unity a higher pitch ends the clip sooner.
		/// </summary>
		public void Play() {
			playing = true;
			startedAt = Time.realD;
			played.Add(clip);
		}
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		// A clip plays for its length (forever when it loops).
		public bool isPlaying { get { return playing && clip != null && (loop || Time.realD - startedAt < clip.length); } }
	}

	// ---- camera ----

	// Looks along its transform's forward (+z unrotated). Screen points are pixels of the
	// camera's rect on a Screen.width x Screen.height screen.
	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float aspectSet = -1f;

		public static Camera main {
			get {
				foreach (GameObject g in GameObject.registry)
					if (g.tag == "MainCamera" && g.activeInHierarchy) {
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float pixelWidth { get { return rect.width * Screen.width; } }
		float pixelHeight { get { return rect.height * Screen.height; } }
		public float aspect {
			get { return aspectSet > 0f ? aspectSet : pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; }
			set { aspectSet = value; }
		}

		// Half sizes of the view at distance z.
		void Half(float z, out float hw, out float hh) {
			hh = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;
			hw = hh * aspect;
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float hw, hh;
			Half(v.z, out hw, out hh);
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z);
			return transform.position + transform.rotation * local;
		}
		Vector3 ScreenToViewportPoint(Vector3 p) {
			return new Vector3((p.x - rect.x * Screen.width) / pixelWidth, (p.y - rect.y * Screen.height) / pixelHeight, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 v = ScreenToViewportPoint(position);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.rotation * Vector3.forward);
			return new Ray(near, near - transform.position);
		}

		Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hw, hh;
			Half(local.z, out hw, out hh);
			return new Vector3(local.x / (2f * hw) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
		}
	}
}
