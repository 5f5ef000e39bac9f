using UnityEngine;
using UnityEngine.Events;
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

		/// <summary>A UI object of a size, at an anchored position.</summary>
		public static GameObject Box(string name, Transform parent, float x, float y, float width, float height)
		{
			GameObject go = Ui(name, parent, x, y);
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
			return go;
		}

		/// <summary>A root UI object centred on the screen (so child positions are pixels from the centre), inactive until built.</summary>
		public static GameObject Canvas(string name)
		{
			GameObject canvas = Obj(name);
			canvas.SetActive(false);
			RectTransform rect = canvas.AddComponent<RectTransform>();
			rect.sizeDelta = new Vector2(Screen.width, Screen.height);
			canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			return canvas;
		}

		/// <summary>A UI Button with a label and its onClick listener.</summary>
		public static Button UiButton(string name, Transform parent, float x, float y, string label, UnityAction action)
		{
			GameObject go = Box(name, parent, x, y, 240, 60);
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			button.onClick.AddListener(action);
			Label(name + "Text", go.transform, label);
			return button;
		}

		/// <summary>A ButtonListener button: a picture, its script and a label.</summary>
		public static T ListenerButton<T>(string name, Transform parent, float x, float y, float width, float height, string label) where T : ButtonListener
		{
			GameObject go = Box(name, parent, x, y, width, height);
			go.AddComponent<RawImage>().texture = Tex(name);
			T listener = go.AddComponent<T>();
			Label(name + "Text", go.transform, label);
			return listener;
		}

		/// <summary>Placeholder pictures prefix1..prefixN.</summary>
		public static Texture[] Textures(string prefix, int count)
		{
			Texture[] textures = new Texture[count];
			for (int i = 0; i < count; i++)
				textures[i] = Tex(prefix + (i + 1));
			return textures;
		}

		/// <summary>The AppPromoCanvas prefab: three frames, each a promo button with portrait and landscape images, and the four screen anchors.</summary>
		public static AppPromoCanvas PromoCanvas(Transform prefabs)
		{
			GameObject canvas = Box("AppPromoCanvas", prefabs, 0, 0, 1024, 768);
			AppPromoCanvas promoCanvas = canvas.AddComponent<AppPromoCanvas>();
			promoCanvas.gameMainScreenTransform = Box("MainScreenAdAnchor", canvas.transform, 330, -290, 300, 150).transform;
			promoCanvas.gamePauseTransform = Box("PauseAdAnchor", canvas.transform, 0, -250, 300, 150).transform;
			promoCanvas.gameWonTransform = Box("WonAdAnchor", canvas.transform, 330, -250, 300, 150).transform;
			promoCanvas.gameLostTransform = Box("LostAdAnchor", canvas.transform, 330, -250, 300, 150).transform;
			promoCanvas.appPromoFrames = new AppPromoFrame[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject frame = Box("PromoFrame" + (i + 1), canvas.transform, 0, 0, 300, 150);
				promoCanvas.appPromoFrames[i] = frame.AddComponent<AppPromoFrame>();
				GameObject buttonObj = Box("PromoButton" + (i + 1), frame.transform, 0, 0, 300, 150);
				buttonObj.AddComponent<Animator>();
				AppPromoButton button = buttonObj.AddComponent<AppPromoButton>();
				button.adNumber = i;
				button.portraitButton = PromoPart("PromoPortrait" + (i + 1), buttonObj.transform, button, out button.RimagePortrait, out button.RimagePortraitBackground);
				button.RimagePortrait.gameObject.AddComponent<PortraitRawImage>();
				button.LandScapeButton = PromoPart("PromoLandscape" + (i + 1), buttonObj.transform, button, out button.RimageLandScape, out button.RimageLandScapeBackground);
				button.RimageLandScape.gameObject.AddComponent<LandscapeRawImage>();
			}
			return promoCanvas;
		}

		/// <summary>A promo button part: a UI Button (opens the store page) holding a background and a GIF-capable image.</summary>
		static GameObject PromoPart(string name, Transform parent, AppPromoButton promo, out RawImage image, out RawImage background)
		{
			GameObject part = Box(name, parent, 0, 0, 200, 150);
			part.AddComponent<Image>();
			part.AddComponent<Button>().onClick.AddListener(promo.OpenURL);
			background = Box(name + "Background", part.transform, 0, 0, 200, 150).AddComponent<RawImage>();
			background.texture = Tex("promoFrameBackground");
			image = Box(name + "Image", part.transform, 0, 0, 200, 150).AddComponent<RawImage>();
			image.gameObject.AddComponent<OldMoatGames.AnimatedGifPlayer>();
			return part;
		}
	}
}
