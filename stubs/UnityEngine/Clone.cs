// Stand-in for Unity's Object.Instantiate: a plain replacement so the game's scripts run without
// the engine. A GameObject (or a component's GameObject) is copied with its whole hierarchy; each
// component gets the fields Unity would serialize (public or [SerializeField], of serializable
// types; the stand-in's own components get all their fields), and references that lead inside the
// copied hierarchy are pointed at the copies. The copy wakes once it is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	static class Cloner {
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CopyTree(source.transform, null, map, sources);
			root.name = source.name + "(Clone)";
			Transform rt = root.transform;
			rt.lp = position ?? source.transform.position;
			rt.lr = rotation ?? source.transform.rotation;
			foreach (Component c in sources) CopyFields(c, map[c], c.GetType(), map, 0);
			if (Loop.deferDepth == 0 && root.activeInHierarchy)
				foreach (GameObject g in root.Subtree())
					if (g.activeInHierarchy) Loop.Wake(g);
			return map[original];
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map, List<Component> sources) {
			GameObject o = t.go;
			GameObject g = t is RectTransform ? new GameObject(o.name, typeof(RectTransform)) : new GameObject(o.name);
			g.active = o.active;
			g.tag = o.tag;
			g.layer = o.layer;
			map[o] = g;
			Transform ct = g.transform;
			map[t] = ct;
			ct.lp = t.lp; ct.lr = t.lr; ct.ls = t.ls;
			if (t is RectTransform) ((RectTransform)ct).sizeDelta = ((RectTransform)t).sizeDelta;
			if (parent != null) { ct.parentT = parent; parent.children.Add(ct); }
			foreach (Component c in o.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				if (c is Behaviour) ((Behaviour)copy).SetEnabledQuiet(((Behaviour)c).enabled);
				g.components.Add(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in t.children) CopyTree(child, ct, map, sources);
			return g;
		}

		// Fields declared by type and its bases (the engine's base classes keep only [NonSerialized] ones).
		internal static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth) {
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				bool own = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) continue;
					if (!own && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (!own && !Serializable(f.FieldType)) continue;
					object v = CopyValue(f.GetValue(from), map, depth, own);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == engine) return true;
			return UserSerializable(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
		}

		// A [Serializable] class or struct of the game's own (not of the .NET library).
		static bool UserSerializable(Type t) {
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool own) {
			if (v == null) return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null)) {
				Object m;
				return map.TryGetValue(uo, out m) ? m : uo;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			if (depth > 7) return Skip;
			if (v is Array) {
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = CopyValue(a.GetValue(i), map, depth + 1, own);
					if (e != Skip) b.SetValue(e, i);
				}
				return b;
			}
			if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					object c = CopyValue(e, map, depth + 1, own);
					l.Add(c == Skip ? null : c);
				}
				return l;
			}
			if (t.Assembly == engine || UserSerializable(t)) {
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, t, map, depth + 1);
				return copy;
			}
			// The stand-in's own dictionaries are copied entry by entry.
			if (own && v is IDictionary) {
				IDictionary d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = e.Value;
				return d;
			}
			return own ? v : Skip;
		}
	}

	public partial class Object {
		// Assets (Material, Sprite, ...): a field-by-field copy named "(Clone)".
		internal virtual Object CloneAsset() {
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			o.destroyed = false;
			o.name = name + "(Clone)";
			return o;
		}
	}
}
