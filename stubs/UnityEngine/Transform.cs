// Stand-in for the Unity engine: Transform and RectTransform (world values follow the parent chain).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		// ---- hierarchy ----
		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTransform) if (t == (object)p) return true; return false; }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == (object)parentTransform) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform its own descendant"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool after = gameObject.activeInHierarchy;
			if (before != after)
			{
				if (after) gameObject.HierarchyActivated(); else gameObject.HierarchyDeactivated();
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		internal void AttachTo(Transform p) { parentTransform = p; p.children.Add(this); }
		internal void Detach() { parentTransform?.children.Remove(this); parentTransform = null; }

		// Takes over another transform's place (Transform -> RectTransform on a UI object).
		internal void ReplaceTransform(Transform old)
		{
			CopyLocalFrom(old);
			parentTransform = old.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			foreach (Transform c in old.children) { c.parentTransform = this; children.Add(c); }
			old.children.Clear();
			old.parentTransform = null;
		}

		internal virtual void CopyLocalFrom(Transform src)
		{
			localPos = src.localPos;
			localRot = src.localRot;
			localScl = src.localScl;
		}

		// ---- local values ----
		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		// ---- world values ----
		public Vector3 position
		{
			get => parentTransform != null ? parentTransform.TransformPoint(localPos) : localPos;
			set => localPos = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => parentTransform != null ? parentTransform.rotation * localRot : localRot;
			set => localRot = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScl) : localScl;

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTransform != null ? parentTransform.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentTransform != null ? parentTransform.InverseTransformPoint(p) : p;
			Vector3 v = Quaternion.Inverse(localRot) * (q - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		// ---- moves ----
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	// anchoredPosition is the local x/y position (anchors at the parent's pivot).
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		internal RectTransform() { }

		/// <summary>
		/// Anchors are ignored here, while Unity adds the parent's size times (anchorMax -
		/// anchorMin) to sizeDelta, so this equals Unity's rect only when the two anchors are
		/// equal.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

		internal override void CopyLocalFrom(Transform src)
		{
			base.CopyLocalFrom(src);
			if (src is RectTransform r)
			{
				sizeDelta = r.sizeDelta;
				pivot = r.pivot;
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
			}
		}
	}
}
