// The start's builders of the menu scenes: MainMenu (also Menu and ThemeSelection) with the persistent objects, and LevelSelection.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds each menu scene in code: objects come from Kit, their script fields are filled in,
	/// and only then is the root activated. Unity runs Awake on a component added under an inactive
	/// object only when that object becomes active, so every field a script reads in Awake must be
	/// set before the final SetActive(true).
	/// </summary>
	public static class MenuScenes
	{
		/// <summary>MainMenu's inspector options; tests may change them before loading the menu.</summary>
		public static bool deletePrefs, unlockAllCars, unlockAllLevels;
		/// <summary>
		/// On by default, unlike the three flags above; BuildMainMenu copies all four into MainMenu
		/// each time the scene is built.
		/// </summary>
		public static bool inAppsEnabled = true;

		/// <summary>The promo anchor's inspector values.</summary>
		public const string PromoAppID = "com.example.racing";

		/// <summary>
		/// Sets how many theme and map textures LevelsManager gets, and it also gives the
		/// More-tracks button its number: with 8 levels that button is 9.
		/// </summary>
		public const int Levels = 8;

		// ---- MainMenu / Menu / ThemeSelection ----

		public static void BuildMainMenu()
		{
			// Runs before the menu canvas exists, so SoundBase, JCBridge, PurchaseManager and
			// AdsRemover are already awake when the menu's scripts wake at the end of this method.
			BuildPersistentObjects();

			// Kit.Canvas returns the root inactive; it stays so until every field below is set.
			GameObject canvas = Kit.Canvas("MenuCanvas");
			Transform root = canvas.transform;
			// The promo canvas prefab goes under this inactive holder, so its scripts never wake
			// in place.
			GameObject prefabs = Holder("Prefabs", root);

			// The title (MainMenu.title) springs in from the left; its text has a gradient.
			GameObject title = Kit.Box("Title", root, 0, 270, 600, 120);
			// The Image is fully transparent, so only the gradient text shows; MainMenu.title is
			// given this Image.
			title.AddComponent<Image>().color = new Color(0, 0, 0, 0);
			Text titleText = Kit.Ui("TitleText", title.transform).AddComponent<Text>();
			// The Gradient component tints the text from the top colour down to the bottom colour.
			Gradient gradient = titleText.gameObject.AddComponent<Gradient>();
			gradient.topColor = new Color32(255, 220, 0, 255);
			gradient.bottomColor = new Color32(200, 40, 0, 255);
			titleText.fontSize = 64;
			titleText.text = "Racing";

			Text choose = Kit.Label("ChooseMode", root, "Choose a race mode");
			choose.rectTransform.anchoredPosition = new Vector2(0, 160);
			choose.gameObject.AddComponent<UIBlink>().interval = 0.5f;

			// The loading overlay that GUIEvents shows before LevelSelection loads.
			GameObject loading = Loading(root);

			// GUIEvents gets the hidden loading overlay, and the four mode buttons below call its
			// methods; the buttons are spaced 80 pixels apart, from 80 down to -160.
			GUIEvents events = Kit.Obj("GUIEvents", root).AddComponent<GUIEvents>();
			events.loading = loading.transform;
			Kit.UiButton("Rally", root, 0, 80, "Rally", events.PlayRally);
			Kit.UiButton("KnockOut", root, 0, 0, "Knock-Out", events.PlayKnockOut);
			Kit.UiButton("CopPursuit", root, 0, -80, "Cop Pursuit", events.PlayHP);
			Kit.UiButton("SmashAndCrash", root, 0, -160, "Smash & Crash", events.PlaySmashAndCrash);

			// Back to the first scene.
			ChangeScene change = Kit.Obj("ChangeScene", root).AddComponent<ChangeScene>();
			// The method group becomes the Home button's UnityAction, bound to this ChangeScene
			// instance.
			Kit.UiButton("Home", root, -420, -330, "Home", change.nextScene);

			// The cross-promotion anchor and the promo canvas it instantiates.
			AppPromoTransform promo = Kit.Box("PromoAnchor", root, 330, -290, 300, 150).AddComponent<AppPromoTransform>();
			promo.appPromoCanvasGameObject = Kit.PromoCanvas(prefabs.transform);
			// The promo anchor is set to Android with this app ID. Ads change every 10 seconds,
			// there is no delay between ads, and its prefs are kept.
			promo.isAndroid = true;
			promo.AppID = PromoAppID;
			promo.changeAdAfterSeconds = 10;
			promo.delayBetweenAdSeconds = 0;
			promo.DeletePrefs = false;

			// The internet check and the time sheet, set and read with the start's set and show.
			Kit.Obj("CheckInternet", root).AddComponent<CheckInternet>();
			Kit.Obj("TimeSheet", root).AddComponent<TimeSheet>();

			MainMenu menu = Kit.Obj("MainMenu", root).AddComponent<MainMenu>();
			menu.title = title.GetComponent<Image>();
			// These are copied from the static fields now, so a change made after the scene is
			// built has no effect until the next build.
			menu.deletePrefs = deletePrefs;
			menu.unlockAllCars = unlockAllCars;
			menu.unlockAllLevels = unlockAllLevels;
			menu.inAppsEnabled = inAppsEnabled;

			canvas.SetActive(true);
		}

		/// <summary>SoundBase, JCBridge, PurchaseManager and AdsRemover: made on every visit; the scripts keep the first.</summary>
		static void BuildPersistentObjects()
		{
			GameObject sound = Kit.Obj("SoundBase");
			sound.SetActive(false);
			AudioSource source = sound.AddComponent<AudioSource>();
			// With playOnAwake off, the source stays silent until a script plays a clip.
			source.playOnAwake = false;
			SoundBase soundBase = sound.AddComponent<SoundBase>();
			soundBase.click = Kit.Clip("click");
			soundBase.checkpoint = Kit.Clip("checkpoint");
			soundBase.coinCollected = Kit.Clip("coinCollected");
			soundBase.countdown = Kit.Clip("countdown");
			soundBase.goNow = Kit.Clip("goNow");
			soundBase.fuelLow = Kit.Clip("fuelLow");
			soundBase.fuelNitroCollected = Kit.Clip("fuelNitroCollected");
			soundBase.horn = Kit.Clip("horn");
			soundBase.levelComplete = Kit.Clip("levelComplete");
			soundBase.menuMusic = Kit.Clip("menuMusic");
			soundBase.nitroLaunch = Kit.Clip("nitroLaunch");
			soundBase.playerHitsObtacles = Kit.Clip("playerHitsObtacles");
			soundBase.playerHitsOpponent = Kit.Clip("playerHitsOpponent");
			soundBase.tickSound = Kit.Clip("tickSound");
			soundBase.whooshSound = Kit.Clip("whooshSound");
			soundBase.bestStar = Kit.Clip("bestStar");
			soundBase.animateBadge = Kit.Clip("animateBadge");
			soundBase.gameplayMusics = new AudioClip[] { Kit.Clip("gameplayMusic1"), Kit.Clip("gameplayMusic2"), Kit.Clip("gameplayMusic3") };
			sound.SetActive(true);

			// These objects are active, so each script's Awake runs as soon as AddComponent
			// returns.
			Kit.Obj("JCBridge").AddComponent<JCBridge>();
			Kit.Obj("PurchaseManager").AddComponent<PurchaseManager>();

			// AdsRemover's own canvas: the dimmer, the two remove-ads buttons and the ticker.
			GameObject ads = Kit.Canvas("AdsRemover");
			Transform root = ads.transform;
			// AdsRemover sits on its own inactive canvas; its dimmer, buttons and ticker are wired
			// before the canvas is activated at the end.
			AdsRemover remover = ads.AddComponent<AdsRemover>();
			GameObject black = Kit.Box("BlackBg", root, 0, 0, 1024, 768);
			black.AddComponent<Image>().color = new Color(0, 0, 0, 0.6f);
			// The dimmer, both remove-ads buttons and the ticker all start hidden; AdsRemover gets
			// their transforms and can show them itself.
			black.SetActive(false);
			remover.blackBg = black.transform;
			// Both buttons, at x=400 and x=-400, call the same remover.removeAds.
			remover.removeAdsButton = Kit.UiButton("RemoveAds", root, 400, 330, "Remove Ads", remover.removeAds).transform;
			remover.removeAdsButtonLeft = Kit.UiButton("RemoveAdsLeft", root, -400, 330, "Remove Ads", remover.removeAds).transform;
			remover.removeAdsButton.gameObject.SetActive(false);
			remover.removeAdsButtonLeft.gameObject.SetActive(false);

			GameObject ticker = Kit.Box("Ticker", root, 0, -300, 1024, 40);
			ticker.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
			MovingText moving = ticker.AddComponent<MovingText>();
			// MovingText gets two text lines with the same message.
			moving.textLine1 = Kit.Label("TickerLine1", ticker.transform, "Remove all ads with one purchase!");
			moving.textLine2 = Kit.Label("TickerLine2", ticker.transform, "Remove all ads with one purchase!");
			moving.speed = 2;
			ticker.SetActive(false);
			remover.movingTextBg = ticker.transform;

			ads.SetActive(true);
		}

		// ---- LevelSelection ----

		public static void BuildLevelSelection()
		{
			// Started straight away (no mode chosen yet, as when played from the editor): Rally.
			if (PlayerPrefs.GetInt("gameType") == 0)
				PlayerPrefs.SetInt("gameType", 1);
			GameObject canvas = Kit.Canvas("LevelCanvas");
			Transform root = canvas.transform;
			GameObject prefabs = Holder("Prefabs", root);

			RawImage theme = Kit.Box("ThemePicture", root, 0, 0, 1024, 768).AddComponent<RawImage>();
			RawImage themeLock = Kit.Box("ThemeLock", root, 0, 0, 1024, 768).AddComponent<RawImage>();
			themeLock.texture = Kit.Tex("themeLock");
			Text heading = Kit.Label("Heading", root, "Select Level");
			heading.rectTransform.anchoredPosition = new Vector2(0, 320);
			heading.fontSize = 40;

			// The strip: LevelsManager makes one button per map texture as its children.
			GameObject strip = Kit.Box("LevelStrip", root, 0, -20, 600, 300);
			LevelsManager levels = strip.AddComponent<LevelsManager>();
			levels.lockTexture = Kit.Tex("lock");
			levels.theme = theme;
			levels.themeLock = themeLock;
			levels.heading = heading;
			// Each call makes eight placeholder textures, theme1..theme8 and map1..map8; there are
			// three badges.
			levels.themeTextures = Kit.Textures("theme", Levels);
			levels.mapTextures = Kit.Textures("map", Levels);
			levels.badgeTextures = Kit.Textures("badge", 3);
			levels.mapBgTexture = Kit.Tex("mapBg");
			levels.mapBgColor = new Color(0.2f, 0.2f, 0.2f, 1);
			// LevelsManager receives four border colours.
			levels.borderColors = new Color[] {
				new Color(1, 0.6f, 0, 1), new Color(0.9f, 0.1f, 0.1f, 1), new Color(0.1f, 0.4f, 1, 1), new Color(0.2f, 0.8f, 0.2f, 1)
			};
			// Both prefabs live under the inactive holder; their own objects stay active, so
			// clones made from them are active.
			levels.levelButtonPrefab = LevelButtonPrefab(prefabs.transform);
			levels.fadeLabelPrefab = PopUpLabelPrefab(prefabs.transform);

			// The Back button gets number 2 and More-tracks gets Levels + 1; each number is read
			// by its ButtonResponder script.
			Kit.ListenerButton<ButtonResponder>("Back", root, -430, 330, 140, 60, "Back").buttonNumber = 2;
			Kit.ListenerButton<ButtonResponderDummyMaps>("MoreTracks", root, 0, -260, 360, 50, "More tracks soon").buttonNumber = Levels + 1;

			// The same hidden overlay as the menu's loading screen is handed to LevelsManager.
			levels.loadingBg = Loading(root).transform;

			canvas.SetActive(true);
			// LevelsManager.Awake made the level buttons; readable names for `click`.
			for (int i = 0; i < strip.transform.childCount; i++)
			{
				// Every child of the strip must carry ButtonResponderLevels, otherwise the next
				// line fails on null. For buttonNumber 3 the names become "Level3" and
				// "Level3Map".
				ButtonResponderLevels button = strip.transform.GetChild(i).GetComponent<ButtonResponderLevels>();
				button.name = "Level" + button.buttonNumber;
				button.mapIcon.name = "Level" + button.buttonNumber + "Map";
			}
		}

		/// <summary>
		/// The level-button prefab is a 400x260 frame with a map icon and a watch-video button. The
		/// button starts hidden, and only the Button reference is handed to the responder.
		/// </summary>
		static RectTransform LevelButtonPrefab(Transform prefabs)
		{
			GameObject button = Kit.Box("LevelButton", prefabs, 0, 0, 400, 260);
			button.AddComponent<RawImage>().texture = Kit.Tex("levelFrame");
			ButtonResponderLevels responder = button.AddComponent<ButtonResponderLevels>();
			responder.mapIcon = Kit.Box("MapIcon", button.transform, 0, 10, 360, 200).AddComponent<RawImage>();
			GameObject video = Kit.Box("WatchVideo", button.transform, 0, -110, 200, 40);
			video.AddComponent<Image>();
			responder.watchVideoButton = video.AddComponent<Button>();
			Kit.Label("WatchVideoText", video.transform, "Watch video to unlock");
			video.SetActive(false);
			return button.GetComponent<RectTransform>();
		}

		/// <summary>
		/// The pop-up label fades over 1.5 seconds without rotating; LevelsManager receives its
		/// RectTransform as the prefab.
		/// </summary>
		static RectTransform PopUpLabelPrefab(Transform prefabs)
		{
			Text label = Kit.Label("PopUpLabel", prefabs, "Locked! Finish the previous level");
			label.color = new Color(1, 0.3f, 0.2f, 1);
			UIFade fade = label.gameObject.AddComponent<UIFade>();
			fade.duration = 1.5f;
			fade.shouldRotate = false;
			return label.rectTransform;
		}

		// ---- helpers ----

		/// <summary>An inactive holder whose children are prefabs (active themselves, so their clones are active).</summary>
		static GameObject Holder(string name, Transform parent)
		{
			// Only the holder is inactive; children made under it keep their own active flag.
			GameObject holder = Kit.Obj(name, parent);
			holder.SetActive(false);
			return holder;
		}

		/// <summary>
		/// The overlay is a full 1024x768 dark screen with a text and a rotating spinner. It is
		/// returned hidden, and the caller decides when to show it.
		/// </summary>
		static GameObject Loading(Transform parent)
		{
			GameObject loading = Kit.Box("Loading", parent, 0, 0, 1024, 768);
			loading.AddComponent<Image>().color = new Color(0, 0, 0, 0.8f);
			Kit.Label("LoadingText", loading.transform, "Loading...");
			GameObject spinner = Kit.Box("Spinner", loading.transform, 0, -80, 64, 64);
			spinner.AddComponent<RawImage>().texture = Kit.Tex("spinner");
			spinner.AddComponent<RotateCircle>();
			loading.SetActive(false);
			return loading;
		}

	}
}
