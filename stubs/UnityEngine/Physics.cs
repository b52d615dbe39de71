// Stand-in for Unity's physics (Collider, BoxCollider, CapsuleCollider, CharacterController,
// Physics.Raycast / IgnoreCollision, RaycastHit and the trigger messages): a plain replacement so
// the game's scripts run without the engine. Shapes are axis-aligned boxes in world space;
// CharacterController.Move moves its transform by the motion, with no collision response.
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// Local box size (centered on the transform, in its space) for the shapes that turn with
		// the transform.
		internal virtual void GetLocalBox(out Vector3 size) {
			size = new Vector3(0f, 0f, 0f);
		}

		// The 8 corners of the local box scaled by the lossy scale, turned by the rotation and
		// moved to the position; the world box holds them all.
		internal virtual void GetWorldBox(out Vector3 min, out Vector3 max) {
			Vector3 size;
			GetLocalBox(out size);
			Transform t = transform;
			Vector3 pos = t.position;
			Quaternion rot = t.rotation;
			Vector3 scale = t.lossyScale;
			Vector3 half = size * 0.5f;
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++) {
				Vector3 local = new Vector3(
					(i & 1) == 0 ? -half.x : half.x,
					(i & 2) == 0 ? -half.y : half.y,
					(i & 4) == 0 ? -half.z : half.z);
				Vector3 w = pos + rot * PhysicsWorld.Scale(scale, local);
				min = new Vector3(System.Math.Min(min.x, w.x), System.Math.Min(min.y, w.y), System.Math.Min(min.z, w.z));
				max = new Vector3(System.Math.Max(max.x, w.x), System.Math.Max(max.y, w.y), System.Math.Max(max.z, w.z));
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override void GetLocalBox(out Vector3 s) {
			s = size;
		}
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f;
		public float height = 2f;

		// Along the local Y axis.
		internal override void GetLocalBox(out Vector3 s) {
			float d = radius * 2f;
			s = new Vector3(d, System.Math.Max(height, d), d);
		}
	}

	// The controller's capsule stays upright whatever the transform's rotation, so its world box
	// is the upright capsule's box around its position.
	public class CharacterController : Collider {
		public float radius = 0.5f;
		public float height = 2f;
		public bool detectCollisions = true;

		public void Move(Vector3 motion) {
			transform.position = transform.position + motion;
		}

		internal override void GetWorldBox(out Vector3 min, out Vector3 max) {
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector3 c = t.position;
			float r = radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.z));
			float h = System.Math.Max(height * System.Math.Abs(scale.y) * 0.5f, r);
			Vector3 ext = new Vector3(r, h, r);
			min = c - ext;
			max = c + ext;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics {
		// Every layer but 2 (Ignore Raycast).
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// Nearest hit among enabled colliders of active objects whose layer is in the mask,
		// triggers included; a collider whose box holds the origin is not hit. Equal distances go
		// to the collider created first.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float len = direction.magnitude;
			if (len <= 0f) {
				return false;
			}
			Vector3 dir = direction / len;
			Collider best = null;
			float bestT = 0f;
			foreach (Collider c in PhysicsWorld.LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				Vector3 min, max;
				c.GetWorldBox(out min, out max);
				float t;
				if (!PhysicsWorld.RayBox(origin, dir, min, max, out t) || t > maxDistance) {
					continue;
				}
				if (best == null || t < bestT) {
					best = c;
					bestT = t;
				}
			}
			if (best == null) {
				return false;
			}
			hitInfo.collider = best;
			hitInfo.distance = bestT;
			hitInfo.point = origin + dir * bestT;
			return true;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) {
			PhysicsWorld.SetIgnored(collider1, collider2, ignore);
		}
	}

	// Run by the player loop (Host) after each fixed step: the trigger pass. Pairs are a trigger
	// collider and a CharacterController on another object, both enabled on active objects, not
	// ignored, the controller's detectCollisions on, with overlapping world boxes.
	internal static class PhysicsWorld {
		struct Pair {
			public Collider trigger;
			public Collider other;
		}

		static List<Pair> touching = new List<Pair>();
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		internal static void Clear() {
			touching.Clear();
			ignored.Clear();
		}

		internal static void SetIgnored(Collider a, Collider b, bool ignore) {
			if (ignore) {
				ignored.Add((a, b));
				ignored.Add((b, a));
			} else {
				ignored.Remove((a, b));
				ignored.Remove((b, a));
			}
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static bool Alive(Object o) {
			return (object)o != null && o != null;
		}

		// Enabled colliders of active objects, in object creation order, then component order.
		internal static List<Collider> LiveColliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Object.AllGameObjects()) {
				if (!Alive(go) || !go.activeInHierarchy) {
					continue;
				}
				foreach (Collider c in go.GetComponents<Collider>()) {
					if (Alive(c) && c.enabled) {
						list.Add(c);
					}
				}
			}
			return list;
		}

		// Slab test against a world box. False when the box holds the origin (bounds included).
		internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t) {
			t = 0f;
			if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && o.z >= min.z && o.z <= max.z) {
				return false;
			}
			float tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (da == 0f) {
					if (oa < lo || oa > hi) {
						return false;
					}
					continue;
				}
				float t1 = (lo - oa) / da;
				float t2 = (hi - oa) / da;
				if (t1 > t2) {
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > tNear) {
					tNear = t1;
				}
				if (t2 < tFar) {
					tFar = t2;
				}
				if (tNear > tFar || tFar < 0f) {
					return false;
				}
			}
			if (tNear < 0f) {
				return false;
			}
			t = tNear;
			return true;
		}

		static bool IsBody(Collider c) {
			CharacterController cc = c as CharacterController;
			return cc != null && !cc.isTrigger && cc.detectCollisions;
		}

		internal static void Step() {
			List<Collider> colliders = LiveColliders();
			int n = colliders.Count;
			Vector3[] mins = new Vector3[n];
			Vector3[] maxs = new Vector3[n];
			for (int i = 0; i < n; i++) {
				colliders[i].GetWorldBox(out mins[i], out maxs[i]);
			}
			List<Pair> now = new List<Pair>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Collider a = colliders[i];
					Collider b = colliders[j];
					Collider trigger, other;
					if (a.isTrigger && IsBody(b)) {
						trigger = a;
						other = b;
					} else if (b.isTrigger && IsBody(a)) {
						trigger = b;
						other = a;
					} else {
						continue;
					}
					if (ReferenceEquals(a.gameObject, b.gameObject) || ignored.Contains((a, b))) {
						continue;
					}
					if (mins[i].x <= maxs[j].x && maxs[i].x >= mins[j].x
						&& mins[i].y <= maxs[j].y && maxs[i].y >= mins[j].y
						&& mins[i].z <= maxs[j].z && maxs[i].z >= mins[j].z) {
						now.Add(new Pair { trigger = trigger, other = other });
					}
				}
			}

			List<Pair> before = touching;
			touching = now;
			HashSet<(Collider, Collider)> wasTouching = new HashSet<(Collider, Collider)>();
			foreach (Pair p in before) {
				wasTouching.Add((p.trigger, p.other));
			}
			HashSet<(Collider, Collider)> isTouching = new HashSet<(Collider, Collider)>();
			foreach (Pair p in now) {
				isTouching.Add((p.trigger, p.other));
			}

			// Enter on the first step of a contact, Stay on the later ones, then Exit for the
			// contacts that ended; both objects get the message with the other collider.
			foreach (Pair p in now) {
				Send(p, wasTouching.Contains((p.trigger, p.other)) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (Pair p in before) {
				if (!isTouching.Contains((p.trigger, p.other))) {
					Send(p, "OnTriggerExit");
				}
			}
		}

		// A destroyed collider gets no more messages and is passed to none.
		static void Send(Pair p, string message) {
			if (!Alive(p.trigger) || !Alive(p.other)) {
				return;
			}
			GameObject a = p.trigger.gameObject;
			GameObject b = p.other.gameObject;
			if (Alive(a)) {
				SendTo(a, message, p.other);
			}
			if (Alive(p.trigger) && Alive(p.other) && Alive(b)) {
				SendTo(b, message, p.trigger);
			}
		}

		// Calls the method on every MonoBehaviour of the object, enabled or not, whatever its access.
		static void SendTo(GameObject g, string message, Collider other) {
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Messages.Send(c, message, other);
		}
	}
}
