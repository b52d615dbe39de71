// Stand-in for Unity's Transform and RectTransform: a plain replacement so the game's scripts run
// without the engine. Local position, rotation and scale; world values go through the parents.
// Scale is applied per axis before rotation (no shear), which is exact for uniform scales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		[System.NonSerialized] internal Transform parentT;
		[System.NonSerialized] internal List<Transform> children = new List<Transform>();
		[System.NonSerialized] internal Vector3 lp;
		[System.NonSerialized] internal Quaternion lr = Quaternion.identity;
		[System.NonSerialized] internal Vector3 ls = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position {
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? lr : parentT.rotation * lr; }
			// Kept normalised, as the engine does (a zero quaternion becomes the identity).
			set { value = Quaternion.Normalize(value); lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale {
			get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); }
		}

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 local = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}
		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 d = Quaternion.Inverse(lr) * (q - lp);
			return new Vector3(Div(d.x, ls.x), Div(d.y, ls.y), Div(d.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// In local space, as Unity's default.
		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform r = this; while (r.parentT != null) r = r.parentT; return r; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		// The child goes last among the new parent's children; by default its world pose stays.
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		// Direct children only, inactive ones included.
		public Transform Find(string n) {
			foreach (Transform c in children) if (c.go.name == n) return c;
			return null;
		}
		public Transform FindChild(string n) { return Find(n); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal virtual void CopyFrom(Transform o) {
			lp = o.lp; lr = o.lr; ls = o.ls;
			parentT = o.parentT;
			children = o.children;
			foreach (Transform c in children) c.parentT = this;
			if (parentT != null) parentT.children[parentT.children.IndexOf(o)] = this;
		}
	}

	// anchoredPosition is kept as the local x and y (anchors at the parent's center).
	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 anchoredPosition {
			get { return new Vector2(lp.x, lp.y); }
			set { lp = new Vector3(value.x, value.y, lp.z); }
		}

		internal override void CopyFrom(Transform o) {
			base.CopyFrom(o);
			if (o is RectTransform) sizeDelta = ((RectTransform)o).sizeDelta;
		}
	}
}
