// Stand-in for the Unity engine: look (materials, renderers, textures, sprites, fonts, cameras,
// particles, GUITexture). Nothing is drawn; the values are kept for the scripts to read back.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		internal Renderer owner; // the renderer whose own copy this is

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		public bool enabled = true;

		// As in Unity, reading `material` gives this renderer its own copy of a shared material.
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this)
				{
					shared = shared == null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Takes the size from a PNG, GIF or JPEG header; anything else gives Unity's 8x8 error texture.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = ReadSize(data, out w, out h);
			width = ok ? w : 8;
			height = ok ? h : 8;
			return ok;
		}

		static bool ReadSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
			{
				w = d[6] | d[7] << 8;
				h = d[8] | d[9] << 8;
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = d[i + 5] << 8 | d[i + 6];
						w = d[i + 7] << 8 | d[i + 8];
						return true;
					}
					if (m == 0xFF || m == 0x01 || (m >= 0xD0 && m <= 0xD9)) { i += 2; continue; }
					i += 2 + (d[i + 2] << 8 | d[i + 3]);
				}
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public class Font : Object
	{
		public Font() { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
