/*
 * Drives a car-selection screen: one car model from a set of parallel model and reflection arrays
 * is shown at a time, with speed, handling and brake bars, a lock panel and buy or upgrade
 * prompts. Awake builds the price and stat tables, seeds PlayerPrefs on first run and loads the
 * saved car, and Start sizes the bars and creates the labels. Update polls shared static fields
 * each frame: a change of targetDisplayedCar swaps the model and refreshes the stats, and
 * buyVehicleFlag, selectedUpgrade and JCBridge.inAppResponse drive the purchase steps. Purchases
 * write ownership and a reduced coin total to PlayerPrefs, and updateCash then reloads the shown
 * cash from there. Dragging the mouse rotates this object.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class VehicleDisplayRotation : MonoBehaviour
{
    public UnityEngine.UI.Text totalCoinsLabel;

    public float speed;

    /// <summary>
    /// Last pointer position seen by OnMouseDown or OnMouseDrag; each drag step measures movement
    /// from it and then overwrites it.
    /// </summary>
    private Vector3 prevPoint;

    /// <summary>
    /// 1-based number of the car to show. Update compares it with currentlyDisplayedCar and, when
    /// they differ, swaps the model and reloads that car's stats and saved choices.
    /// </summary>
    public static int targetDisplayedCar;

    public static int totalVehicles;

    public static int selectedColour;

    public static int selectedTyre;

    /// <summary>
    /// Upgrade being asked for: 1 speed, 2 handling, 3 brake, 0 none. A nonzero value opens a
    /// prompt on the next Update while no alert is open.
    /// </summary>
    public static int selectedUpgrade;

    /// <summary>
    /// Colour and tyre choices saved for the current car, copied when the car is shown;
    /// hideAlert(1) restores selectedColour and selectedTyre from them when a purchase is
    /// cancelled.
    /// </summary>
    public int currentColour;

    public int currentTyre;

    /// <summary>
    /// Kind of the last prompt opened by showAlert; when buyVehicleFlag reaches 3, Update uses it
    /// to decide what is unlocked and which price is charged.
    /// </summary>
    public int currentPurchase;

    /// <summary>
    /// Scene request number; checkNavigationButtons moves it into navigateBackUp, and navigatenow
    /// loads the scene for 1, 2 or 3.
    /// </summary>
    public static int navigate;

    public static int navigateBackUp;

    public AudioClip closeSound;

    public AudioClip cashSound;

    /// <summary>
    /// 1-based number of the car whose model is active, so the arrays are indexed with
    /// currentlyDisplayedCar - 1.
    /// </summary>
    public int currentlyDisplayedCar;

    /// <summary>
    /// Models and their reflections are parallel arrays, so vehiclesReflectonArray needs at least
    /// as many entries as vehiclesArray, which every show and hide loop relies on.
    /// </summary>
    public Transform[] vehiclesArray;

    public Transform[] vehiclesReflectonArray;

    public Font font;

    public Transform labelPrefab;

    public GUITexture speedBar;

    public GUITexture handlingBar;

    public GUITexture breakBar;

    public GUITexture speedMaxLine;

    public GUITexture handlingMaxLine;

    public GUITexture breakMaxLine;

    public GUITexture cashGuiOnLock;

    public Transform featuresGroup;

    public Transform lockGroup;

    public Transform alertGroup;

    public Transform purchaseBg;

    public GUITexture cancelButton;

    public GUITexture buyButton;

    public GUITexture getcoinsButton;

    public static bool featuresVisible;

    /// <summary>
    /// Full pixel widths of the three bars as laid out; each bar is drawn as a percentage of these
    /// widths.
    /// </summary>
    public float speedWidth;

    public float handlingWidth;

    public float breakWidth;

    /// <summary>
    /// Upgrade ceiling for each car, indexed from 1 like the other tables. A stat at or above its
    /// ceiling is priced -1.
    /// </summary>
    public float[] speedMaximum;

    public float[] handlingMaximum;

    public float[] breakMaximum;

    /// <summary>
    /// Base stats for each car. Upgrade prices count the 5-point steps taken above these values,
    /// and they are the fallback when PlayerPrefs holds no stat.
    /// </summary>
    private float[] speedPercent;

    private float[] handlingPercent;

    private float[] breakPercent;

    /// <summary>
    /// Car prices indexed by car number 1 to 8. Slot 0 and slots 9 and 10 stay 0.
    /// </summary>
    private int[] vehiclePrice;

    public static int[] paintPrice;

    public static int[] tyrePrice;

    /// <summary>
    /// Price of the next upgrade step for the shown car, slots 1 to 3 matching selectedUpgrade; -1
    /// marks a stat that has reached its ceiling.
    /// </summary>
    public static int[] upgradePrice;

    private float speedSelected;

    private float handlingSelected;

    private float breakSelected;

    /// <summary>
    /// Coin total cached from PlayerPrefs "totalCoins". It is only refreshed by Start and
    /// updateCash, so writes to the pref must be followed by updateCash.
    /// </summary>
    private int availableCash;

    private AKLabel speedLabel;

    private AKLabel handlingLabel;

    private AKLabel breakLabel;

    private AKLabel cashLabel;

    private AKLabel alertLabel;

    private AKLabel vehiclePriceLabel;

    public GUITexture colourBorder;

    public GUITexture tyreBorder;

    /// <summary>
    /// Pixel position shared by both selection borders, which Update copies onto them every frame.
    /// </summary>
    public static Vector2 colourBorderPosition;

    public static Transform currentUpperTransform;

    /// <summary>
    /// Which selection border is shown: 2 the colour border, 3 the tyre border, any other value
    /// neither.
    /// </summary>
    public static int currentSelectedItem;

    /// <summary>
    /// Purchase step: 1 a buy was requested, 2 waiting on the open prompt, 3 confirmed, 4
    /// cancelled. Update handles 1, 3 and 4 and then moves the value on.
    /// </summary>
    public static int buyVehicleFlag;

    public static bool showingFeatures;

    public UnityEngine.UI.Button watchVideoButton;
    
    public int isUnlocked;
    
	/// <summary>
	/// Builds the tables before Start runs, because Start reads speedMaximum and the selected stats
	/// to size the bars.
	/// </summary>
	public virtual void Awake()
	{
		PlayerPrefs.SetInt("displayShop", 0);
		// Tables get 11 slots so cars can be indexed by their 1-based number; slot 0 is never read
		// for a car.
		vehiclePrice = new int[11];
		vehiclePrice[1] = 0;
		vehiclePrice[2] = 250;
		vehiclePrice[3] = 500;
		vehiclePrice[4] = 1000;
		vehiclePrice[5] = 1500;
		vehiclePrice[6] = 2500;
		vehiclePrice[7] = 3000;
		vehiclePrice[8] = 5000;
		// When "inAppsStatus" is -1, cars 7 and 8 drop to 2700 and 3000.
		if (PlayerPrefs.GetInt("inAppsStatus") == -1)
		{
			vehiclePrice[7] = 2700;
			vehiclePrice[8] = 3000;
		}
		paintPrice = new int[11];
		paintPrice[1] = 0;
		paintPrice[2] = 0;
		paintPrice[3] = 0;
		paintPrice[4] = 1000;
		paintPrice[5] = 1500;
		paintPrice[6] = 2500;
		paintPrice[7] = 2500;
		paintPrice[8] = 1500;
		tyrePrice = new int[11];
		tyrePrice[1] = 0;
		tyrePrice[2] = 0;
		tyrePrice[3] = 0;
		tyrePrice[4] = 500;
		tyrePrice[5] = 1000;
		tyrePrice[6] = 1500;
		tyrePrice[7] = 1500;
		tyrePrice[8] = 2000;
		speedPercent = new float[11];
		handlingPercent = new float[11];
		breakPercent = new float[11];
		speedPercent[1] = 40;
		handlingPercent[1] = 30;
		breakPercent[1] = 20;
		speedPercent[2] = 45;
		handlingPercent[2] = 25;
		breakPercent[2] = 25;
		speedPercent[3] = 45;
		handlingPercent[3] = 35;
		breakPercent[3] = 30;
		speedPercent[4] = 40;
		handlingPercent[4] = 30;
		breakPercent[4] = 25;
		speedPercent[5] = 55;
		handlingPercent[5] = 45;
		breakPercent[5] = 40;
		speedPercent[6] = 65;
		handlingPercent[6] = 55;
		breakPercent[6] = 60;
		speedPercent[7] = 75;
		handlingPercent[7] = 65;
		breakPercent[7] = 70;
		speedPercent[8] = 75;
		handlingPercent[8] = 60;
		breakPercent[8] = 65;
		speedMaximum = new float[11];
		handlingMaximum = new float[11];
		breakMaximum = new float[11];
		speedMaximum[1] = 50;
		handlingMaximum[1] = 45;
		breakMaximum[1] = 30;
		speedMaximum[2] = 55;
		handlingMaximum[2] = 40;
		breakMaximum[2] = 35;
		speedMaximum[3] = 55;
		handlingMaximum[3] = 50;
		breakMaximum[3] = 50;
		speedMaximum[4] = 60;
		handlingMaximum[4] = 50;
		breakMaximum[4] = 50;
		speedMaximum[5] = 65;
		handlingMaximum[5] = 55;
		breakMaximum[5] = 60;
		speedMaximum[6] = 70;
		handlingMaximum[6] = 65;
		breakMaximum[6] = 75;
		speedMaximum[7] = 80;
		handlingMaximum[7] = 75;
		breakMaximum[7] = 80;
		speedMaximum[8] = 90;
		handlingMaximum[8] = 85;
		breakMaximum[8] = 85;
		// A missing "firstTimeFlag" reads as 1, so this block runs once to seed stats, choices,
		// ownership and coins for cars 1 to 8.
		if (PlayerPrefs.GetInt("firstTimeFlag", 1) == 1)
		{
			for (int i = 1; i <= 8; i++)
			{
				PlayerPrefs.SetInt("speedPercent" + i, (int)speedPercent[i]);
				PlayerPrefs.SetInt("handlingPercent" + i, (int)handlingPercent[i]);
				PlayerPrefs.SetInt("brakePercent" + i, (int)breakPercent[i]);
				PlayerPrefs.SetInt(string.Format("selectedColour{0:F0}", i), 1);
				PlayerPrefs.SetInt(string.Format("selectedTyre{0:F0}", i), 1);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", i), 0);
				for (int j = 1; j <= 8; j++)
				{
					// Paints and tyres 1 to 3 start owned on every car, and 4 to 8 start locked,
					// which matches their 0 prices in the tables.
					if (j <= 3)
					{
						PlayerPrefs.SetInt(string.Format("paintStatus{0:F0}_{1:F0}", i, j), 1);
						PlayerPrefs.SetInt(string.Format("tyreStatus{0:F0}_{1:F0}", i, j), 1);
					}
					else
					{
						PlayerPrefs.SetInt(string.Format("paintStatus{0:F0}_{1:F0}", i, j), 0);
						PlayerPrefs.SetInt(string.Format("tyreStatus{0:F0}_{1:F0}", i, j), 0);
					}
				}
			}
			PlayerPrefs.SetInt("totalCoins", 0);
			PlayerPrefs.SetInt("themeStatus_1", 1);
			PlayerPrefs.SetInt("themeStatus_2", 0);
			PlayerPrefs.SetInt("themeStatus_3", 0);
			PlayerPrefs.SetInt("themeStatus_4", 0);
			// Setting 2 keeps the seeding from running again, so it would no longer overwrite
			// purchased stats or coins.
			PlayerPrefs.SetInt("firstTimeFlag", 2);
			print("writing...");
		}
		// Car 1 is marked owned on every Awake, whatever the seeding did.
		PlayerPrefs.SetInt("vehicleStatus1", 1);
		// GetInt returns 0 for a missing key, so no saved car falls back to car 1 and avoids the
		// unused slot 0.
		if (PlayerPrefs.GetInt("selectedCar") == 0)
		{
			PlayerPrefs.SetInt("selectedCar", 1);
		}
		targetDisplayedCar = PlayerPrefs.GetInt("selectedCar");
		selectedColour = PlayerPrefs.GetInt(string.Format("selectedColour{0:F0}", targetDisplayedCar), 1);
		selectedTyre = PlayerPrefs.GetInt(string.Format("selectedTyre{0:F0}", targetDisplayedCar), 1);
		speedSelected = PlayerPrefs.GetInt("speedPercent" + targetDisplayedCar, (int)speedPercent[targetDisplayedCar]);
		handlingSelected = PlayerPrefs.GetInt("handlingPercent" + targetDisplayedCar, (int)handlingPercent[targetDisplayedCar]);
		breakSelected = PlayerPrefs.GetInt("brakePercent" + targetDisplayedCar, (int)breakPercent[targetDisplayedCar]);
		// Price of a step is 500 times the number of steps already bought plus one. Car 1 speed at
		// 40 costs (0/5+1)*500 = 500, and at 45 costs 1000.
		upgradePrice = new int[5];
		upgradePrice[1] = (int)(((speedSelected - speedPercent[targetDisplayedCar]) / 5 + 1) * 500);
		upgradePrice[2] = (int)(((handlingSelected - handlingPercent[targetDisplayedCar]) / 5 + 1) * 500);
		upgradePrice[3] = (int)(((breakSelected - breakPercent[targetDisplayedCar]) / 5 + 1) * 500);
		// Reaching the ceiling replaces the price with -1; car 1 speed at 50 meets speedMaximum[1]
		// = 50.
		if (speedSelected >= speedMaximum[targetDisplayedCar])
		{
			upgradePrice[1] = -1;
		}
		if (handlingSelected >= handlingMaximum[targetDisplayedCar])
		{
			upgradePrice[2] = -1;
		}
		if (breakSelected >= breakMaximum[targetDisplayedCar])
		{
			upgradePrice[3] = -1;
		}
    }
    
	/// <summary>
	/// Sizes the bars and max lines from the stats loaded in Awake, shows the car in
	/// currentlyDisplayedCar and creates the labels.
	/// </summary>
	public virtual void Start()
	{
		// An "option4" value of 2 mutes this object's AudioSource, which also silences the cash
		// and close sounds played through it.
		if (PlayerPrefs.GetInt("option4") == 2)
		{
			GetComponent<AudioSource>().volume = 0;
		}
		lockGroup.gameObject.active = false;
        watchVideoButton.gameObject.SetActive(false);
		alertGroup.gameObject.active = false;
		featuresVisible = true;
		totalVehicles = vehiclesArray.Length;
		currentSelectedItem = 2;
		buyVehicleFlag = 0;
		selectedUpgrade = 0;
		// Full widths are read before the bars are shrunk below. Reading them afterwards would
		// make each later resize scale an already scaled width.
		speedWidth = speedBar.pixelInset.width;
		handlingWidth = handlingBar.pixelInset.width;
		breakWidth = breakBar.pixelInset.width;
		availableCash = PlayerPrefs.GetInt("totalCoins", 0);
		Rect speedBarInset = speedBar.pixelInset;
		// Bar width is the full width times the stat percent: 200 px at 45 gives 90 px.
		speedBarInset.width = speedWidth * speedSelected / 100;
		speedBar.pixelInset = speedBarInset;
		Rect handlingBarInset = handlingBar.pixelInset;
		handlingBarInset.width = handlingWidth * handlingSelected / 100;
		handlingBar.pixelInset = handlingBarInset;
		Rect breakBarInset = breakBar.pixelInset;
		breakBarInset.width = breakWidth * breakSelected / 100;
		breakBar.pixelInset = breakBarInset;
		Rect speedMaxLineInset = speedMaxLine.pixelInset;
		// The max line sits at the bar's left edge plus the ceiling's share of the full width:
		// with x 100, width 200 and maximum 50 it lands at 200.
		speedMaxLineInset.x = speedBar.pixelInset.x + speedWidth * speedMaximum[targetDisplayedCar] / 100;
		speedMaxLine.pixelInset = speedMaxLineInset;
		Rect handlingMaxLineInset = handlingMaxLine.pixelInset;
		handlingMaxLineInset.x = handlingBar.pixelInset.x + handlingWidth * handlingMaximum[targetDisplayedCar] / 100;
		handlingMaxLine.pixelInset = handlingMaxLineInset;
		Rect breakMaxLineInset = breakMaxLine.pixelInset;
		breakMaxLineInset.x = breakBar.pixelInset.x + breakWidth * breakMaximum[targetDisplayedCar] / 100;
		breakMaxLine.pixelInset = breakMaxLineInset;
		// Every model and reflection is hidden first, so only the selected pair stays active.
		for (int i = 0; i < vehiclesArray.Length; i++)
		{
			vehiclesArray[i].gameObject.active = false;
			vehiclesReflectonArray[i].gameObject.active = false;
		}
		vehiclesArray[currentlyDisplayedCar - 1].gameObject.active = true;
		vehiclesReflectonArray[currentlyDisplayedCar - 1].gameObject.active = true;
		currentUpperTransform = vehiclesArray[currentlyDisplayedCar - 1];
		// Integer arithmetic scales font 20 from a 1024-wide screen: 1280 gives 25 and 800 gives
		// 15.
		int labelFontSize = 20 * Screen.width / 1024;
		// Pixel-inset coordinates are shifted by half the screen size, and the label is placed
		// just past the full-width bar's right end, raised by 1% of screen width.
		speedLabel = new AKLabel(labelPrefab, new Vector3(-Screen.width / 2f + (speedBar.pixelInset.x + speedWidth) + Screen.width * 0.01f, -Screen.height / 2f + speedBar.pixelInset.y - Screen.width * 0.005f, 1), $"{speedSelected:F0}", labelFontSize);
		speedLabel.setAnchor(TextAnchor.LowerLeft);
		speedLabel.setAlignment(TextAlignment.Left);
		handlingLabel = new AKLabel(labelPrefab, new Vector3(-Screen.width / 2f + (handlingBar.pixelInset.x + handlingWidth) + Screen.width * 0.01f, -Screen.height / 2f + handlingBar.pixelInset.y - Screen.width * 0.005f, 1), $"{handlingSelected:F0}", labelFontSize);
		handlingLabel.setAnchor(TextAnchor.LowerLeft);
		handlingLabel.setAlignment(TextAlignment.Left);
		breakLabel = new AKLabel(labelPrefab, new Vector3(-Screen.width / 2f + (breakBar.pixelInset.x + breakWidth) + Screen.width * 0.01f, -Screen.height / 2f + breakBar.pixelInset.y - Screen.width * 0.005f, 1), $"{breakSelected:F0}", labelFontSize);
		breakLabel.setAnchor(TextAnchor.LowerLeft);
		breakLabel.setAlignment(TextAlignment.Left);
		totalCoinsLabel.text = availableCash.ToString();
		// Starting text is only a placeholder, because showAlert replaces it with a price before
		// the label is shown.
		alertLabel = new AKLabel(labelPrefab, new Vector3(15 * Screen.width / 1024, 42 * Screen.height / 768, 7), $"DO YOU WANT TO BUY THIS ITEM FOR \n{availableCash:F0} CASH?", labelFontSize * 1.3f);
		alertLabel.setAnchor(TextAnchor.MiddleLeft);
		alertLabel.setAlignment(TextAlignment.Center);
		alertLabel.setActive(false);
		vehiclePriceLabel = new AKLabel(labelPrefab, new Vector3(Screen.width * 0.02f, Screen.height * 0.05f, 1), $"{vehiclePrice[2]:F0}", labelFontSize * 1.3f);
		vehiclePriceLabel.setAnchor(TextAnchor.MiddleRight);
		vehiclePriceLabel.setAlignment(TextAlignment.Center);
		vehiclePriceLabel.setActive(false);
		// The call is skipped when AdsRemover.agent is null.
		if (AdsRemover.agent != null)
		{
			AdsRemover.agent.hideRemoveAdsButton();
		}
    }
    
	/// <summary>
	/// Runs every frame: places the borders, refreshes the car on a change, then handles upgrade
	/// requests, in-app responses and the steps of buyVehicleFlag, in that order.
	/// </summary>
	public virtual void Update()
	{
		CSJSDelegate.vehicleNum = currentlyDisplayedCar;
		// Colour and tyre borders share colourBorderPosition; which one is visible depends on
		// currentSelectedItem.
		Rect colourBorderInset = colourBorder.pixelInset;
		colourBorderInset.x = colourBorderPosition.x;
		colourBorderInset.y = colourBorderPosition.y;
		colourBorder.pixelInset = colourBorderInset;
		Rect tyreBorderInset = tyreBorder.pixelInset;
		tyreBorderInset.x = colourBorderPosition.x;
		tyreBorderInset.y = colourBorderPosition.y;
		tyreBorder.pixelInset = tyreBorderInset;
		if (currentSelectedItem == 2)
		{
			colourBorder.enabled = true;
			tyreBorder.enabled = false;
		}
		else if (currentSelectedItem == 3)
		{
			colourBorder.enabled = false;
			tyreBorder.enabled = true;
		}
		else
		{
			colourBorder.enabled = false;
			tyreBorder.enabled = false;
		}
		// A change of targetDisplayedCar triggers one full refresh, and the assignment below stops
		// it from repeating on the next frame.
		if (currentlyDisplayedCar != targetDisplayedCar)
		{
			currentlyDisplayedCar = targetDisplayedCar;
			for (int i = 0; i < vehiclesArray.Length; i++)
			{
				vehiclesArray[i].gameObject.active = false;
				vehiclesReflectonArray[i].gameObject.active = false;
			}
			vehiclesArray[currentlyDisplayedCar - 1].gameObject.active = true;
			vehiclesReflectonArray[currentlyDisplayedCar - 1].gameObject.active = true;
			currentUpperTransform = vehiclesArray[currentlyDisplayedCar - 1];
			// The shown car is saved as "selectedCar" right away, so the next Awake reopens it.
			PlayerPrefs.SetInt("selectedCar", targetDisplayedCar);
			speedSelected = PlayerPrefs.GetInt("speedPercent" + targetDisplayedCar, (int)speedPercent[targetDisplayedCar]);
			handlingSelected = PlayerPrefs.GetInt("handlingPercent" + targetDisplayedCar, (int)handlingPercent[targetDisplayedCar]);
			breakSelected = PlayerPrefs.GetInt("brakePercent" + targetDisplayedCar, (int)breakPercent[targetDisplayedCar]);
			upgradePrice[1] = (int)(((speedSelected - speedPercent[targetDisplayedCar]) / 5 + 1) * 500);
			upgradePrice[2] = (int)(((handlingSelected - handlingPercent[targetDisplayedCar]) / 5 + 1) * 500);
			upgradePrice[3] = (int)(((breakSelected - breakPercent[targetDisplayedCar]) / 5 + 1) * 500);
			if (speedSelected >= speedMaximum[targetDisplayedCar])
			{
				upgradePrice[1] = -1;
			}
			if (handlingSelected >= handlingMaximum[targetDisplayedCar])
			{
				upgradePrice[2] = -1;
			}
			if (breakSelected >= breakMaximum[targetDisplayedCar])
			{
				upgradePrice[3] = -1;
			}

            Rect speedBarInset = speedBar.pixelInset;
            speedBarInset.width = speedWidth * speedSelected / 100;
            speedBar.pixelInset = speedBarInset;
			Rect handlingBarInset = handlingBar.pixelInset;
			handlingBarInset.width = handlingWidth * handlingSelected / 100;
			handlingBar.pixelInset = handlingBarInset;
			Rect breakBarInset = breakBar.pixelInset;
			breakBarInset.width = breakWidth * breakSelected / 100;
			breakBar.pixelInset = breakBarInset;
			speedLabel.setString($"{speedSelected:F0}");
			handlingLabel.setString($"{handlingSelected:F0}");
			breakLabel.setString($"{breakSelected:F0}");
			Rect speedMaxLineInset = speedMaxLine.pixelInset;
			speedMaxLineInset.x = speedBar.pixelInset.x + speedWidth * speedMaximum[targetDisplayedCar] / 100;
			speedMaxLine.pixelInset = speedMaxLineInset;
			Rect handlingMaxLineInset = handlingMaxLine.pixelInset;
			handlingMaxLineInset.x = handlingBar.pixelInset.x + handlingWidth * handlingMaximum[targetDisplayedCar] / 100;
			handlingMaxLine.pixelInset = handlingMaxLineInset;
			Rect breakMaxLineInset = breakMaxLine.pixelInset;
			breakMaxLineInset.x = breakBar.pixelInset.x + breakWidth * breakMaximum[targetDisplayedCar] / 100;
			breakMaxLine.pixelInset = breakMaxLineInset;
			selectedColour = PlayerPrefs.GetInt(string.Format("selectedColour{0:F0}", targetDisplayedCar), 1);
			selectedTyre = PlayerPrefs.GetInt(string.Format("selectedTyre{0:F0}", targetDisplayedCar), 1);
			currentColour = selectedColour;
			currentTyre = selectedTyre;
			// Cars with "vehicleStatus" 0 or missing are locked: the features group is moved away
			// and the lock group and price are shown instead.
			if (PlayerPrefs.GetInt(string.Format("vehicleStatus{0:F0}", targetDisplayedCar)) == 0)
			{
				showingFeatures = false;
				Vector3 position = featuresGroup.position;
				// Moving the group to y -1000 takes it out of view without deactivating it.
				position.y = -1000;
				featuresGroup.position = position;
				featuresVisible = false;
				lockGroup.gameObject.active = true;
				// The video button is used only when CSJSDelegate.RewardVideoHandler_Instance is
				// nonzero and the car is not car 1, and then it follows rewardBasedVideoIsLoaded.
				if (CSJSDelegate.RewardVideoHandler_Instance != 0 && currentlyDisplayedCar != 1)
				{
                    watchVideoButton.gameObject.SetActive(CSJSDelegate.rewardBasedVideoIsLoaded);
				}
				else
				{
					watchVideoButton.gameObject.SetActive(false);
				}
				vehiclePriceLabel.setActive(true);
				// Prices above 100 are shown as coins with the cash icon; others go through the
				// in-app branch at buy time.
				if (vehiclePrice[currentlyDisplayedCar] > 100)
				{
					cashGuiOnLock.gameObject.SetActive(true);
					vehiclePriceLabel.setString(vehiclePrice[currentlyDisplayedCar].ToString());
				}
				else
				{
					cashGuiOnLock.gameObject.SetActive(false);
					// Smaller prices are written after "$ 0.", so 99 would read "$ 0.99".
					vehiclePriceLabel.setString("$ 0." + vehiclePrice[currentlyDisplayedCar]);
				}
			}
			else
			{
				Vector3 position = featuresGroup.position;
				position.y = 0;
				featuresGroup.position = position;
				featuresVisible = true;
				lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				vehiclePriceLabel.setActive(false);
				showingFeatures = true;
			}
		}
		// Upgrade prompts open only while no alert is shown, so an open prompt is not replaced
		// before it is answered.
		if (selectedUpgrade != 0 && !alertGroup.gameObject.active)
		{
			// A stat at its maximum is priced -1: there is nothing to sell, so the pick is dropped.
			if (upgradePrice[selectedUpgrade] == -1)
			{
				selectedUpgrade = 0;
			}
			else if (availableCash >= upgradePrice[selectedUpgrade])
			{
				showAlert(4);
			}
			else
			{
				showAlert(5);
			}
		}
		// purchaseFlag returning to 0 hides the purchase background that the in-app branch of the
		// buy step shows.
		if (JCBridge.purchaseFlag == 0)
		{
			purchaseBg.gameObject.SetActive(false);
		}
		// Responses 5 and 6 both unlock the shown car; any nonzero response is then cleared so it
		// is handled once.
		if (JCBridge.inAppResponse != 0)
		{
			if (JCBridge.inAppResponse == 5)
			{
                isUnlocked = 1;
				lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				Vector3 position = featuresGroup.position;
				position.y = 0;
				featuresGroup.position = position;
				featuresVisible = true;
				vehiclePriceLabel.setActive(false);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", currentlyDisplayedCar), 1);
				updateCash();
			}
			if (JCBridge.inAppResponse == 6)
			{
                isUnlocked = 1;
				lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				Vector3 position = featuresGroup.position;
				position.y = 0;
				featuresGroup.position = position;
				featuresVisible = true;
				vehiclePriceLabel.setActive(false);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", currentlyDisplayedCar), 1);
				updateCash();
			}
			JCBridge.inAppResponse = 0;
			JCBridge.purchaseFlag = 0;
		}
        // A buy request checks the price: coin cars get the buy prompt or the short-cash prompt,
        // and cheap cars are sent as an in-app request.
        if (buyVehicleFlag == 1)
		{
			print("availableCash: " + availableCash);
			print("vehiclePrice: " + vehiclePrice[currentlyDisplayedCar]);
			if (vehiclePrice[currentlyDisplayedCar] > 100)
			{
                if (availableCash >= vehiclePrice[currentlyDisplayedCar])
				{
                    showAlert(1);
				}
				else
				{
                    showAlert(5);
				}
			}
			else
			{
                // inAppRequest is the car number minus 2, so car 3 sends 1.
                JCBridge.purchaseFlag = 1;
				JCBridge.inAppRequest = currentlyDisplayedCar - 2;
				purchaseBg.gameObject.SetActive(true);
				print("Invoke InApp..");
			}
			// Step 2 waits, so the request is not handled again while its prompt or purchase is
			// open.
			buyVehicleFlag = 2;
		}
		else if (buyVehicleFlag == 3)
		{
            // On confirmation currentPurchase picks what is bought: 1 the car, 2 the paint, 3 the
            // tyre, 4 the upgrade. A value of 5 buys nothing.
            if (currentPurchase == 1)
			{
                lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				Vector3 position = featuresGroup.position;
				position.y = 0;
				featuresGroup.position = position;
				featuresVisible = true;
				vehiclePriceLabel.setActive(false);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", currentlyDisplayedCar), 1);
				// Coins are taken from the stored pref, not from availableCash, and updateCash
				// then reloads the cached value.
				PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - vehiclePrice[currentlyDisplayedCar]);
				updateCash();
				hideAlert(2);
			}
			if (currentPurchase == 2)
			{
				PlayerPrefs.SetInt(string.Format("paintStatus{0:F0}_{1:F0}", targetDisplayedCar, selectedColour), 1);
				PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - paintPrice[selectedColour]);
				updateCash();
				hideAlert(2);
			}
			if (currentPurchase == 3)
			{
				PlayerPrefs.SetInt(string.Format("tyreStatus{0:F0}_{1:F0}", targetDisplayedCar, selectedTyre), 1);
				PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - tyrePrice[selectedTyre]);
				updateCash();
				hideAlert(2);
			}
			// Stats are reread from PlayerPrefs so the 5-point step is added to the saved value.
			if (currentPurchase == 4)
			{
				speedSelected = PlayerPrefs.GetInt("speedPercent" + targetDisplayedCar, (int)speedPercent[targetDisplayedCar]);
				handlingSelected = PlayerPrefs.GetInt("handlingPercent" + targetDisplayedCar, (int)handlingPercent[targetDisplayedCar]);
				breakSelected = PlayerPrefs.GetInt("brakePercent" + targetDisplayedCar, (int)breakPercent[targetDisplayedCar]);
				switch (selectedUpgrade)
				{
				case 1:
					// Each upgrade adds 5: car 1 speed goes from 40 to 45.
					PlayerPrefs.SetInt("speedPercent" + targetDisplayedCar, (int)(speedSelected + 5));
					break;
				case 2:
					PlayerPrefs.SetInt("handlingPercent" + targetDisplayedCar, (int)(handlingSelected + 5));
					break;
				case 3:
					PlayerPrefs.SetInt("brakePercent" + targetDisplayedCar, (int)(breakSelected + 5));
					break;
				}
				// The charge uses the price computed before this step, for example 500 for the 40
				// to 45 step.
				PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - upgradePrice[selectedUpgrade]);
				speedSelected = PlayerPrefs.GetInt("speedPercent" + targetDisplayedCar, (int)speedPercent[targetDisplayedCar]);
				handlingSelected = PlayerPrefs.GetInt("handlingPercent" + targetDisplayedCar, (int)handlingPercent[targetDisplayedCar]);
				breakSelected = PlayerPrefs.GetInt("brakePercent" + targetDisplayedCar, (int)breakPercent[targetDisplayedCar]);
				// Prices are recomputed for the new stats, so the next speed step of car 1 costs
				// 1000, and reaching the ceiling gives -1.
				upgradePrice[1] = (int)(((speedSelected - speedPercent[targetDisplayedCar]) / 5 + 1) * 500);
				upgradePrice[2] = (int)(((handlingSelected - handlingPercent[targetDisplayedCar]) / 5 + 1) * 500);
				upgradePrice[3] = (int)(((breakSelected - breakPercent[targetDisplayedCar]) / 5 + 1) * 500);
				if (speedSelected >= speedMaximum[targetDisplayedCar])
				{
					upgradePrice[1] = -1;
				}
				if (handlingSelected >= handlingMaximum[targetDisplayedCar])
				{
					upgradePrice[2] = -1;
				}
				if (breakSelected >= breakMaximum[targetDisplayedCar])
				{
					upgradePrice[3] = -1;
				}
				Rect speedBarInset = speedBar.pixelInset;
				speedBarInset.width = speedWidth * speedSelected / 100;
				speedBar.pixelInset = speedBarInset;
				Rect handlingBarInset = handlingBar.pixelInset;
				handlingBarInset.width = handlingWidth * handlingSelected / 100;
				handlingBar.pixelInset = handlingBarInset;
				Rect breakBarInset = breakBar.pixelInset;
				breakBarInset.width = breakWidth * breakSelected / 100;
				breakBar.pixelInset = breakBarInset;
				speedLabel.setString($"{speedSelected:F0}");
				handlingLabel.setString($"{handlingSelected:F0}");
				breakLabel.setString($"{breakSelected:F0}");
				updateCash();
				selectedUpgrade = 0;
				hideAlert(2);
			}
			// Any confirmed purchase ends at 0, ready for a new request.
			buyVehicleFlag = 0;
		}
		else if (buyVehicleFlag == 4)
		{
            // Cancelling restores the colour and tyre choices and clears the upgrade pick through
            // hideAlert(1).
            hideAlert(1);
			buyVehicleFlag = 0;
		}
	}
    
	/// <summary>
	/// Loads "Menu", "ThemeSelection" or "LevelSelection" for navigateBackUp values 1, 2 or 3.
	/// Resetting it to 0 keeps the same load from being requested twice.
	/// </summary>
	public virtual void navigatenow()
	{
		if (navigateBackUp == 1)
		{
			Application.LoadLevel("Menu");
			navigateBackUp = 0;
		}
		if (navigateBackUp == 2)
		{
			Application.LoadLevel("ThemeSelection");
			navigateBackUp = 0;
		}
		if (navigateBackUp == 3)
		{
			Application.LoadLevel("LevelSelection");
			navigateBackUp = 0;
		}
	}
    
	/// <summary>
	/// Moves a pending navigate request into navigateBackUp and clears it, so navigatenow acts on
	/// one request at a time.
	/// </summary>
	public virtual void checkNavigationButtons()
	{
		if (navigate != 0)
		{
			navigateBackUp = navigate;
			navigate = 0;
		}
	}
    
	/// <summary>
	/// Plays the cash sound and reloads the coin total from PlayerPrefs into availableCash and its
	/// label; every purchase that changes "totalCoins" calls it.
	/// </summary>
	public virtual void updateCash()
	{
		GetComponent<AudioSource>().PlayOneShot(cashSound);
		availableCash = PlayerPrefs.GetInt("totalCoins", 0);
		totalCoinsLabel.text = availableCash.ToString();
	}
    
	/// <summary>
	/// Stores the prompt kind in currentPurchase, writes the price and shows the alert group. It
	/// sets StaticAlertGUI.currentAlert to 1 to 3 for car, paint and tyre, 4 to 6 for the three
	/// upgrades and 8 for too few coins.
	/// </summary>
	public virtual void showAlert(int number)
	{
		currentPurchase = number;
		if (number == 1)
		{
			alertLabel.setString($"{vehiclePrice[currentlyDisplayedCar]:F0}");
			alertLabel.setActive(true);
			alertGroup.gameObject.active = true;
			buyButton.enabled = true;
			getcoinsButton.enabled = false;
			StaticAlertGUI.currentAlert = 1;
		}
		if (number == 2)
		{
			alertLabel.setString($"{paintPrice[selectedColour]:F0}");
			alertLabel.setActive(true);
			alertGroup.gameObject.active = true;
			buyButton.enabled = true;
			getcoinsButton.enabled = false;
			StaticAlertGUI.currentAlert = 2;
		}
		if (number == 3)
		{
			alertLabel.setString($"{tyrePrice[selectedTyre]:F0}");
			alertLabel.setActive(true);
			alertGroup.gameObject.active = true;
			buyButton.enabled = true;
			getcoinsButton.enabled = false;
			StaticAlertGUI.currentAlert = 3;
		}
		// Upgrade prompts take the label price from upgradePrice, using the selectedUpgrade slot.
		if (number == 4)
		{
			alertGroup.gameObject.active = true;
			buyButton.enabled = true;
			getcoinsButton.enabled = false;
			switch (selectedUpgrade)
			{
			case 1:
				alertLabel.setString($"{upgradePrice[selectedUpgrade]:F0}");
				StaticAlertGUI.currentAlert = 4;
				break;
			case 2:
				alertLabel.setString($"{upgradePrice[selectedUpgrade]:F0}");
				StaticAlertGUI.currentAlert = 5;
				break;
			case 3:
				alertLabel.setString($"{upgradePrice[selectedUpgrade]:F0}");
				StaticAlertGUI.currentAlert = 6;
				break;
			}
			alertLabel.setActive(true);
		}
		// Prompt 5 offers no buy button; it shows the coins button unless "inAppsStatus" is -1.
		if (number == 5)
		{
			alertLabel.setString($"{vehiclePrice[currentlyDisplayedCar]:F0}");
			alertGroup.gameObject.active = true;
			if (PlayerPrefs.GetInt("inAppsStatus") == -1)
			{
				buyButton.enabled = false;
				getcoinsButton.enabled = false;
				Rect cancelButtonInset = cancelButton.pixelInset;
				// Cancel is centred on screen: a 1024-wide screen and a 200-wide button give x
				// 412.
				cancelButtonInset.x = Screen.width / 2f - cancelButton.pixelInset.width / 2f;
				cancelButton.pixelInset = cancelButtonInset;
			}
			else
			{
				buyButton.enabled = false;
				getcoinsButton.enabled = true;
			}
			StaticAlertGUI.currentAlert = 8;
			alertLabel.setActive(true);
		}
	}
    
	/// <summary>
	/// Mode 1 closes the alert and undoes pending choices; mode 2 only closes it, keeping the
	/// choices that were just bought.
	/// </summary>
	public virtual void hideAlert(int number)
	{
		if (number == 1)
		{
			alertGroup.gameObject.active = false;
			alertLabel.setActive(false);
			selectedColour = currentColour;
			selectedTyre = currentTyre;
			selectedUpgrade = 0;
		}
		if (number == 2)
		{
			alertGroup.gameObject.active = false;
			alertLabel.setActive(false);
		}
	}
    
	/// <summary>
	/// Eases a texture's inset position toward endpos over several frames, one frame per yield.
	/// </summary>
	public virtual IEnumerator SmoothMoveImage(GUITexture image, Vector2 endpos, float seconds)
	{
		float t = 0;
		// Duration is halved first: 2 seconds becomes 1, and orgSeconds keeps that halved value.
		seconds /= 2;
		float orgSeconds = seconds;
		while (t <= 1f)
		{
			t += Time.deltaTime / seconds;
			// The divisor grows each frame by orgSeconds/29.5, so t climbs more slowly as the move
			// goes on.
			seconds += orgSeconds / 29.5f;
			// Each frame lerps from the current position, not the start, so the easing compounds
			// and the image slows further near endpos.
			Vector2 newpos = Vector2.Lerp(new Vector2(image.pixelInset.x, image.pixelInset.y), endpos, Mathf.SmoothStep(0, 1f, t));
			Rect imageInset = image.pixelInset;
			imageInset.x = newpos.x;
			imageInset.y = newpos.y;
			image.pixelInset = imageInset;
			yield return null;
		}
	}
    
	/// <summary>
	/// Records the press point so the first drag step measures from it.
	/// </summary>
	public virtual void OnMouseDown()
	{
		prevPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}
    
	/// <summary>
	/// Horizontal drag turns this object about its y axis, and vertical drag adjusts
	/// SmoothFollowCopy.zCor.
	/// </summary>
	public virtual void OnMouseDrag()
	{
		Vector3 mousePoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		// Turn is the horizontal movement divided by 5, clamped to 5 degrees either way: 40 px
		// leftward gives 8, which is cut to 5.
		speed = (prevPoint.x - mousePoint.x) / 5;
		if (speed > 5)
		{
			speed = 5;
		}
		if (speed < -5)
		{
			speed = -5;
		}
		transform.Rotate(0, speed, 0);
		// Moving up 20 px gives prevPoint.y - mousePoint.y = -20, so zCor grows by 1.
		SmoothFollowCopy.zCor -= (prevPoint.y - mousePoint.y) / 20;
		prevPoint = mousePoint;
	}
}
