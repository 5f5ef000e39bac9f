/*
 * Rotates three promo frames from a spawned canvas through one display slot at this object's
 * RectTransform. Awake copies inspector settings into statics. Start advances the shared
 * ShowAdNumber, and after 0.3 s setFrame spawns the canvas and records the slot's size and
 * position. AppPromoButton.adReadyEvent calls adReady with a frame index; adReady places the
 * current frame and starts a single self-rescheduling changeAD loop. Each changeAD step moves to
 * the next index every changeAdAfterSeconds, or fetches the missing image and tries again after 1
 * s. Parts not on show sit at a fixed parking position, and a nonzero isInAppPurchased PlayerPrefs
 * value stops all placement.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AppPromoTransform : MonoBehaviour
{

	/// <summary>
	/// Three slots indexed by ShowAdNumber, filled once from the first canvas by setFrame. Because
	/// they are static, they are kept for every later Start, which then takes setFrame's resume
	/// branch.
	/// </summary>
	public static AppPromoFrame[] appPromoFramesStatic;
	/// <summary>
	/// Prefab that setFrame instantiates; appPromoCanvas holds the copy.
	/// </summary>
	public AppPromoCanvas appPromoCanvasGameObject;
	public static AppPromoTransform instance;
	public static AppPromoCanvas appPromoCanvas;

	public bool isAndroid;
	public static bool isAppAndroid;

	/// <summary>
	/// Seconds between rotations. adReady and changeAD read the instance field, and Awake copies it
	/// here.
	/// </summary>
	public static int changeAdAfterSecondsStatic;
	public int changeAdAfterSeconds;

	/// <summary>
	/// Size of this object's RectTransform, read in setFrame. Every frame and image size in adReady
	/// and changeAD is derived from these two values.
	/// </summary>
	public static float width;
	public static float height;

	public static string AppIDStatic;
	public string AppID;

	/// <summary>
	/// Anchor whose world position each shown frame is moved to.
	/// </summary>
	public static Transform framePosition;

	/// <summary>
	/// Extra real-time pause used by showAdsAfterDelay; a value of zero also makes
	/// giveDelayBetweenAds skip parking the frames.
	/// </summary>
	public static int delayBetweenAdSecondsStatic;
	public int delayBetweenAdSeconds;

	public  bool DeletePrefs;
	public static bool DeletePrefsStatic;

	/// <summary>
	/// Index 0 to 2 of the frame on show. It starts at 2, so the first Start's increment yields 0;
	/// being static, it keeps advancing across later Starts.
	/// </summary>
	public static int ShowAdNumber = 2;

	/// <summary>
	/// PlayerPrefs key; any nonzero value makes adReady and changeAD return without placing
	/// anything.
	/// </summary>
	public static string isInAppPurchased = "isInAppPurchased_RomoveAds_AppPromo";

	/// <summary>
	/// Cleared by HideAd and set again by showAd. While it is false, changeAD neither shows a frame
	/// nor reschedules itself, which ends the rotation.
	/// </summary>
	public static bool isAdActive = true;

	/// <summary>
	/// Set once adReady has started a rotation loop, so later ready events don't start another;
	/// nothing in this class clears it.
	/// </summary>
	private bool showingAds;

	public static bool isAdReadyStatic;

	/// <summary>
	/// When false, every adReady and changeAD call first calls AppPromoCanvas.instance.HideAd.
	/// </summary>
	public static bool hideAfterAdReady;

	/// <summary>
	/// Only records the purchase; frames already placed stay where they are until a later call
	/// checks the key.
	/// </summary>
	public static void inAppPurchased_RemoveAds()
	{
		PlayerPrefs.SetInt(isInAppPurchased, 1);
	}


	/// <summary>
	/// Mirrors inspector values into statics so static members can read them. Awake runs before
	/// Start, so setFrame and the coroutines see them set.
	/// </summary>
	void Awake()
	{
		instance = this;
		isAppAndroid = isAndroid;
		delayBetweenAdSecondsStatic = delayBetweenAdSeconds;
		changeAdAfterSecondsStatic = changeAdAfterSeconds;
		AppIDStatic = AppID;
		DeletePrefsStatic = DeletePrefs;
	}

	// Use this for initialization
	void Start()
	{
		// Moves to the next frame, wrapping after 2: 2 becomes 0, and 0 becomes 1.
		ShowAdNumber++;
		ShowAdNumber %= 3;
		StartCoroutine(setFrame());
	}

	IEnumerator setFrame()
	{
		// Waits 0.3 s of scaled time before spawning the canvas.
		yield return new WaitForSeconds(.3f);
			appPromoCanvas = Instantiate(appPromoCanvasGameObject);

		appPromoCanvas.gameObject.SetActive(true);
		framePosition = transform;
		// adReady and changeAD size every frame from these two values, so a zero-sized
		// RectTransform gives zero-sized frames.
		width = GetComponent<RectTransform>().sizeDelta.x;
		height = GetComponent<RectTransform>().sizeDelta.y;
		// The array is null only on the first run. That run just parks the buttons and waits for
		// ready events, while later runs show the current frame directly.
		if (appPromoFramesStatic == null)
		{
			int i = 0;
			appPromoFramesStatic = new AppPromoFrame[3];
			foreach (AppPromoFrame appPromoFrame in appPromoCanvas.appPromoFrames)
			{
				// Parks the button at the position HideAd also uses, so it stays out of view until
				// a frame is placed.
				appPromoFrame.gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.position = new Vector3(3453, 3453, 3455);
				appPromoFramesStatic[i] = appPromoFrame;
				i++;
			}
		}
		else {
			// A resume leaves the kept canvas off and its rotation to the canvas: both come back to
			// this anchor.
			AppPromoCanvas.instance.gameObject.SetActive(true);
			showAd();
			// If the current frame already has a texture from an earlier run, all buttons return
			// to the origin and adReady places the frame without waiting for an event.
			if (   appPromoFramesStatic[ShowAdNumber].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.texture != null ||
				   appPromoFramesStatic[ShowAdNumber].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.texture != null) {
				foreach (AppPromoFrame appPromoFrame in appPromoCanvas.appPromoFrames) {
					appPromoFrame.gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.position = new Vector3(0, 0, 0);
				}
				adReady(ShowAdNumber);
			}
		}
	}

	/// <summary>
	/// Re-enables the rotation, but doesn't restart a loop that changeAD has already ended.
	/// </summary>
	public void showAd()
	{
		isAdActive = true;
	}
	/// <summary>
	/// Static entry point that does nothing when no instance exists or the instance has been
	/// destroyed.
	/// </summary>
	public static void HideAdStatic()
	{
		if (instance)
		{
			instance.HideAd();
		}
	}

    public void HideAd()
	{
		isAdActive = false;
		// Before the first setFrame has filled appPromoFramesStatic there is nothing placed to hide.
		if (appPromoFramesStatic == null)
			return;
		// Parks every part of every button, meaning both orientations and their images, at the
		// shared parking position.
		for (int i = 0; i < appPromoFramesStatic.Length; i++)
		{
			{
				appPromoFramesStatic[i].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.transform.localPosition = new Vector3(3453, 3453, 3455);
				appPromoFramesStatic[i].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.transform.localPosition = new Vector3(3453, 3453, 3455);
				appPromoFramesStatic[i].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.transform.localPosition = new Vector3(3453, 3453, 3455);
				appPromoFramesStatic[i].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.transform.localPosition = new Vector3(3453, 3453, 3455);
				appPromoFramesStatic[i].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.localPosition = new Vector3(3453, 3453, 3455);
			}
		}
	}

	/// <summary>
	/// Handler for AppPromoButton.adReadyEvent. It places a frame only when index equals
	/// ShowAdNumber, ads are active and no loop runs yet. Otherwise the first call still starts a
	/// loop: it fetches the image now if the canvas is on, or waits changeAdAfterSeconds if the
	/// canvas is off.
	/// </summary>
	public void adReady(int index)
	{
		if (PlayerPrefs.GetInt(isInAppPurchased, 0) == 0)
		{
			if (!hideAfterAdReady) {
				AppPromoCanvas.instance.HideAd();
			}

			if (AppPromoCanvas.instance.gameObject.activeSelf)
			{
				if (ShowAdNumber == index && isAdActive && !showingAds)
				{
					// Placement needs a decoded GIF texture on either orientation's image; without
					// one, the fallback below fetches it.
					if (appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null ||
					    appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null)
					{

						showingAds = true;
						appPromoFramesStatic[index].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
						// Portrait takes two thirds of the width and landscape two thirds of the
						// height. For a 300 by 150 slot, portrait is 200 by 150 and landscape is
						// 300 by 100.
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width - (width / 3), height);
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height - (height / 3));

						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width - (width / 3), height);
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height - (height / 3));

						// Backgrounds are scaled up from those sizes: the same slot gives a
						// landscape background of 330 by 135 and a portrait background of 240 by
						// 184.5.
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width * 1.1f, (height - (height / 3)) * 1.35f);
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((width - (width / 3)) * 1.2f, height * 1.23f);

						appPromoFramesStatic[index].gameObject.transform.position = framePosition.position;

						// The frame now sits on the anchor, so zeroing each part's local position
						// centres it there.
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.transform.localPosition = Vector3.zero;
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.transform.localPosition = Vector3.zero;
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.transform.localPosition = Vector3.zero;
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.transform.localPosition = Vector3.zero;

						// Shifts the backgrounds down by a quarter of their extra height. For
						// height 150, the landscape offset is (100*1.08-100)/4 = 2 and the portrait
						// offset (100*1.12-100)/4 = 3.
						float landscapeBackgroundOffsetY = ((((height - (height / 3)) * 1.08f) - (height - (height / 3))) / 4); 
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.transform.localPosition = new Vector3(0, -landscapeBackgroundOffsetY, 0);
						 
						float portraitBackgroundOffsetY = ((((height - (height / 3)) * 1.12f) - (height - (height / 3))) / 4);
						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3(0, -portraitBackgroundOffsetY, 0);

						appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.localPosition = Vector3.zero;
						// Turning the frame off and on again runs its OnDisable and OnEnable
						// handlers after the resizing.
						appPromoFramesStatic[index].gameObject.SetActive(false); 
						appPromoFramesStatic[index].gameObject.SetActive(true);
						StartCoroutine(appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().IncreaseImpressionCount());
						// Schedules the next rotation step after changeAdAfterSeconds.
						StartCoroutine(changeAD(ShowAdNumber, changeAdAfterSeconds));
						isAdReadyStatic = true;
					}
				}
				// Reached when no frame could be placed and no loop runs yet.
				if (!showingAds)
				{
					showingAds = true;
					AppPromoButton promoButton = appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>();
					// Starts the image download for the event's frame, plus a changeAD step with
					// no delay.
					StartCoroutine(promoButton.GetTexture(promoButton.imageURL, promoButton.PromoAppDetailsIndex1));
					StartCoroutine(changeAD(ShowAdNumber, 0));
				}
			}
			// With the canvas off, an event starts the rotation only if none runs yet; it waits for the canvas.
			else if (!showingAds) {
				showingAds = true;
				StartCoroutine(changeAD(ShowAdNumber, changeAdAfterSeconds));
			}
		}

	}

	/// <summary>
	/// Waits delayBetweenAdSecondsStatic real seconds, then runs a rotation step at once.
	/// </summary>
	public IEnumerator showAdsAfterDelay() {
		yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delayBetweenAdSecondsStatic));
		StartCoroutine(changeAD(ShowAdNumber, 0));
	}
	/// <summary>
	/// The total pause before the next rotation is delay plus delayBetweenAdSecondsStatic real
	/// seconds: a delay of 5 with a 3 s setting waits 8 s.
	/// </summary>
	public IEnumerator giveDelayBetweenAds(int index, int delay)
	{
		yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delay));
		// With a nonzero delay setting, the frames themselves are parked during the pause.
		if (delayBetweenAdSecondsStatic != 0)
		{
			{
				for (int i = 0; i < appPromoFramesStatic.Length; i++)
				{
					appPromoFramesStatic[i].gameObject.transform.localPosition = new Vector3(3453, 3453, 3455);
				}
			}
		}
		StartCoroutine(showAdsAfterDelay());
	}
	/// <summary>
	/// Stops every coroutine this behaviour started, including the rotation loop; showingAds stays
	/// set.
	/// </summary>
	public void StopMyCoroutine()
	{
		StopAllCoroutines();
	}
	/// <summary>
	/// One step of the rotation loop. With the key unset and isAdActive true, every path schedules
	/// the next step; otherwise the loop ends.
	/// </summary>
	public IEnumerator changeAD(int index, int delay)
	{
		// WaitForSeconds counts scaled time, so a timeScale of 0 holds the rotation.
		yield return new WaitForSeconds(delay);
		{
			if (PlayerPrefs.GetInt(isInAppPurchased, 0) == 0)
			{
				if (!hideAfterAdReady) {
					AppPromoCanvas.instance.HideAd();
				}

				if (isAdActive)
				{
					if (AppPromoCanvas.instance.gameObject.activeSelf)
					{
						// Advances to the next frame, wrapping 2 to 0; the passed index is then
						// replaced by the result.
						ShowAdNumber++;
						ShowAdNumber %= 3;
						index = ShowAdNumber;
						// Parks every button first, so only the new frame's button leaves the
						// parking position.
						foreach (AppPromoFrame appPromoFrame in appPromoFramesStatic)
						{
							if (appPromoFrame != null)
							{
								appPromoFrame.gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.position = new Vector3(3453, 3453, 3455);
							}
						}
						if (ShowAdNumber == index) {
							// Shows the frame if either orientation has a decoded GIF texture,
							// repeating the sizing that adReady uses.
							if (appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null ||
							    appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null)
							{
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.SetActive(true);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.SetActive(true);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.SetActive(true);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.SetActive(true);
								appPromoFramesStatic[index].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width - (width / 3), height);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height - (height / 3));

								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width - (width / 3), height);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height - (height / 3));

								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width * 1.1f, (height - (height / 3)) * 1.35f);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((width - (width / 3)) * 1.2f, height * 1.23f);

								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width * 1.1f, (height - (height / 3)) * 1.35f);

								float landscapeBackgroundOffsetY = ((((height - (height / 3)) * 1.08f) - (height - (height / 3))) / 4);

								float portraitBackgroundOffsetY = ((((height - (height / 3)) * 1.12f) - (height - (height / 3))) / 4);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3(0, -portraitBackgroundOffsetY, 0);

								// Refreshes the anchor from this transform before moving the frame
								// onto it.
								framePosition = transform;
								appPromoFramesStatic[index].transform.position = framePosition.position;

								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.transform.localPosition = Vector3.zero;
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.transform.localPosition = Vector3.zero;
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.transform.localPosition = Vector3.zero;
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.transform.localPosition = Vector3.zero;
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.transform.localPosition = new Vector3(0, -landscapeBackgroundOffsetY, 0);
								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3(0, -portraitBackgroundOffsetY, 0);

								appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.localPosition = Vector3.zero;
								appPromoFramesStatic[index].gameObject.SetActive(false);
								appPromoFramesStatic[index].gameObject.SetActive(true);
								StartCoroutine(changeAD(ShowAdNumber, changeAdAfterSeconds));
								StartCoroutine(appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().IncreaseImpressionCount());
							}
							else
							{
								// Without a texture, this starts the download and runs another
								// step in 1 s. That step advances first, so index 1 without a
								// texture leads to index 2 being tried.
								AppPromoButton promoButton = appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>();
								StartCoroutine(promoButton.GetTexture(promoButton.imageURL, promoButton.PromoAppDetailsIndex1));
								StartCoroutine(changeAD(ShowAdNumber, 1));
							}
						}
					}
					else
					{
						// With the canvas off, it waits another interval without advancing
						// ShowAdNumber.
						StartCoroutine(changeAD(ShowAdNumber, changeAdAfterSeconds));
					}
				}
			}
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed instance from
	/// receiving ready events.
	/// </summary>
	void OnEnable()
	{
		AppPromoButton.adReadyEvent += adReady;
	}
	void OnDisable()
	{
		AppPromoButton.adReadyEvent -= adReady;
	}
}
