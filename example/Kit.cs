using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>Small helpers that the scene builders use to make objects as the scenes hold them.</summary>
	public static class Kit
	{
		/// <summary>An active GameObject under a parent.</summary>
		public static GameObject Obj(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>A UI object (RectTransform) under a parent, at an anchored position.</summary>
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = Obj(name, parent);
			RectTransform rect = go.AddComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(x, y);
			return go;
		}

		/// <summary>A UI Text.</summary>
		public static Text Label(string name, Transform parent, string text = "")
		{
			Text label = Ui(name, parent).AddComponent<Text>();
			label.text = text;
			return label;
		}

		/// <summary>A blank placeholder picture.</summary>
		public static Texture2D Tex(string name)
		{
			Texture2D texture = new Texture2D(64, 64);
			texture.name = name;
			return texture;
		}

		/// <summary>A silent placeholder sound.</summary>
		public static AudioClip Clip(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}
}
