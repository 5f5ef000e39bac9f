// Stand-in for the Unity engine: the UI components (Graphic, Text, Image, RawImage, Button) and the
// mesh-effect hook. A Text builds its quad when it changes and lets each mesh effect on its object
// modify it, as Unity's UI does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;

	}

	public class VertexHelper
	{
		readonly List<UIVertex> verts = new List<UIVertex>();
		readonly List<int> indices = new List<int>();

		public int currentVertCount { get { return verts.Count; } }

		public void Clear() { verts.Clear(); indices.Clear(); }
		public void AddVert(UIVertex v) { verts.Add(v); }
		public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

		// The triangle list: three vertices per triangle.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in indices)
				stream.Add(verts[i]);
		}

		internal List<UIVertex> ToList() { return new List<UIVertex>(verts); }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }

		public abstract void ModifyMesh(VertexHelper vh);

		protected override void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }
		protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }
	}

	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// Rebuilds the mesh at once (Unity waits for the canvas update; nothing here draws).
		public virtual void SetVerticesDirty() { }
	}

	public class Text : Graphic
	{
		string m_Text = "";
		int m_FontSize = 14;
		public Font font;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		// The quad (bottom-left, top-left, top-right, bottom-right) after the mesh effects.
		public List<UIVertex> vertices = new List<UIVertex>();

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (value == m_Text) return;
				m_Text = value;
				SetVerticesDirty();
			}
		}

		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }

		public override void SetVerticesDirty()
		{
			if (gameObject == null) return;
			VertexHelper vh = new VertexHelper();
			// Unity's Text builds one quad per visible character from the font's glyphs; here the
			// whole string is a single quad that spans the rect's width, is fontSize tall and is
			// centred on the rect's middle.
			if (m_Text.Length > 0)
			{
				RectTransform rt = rectTransform;
				float xMin, xMax, yMid = 0f;
				if (rt != null)
				{
					Rect r = rt.rect;
					xMin = r.xMin;
					xMax = r.xMax;
					yMid = r.center.y;
				}
				else
				{
					xMax = m_FontSize * m_Text.Length / 4f;
					xMin = -xMax;
				}
				float half = m_FontSize / 2f;
				Color32 c = color;
				vh.AddVert(new UIVertex { position = new Vector3(xMin, yMid - half, 0), color = c, uv0 = new Vector2(0, 0) });
				vh.AddVert(new UIVertex { position = new Vector3(xMin, yMid + half, 0), color = c, uv0 = new Vector2(0, 1) });
				vh.AddVert(new UIVertex { position = new Vector3(xMax, yMid + half, 0), color = c, uv0 = new Vector2(1, 1) });
				vh.AddVert(new UIVertex { position = new Vector3(xMax, yMid - half, 0), color = c, uv0 = new Vector2(1, 0) });
				vh.AddTriangle(0, 1, 2);
				vh.AddTriangle(2, 3, 0);
			}
			foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
				if (effect.enabled)
					effect.ModifyMesh(vh);
			vertices = vh.ToList();
		}
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1f;
		public Sprite sprite;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		/// <summary>
		/// Nothing in this stub invokes onClick, whereas Unity's Button invokes it on a pointer
		/// click or a submit while it is interactable.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
