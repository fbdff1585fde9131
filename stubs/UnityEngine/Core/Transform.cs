// Stand-in for UnityEngine's Transform and RectTransform (the Unity engine is not available here): the hierarchy
// and real local/world math (world = parent's localToWorldMatrix * TRS(local)).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix { get { Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls); return par == null ? m : par.localToWorldMatrix * m; } }
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
		public Vector3 position
		{
			get { return par == null ? lp : par.localToWorldMatrix.MultiplyPoint3x4(lp); }
			set { lp = par == null ? value : par.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		// With worldPositionStays the world position, rotation and scale are kept; moving under an inactive
		// (or out from under one) parent sends OnDisable / Awake+OnEnable as in Unity.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, par)) return;
			for (Transform t = p; t != null; t = t.par) {
				if (t == this) { Debug.LogError("Can't make a transform a child of itself or of its children"); return; }
			}
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool before = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(ps.x == 0 ? 0 : wsc.x / ps.x, ps.y == 0 ? 0 : wsc.y / ps.y, ps.z == 0 ? 0 : wsc.z / ps.z);
			}
			if (before != gameObject.activeInHierarchy && !gameObject.isPrefab) Engine.ActivationChanged(gameObject, !before);
		}
		internal void SetParentRaw(Transform p)
		{
			if (par != null) par.children.Remove(this);
			par = p;
			if (p != null) p.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		// A child by name, or a path "child/grandchild" (inactive children included).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

	}

	// Anchors, pivot and sizeDelta as in Unity; anchoredPosition is the pivot relative to the anchor reference point
	// in the parent RectTransform's rect (whose size is Screen.width x Screen.height for a parent that is none).
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100f, 100f);

		Rect ParentRect
		{
			get
			{
				var p = par as RectTransform;
				if (p != null) return p.rect;
				return par == null ? new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height) : new Rect();
			}
		}
		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * pr.width, h = sizeDelta.y + (anchorMax.y - anchorMin.y) * pr.height;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}
		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x), pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { Vector2 a = AnchorReference; return new Vector2(lp.x - a.x, lp.y - a.y); }
			set { Vector2 a = AnchorReference; lp = new Vector3(value.x + a.x, value.y + a.y, lp.z); }
		}
	}
}
