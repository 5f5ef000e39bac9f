using System;
using System.Collections;
using UnityEngine;

using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class VehicleDisplayRotation : MonoBehaviour
{
    public UnityEngine.UI.Text totalCoinsLabel;

    public float speed;

    private Vector3 prevPoint;

    [NonSerialized]
    public static int targetDisplayedCar;

    [NonSerialized]
    public static int totalVehicles;

    [NonSerialized]
    public static int selectedColour;

    [NonSerialized]
    public static int selectedTyre;

    [NonSerialized]
    public static int selectedUpgrade;

    public int currentColour;

    public int currentTyre;

    public int currentPurchase;

    [NonSerialized]
    public static int navigate;

    [NonSerialized]
    public static int navigateBackUp;

    public AudioClip closeSound;

    public AudioClip cashSound;

    public int currentlyDisplayedCar;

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

    [NonSerialized]
    public static bool featuresVisible;

    public float speedWidth;

    public float handlingWidth;

    public float breakWidth;

    public float[] speedMaximum;

    public float[] handlingMaximum;

    public float[] breakMaximum;

    private float[] speedPercent;

    private float[] handlingPercent;

    private float[] breakPercent;

    private int[] vehiclePrice;

    [NonSerialized]
    public static int[] paintPrice;

    [NonSerialized]
    public static int[] tyrePrice;

    [NonSerialized]
    public static int[] upgradePrice;

    private float speedSelected;

    private float handlingSelected;

    private float breakSelected;

    private int availableCash;

    private AKLabel speedLabel222;

    private AKLabel handlingLabel222;

    private AKLabel breakLabel222;

    private AKLabel cashLabel;

    private AKLabel alertLabel;

    private AKLabel vehiclePriceLabel;

    public GUITexture colourBorder;

    public GUITexture tyreBorder;

    [NonSerialized]
    public static Vector2 colourBorderPosition;

    [NonSerialized]
    public static Transform currentUpperTransform;

    [NonSerialized]
    public static int currentSelectedItem;

    [NonSerialized]
    public static int buyVehicleFlag;

    [NonSerialized]
    public static bool showingFeatures;

    public UnityEngine.UI.Button watchVideoButton;
    
    public int isUnlocked;
    
	public virtual void Awake()
	{
		PlayerPrefs.SetInt("displayShop", 0);
		// Car, paint and tyre tables are indexed from 1 to 8 and index 0 is never filled, so car
		// numbers, colours and tyres must stay 1-based. Slots 9 and 10 stay zero.
		vehiclePrice = new int[11];
		vehiclePrice[1 - 0] = 0;
		vehiclePrice[2 - 0] = 250;
		vehiclePrice[3 - 0] = 500;
		vehiclePrice[4 - 0] = 1000;
		vehiclePrice[5 - 0] = 1500;
		vehiclePrice[6 - 0] = 2500;
		vehiclePrice[7 - 0] = 3000;
		vehiclePrice[8 - 0] = 5000;
		// With inAppsStatus at -1 the two top cars get coin prices low enough to reach by play;
		// elsewhere only the coin price is used, so this changes what the player pays.
		if (PlayerPrefs.GetInt("inAppsStatus") == -1)
		{
			vehiclePrice[7 - 0] = 2700;
			vehiclePrice[8 - 0] = 3000;
		}
		paintPrice = new int[11];
		paintPrice[1 - 0] = 0;
		paintPrice[2 - 0] = 0;
		paintPrice[3 - 0] = 0;
		paintPrice[4 - 0] = 1000;
		paintPrice[5 - 0] = 1500;
		paintPrice[6 - 0] = 2500;
		paintPrice[7 - 0] = 2500;
		paintPrice[8 - 0] = 1500;
		tyrePrice = new int[11];
		tyrePrice[1 - 0] = 0;
		tyrePrice[2 - 0] = 0;
		tyrePrice[3 - 0] = 0;
		tyrePrice[4 - 0] = 500;
		tyrePrice[5 - 0] = 1000;
		tyrePrice[6 - 0] = 1500;
		tyrePrice[7 - 0] = 1500;
		tyrePrice[8 - 0] = 2000;
		speedPercent = new float[11];
		handlingPercent = new float[11];
		breakPercent = new float[11];
		speedPercent[1 - 0] = 40;
		handlingPercent[1 - 0] = 30;
		breakPercent[1 - 0] = 20;
		speedPercent[2 - 0] = 45;
		handlingPercent[2 - 0] = 25;
		breakPercent[2 - 0] = 25;
		speedPercent[3 - 0] = 45;
		handlingPercent[3 - 0] = 35;
		breakPercent[3 - 0] = 30;
		speedPercent[4 - 0] = 40;
		handlingPercent[4 - 0] = 30;
		breakPercent[4 - 0] = 25;
		speedPercent[5 - 0] = 55;
		handlingPercent[5 - 0] = 45;
		breakPercent[5 - 0] = 40;
		speedPercent[6 - 0] = 65;
		handlingPercent[6 - 0] = 55;
		breakPercent[6 - 0] = 60;
		speedPercent[7 - 0] = 75;
		handlingPercent[7 - 0] = 65;
		breakPercent[7 - 0] = 70;
		speedPercent[8 - 0] = 75;
		handlingPercent[8 - 0] = 60;
		breakPercent[8 - 0] = 65;
		speedMaximum = new float[11];
		handlingMaximum = new float[11];
		breakMaximum = new float[11];
		speedMaximum[1 - 0] = 50;
		handlingMaximum[1 - 0] = 45;
		breakMaximum[1 - 0] = 30;
		speedMaximum[2 - 0] = 55;
		handlingMaximum[2 - 0] = 40;
		breakMaximum[2 - 0] = 35;
		speedMaximum[3 - 0] = 55;
		handlingMaximum[3 - 0] = 50;
		breakMaximum[3 - 0] = 50;
		speedMaximum[4 - 0] = 60;
		handlingMaximum[4 - 0] = 50;
		breakMaximum[4 - 0] = 50;
		speedMaximum[5 - 0] = 65;
		handlingMaximum[5 - 0] = 55;
		breakMaximum[5 - 0] = 60;
		speedMaximum[6 - 0] = 70;
		handlingMaximum[6 - 0] = 65;
		breakMaximum[6 - 0] = 75;
		speedMaximum[7 - 0] = 80;
		handlingMaximum[7 - 0] = 75;
		breakMaximum[7 - 0] = 80;
		speedMaximum[8 - 0] = 90;
		handlingMaximum[8 - 0] = 85;
		breakMaximum[8 - 0] = 85;
		// The defaults are written once per install: firstTimeFlag defaults to 1 and is set to 2
		// at the end of the block, so changing a default here does not reach players who already
		// have saved values.
		if (PlayerPrefs.GetInt("firstTimeFlag", 1) == 1)
		{
			for (int i = 1; i <= 8; i++)
			{
				PlayerPrefs.SetInt(RuntimeServices.op_Addition("speedPercent", i), (int)speedPercent[i]);
				PlayerPrefs.SetInt(RuntimeServices.op_Addition("handlingPercent", i), (int)handlingPercent[i]);
				PlayerPrefs.SetInt(RuntimeServices.op_Addition("brakePercent", i), (int)breakPercent[i]);
				PlayerPrefs.SetInt(string.Format("selectedColour{0:F0}", i), 1);
				PlayerPrefs.SetInt(string.Format("selectedTyre{0:F0}", i), 1);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", i), 0);
				for (int j = 1; j <= 8; j++)
				{
					// Paint and tyre slots 1 to 3 start owned for every car, matching their price
					// of 0.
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
			PlayerPrefs.SetInt("firstTimeFlag", 2);
			print("writing...");
		}
		// Car 1 is forced unlocked on every visit, even if the saved status was cleared.
		PlayerPrefs.SetInt("vehicleStatus1", 1);
		// selectedCar reads 0 when it was never saved; it is mapped to 1 because 0 is not a valid
		// car index for the 1-based tables.
		if (PlayerPrefs.GetInt("selectedCar") == 0)
		{
			PlayerPrefs.SetInt("selectedCar", 1);
		}
		targetDisplayedCar = PlayerPrefs.GetInt("selectedCar");
		selectedColour = PlayerPrefs.GetInt(string.Format("selectedColour{0:F0}", targetDisplayedCar), 1);
		selectedTyre = PlayerPrefs.GetInt(string.Format("selectedTyre{0:F0}", targetDisplayedCar), 1);
		speedSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("speedPercent", targetDisplayedCar), (int)speedPercent[targetDisplayedCar]);
		handlingSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("handlingPercent", targetDisplayedCar), (int)handlingPercent[targetDisplayedCar]);
		breakSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("brakePercent", targetDisplayedCar), (int)breakPercent[targetDisplayedCar]);
		// Indices 1 to 3 hold the speed, handling and brake upgrade prices, matching the values of
		// selectedUpgrade; index 0 means no upgrade is chosen.
		upgradePrice = new int[5];
		// Upgrade cost grows 500 per 5-point step above the car's base stat: car 2 speed base 45,
		// stored 55 gives ((55-45)/5+1)*500 = 1500. The result is only meaningful while stored
		// values stay multiples of 5 above the base, which the +5 upgrade step keeps.
		upgradePrice[1 - 0] = (int)(((speedSelected - speedPercent[targetDisplayedCar]) / 5 + 1) * 500);
		upgradePrice[2 - 0] = (int)(((handlingSelected - handlingPercent[targetDisplayedCar]) / 5 + 1) * 500);
		upgradePrice[3 - 0] = (int)(((breakSelected - breakPercent[targetDisplayedCar]) / 5 + 1) * 500);
		// A price of -1 marks the stat as maxed once the stored value reaches the car's maximum;
		// anything reading upgradePrice must treat -1 as not purchasable rather than as a price.
		if (!(speedSelected < speedMaximum[targetDisplayedCar]))
		{
			upgradePrice[1 - 0] = -1;
		}
		if (!(handlingSelected < handlingMaximum[targetDisplayedCar]))
		{
			upgradePrice[2 - 0] = -1;
		}
		if (!(breakSelected < breakMaximum[targetDisplayedCar]))
		{
			upgradePrice[3 - 0] = -1;
		}
    }
    
	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("option4") == 2)
		{
			GetComponent<AudioSource>().volume = 0;
		}
		lockGroup.gameObject.active = false;
        watchVideoButton.gameObject.SetActive(false);
		alertGroup.gameObject.active = false;
		featuresVisible = true;
		totalVehicles = UnityScript.Lang.Extensions.get_length(vehiclesArray);
		currentSelectedItem = 2;
		buyVehicleFlag = 0;
		selectedUpgrade = 0;
		// The bar widths read here are the full 100% widths, so this must run before the bars are
		// shrunk below; reading them later would give the already scaled width.
		speedWidth = speedBar.pixelInset.width;
		handlingWidth = handlingBar.pixelInset.width;
		breakWidth = breakBar.pixelInset.width;
		availableCash = PlayerPrefs.GetInt("totalCoins", 0);
		// Bar width is proportional to the stat, out of 100: a 200 px bar with speed 45 is drawn
		// 90 px wide.
		float num = speedWidth * speedSelected / 100;
		Rect pixelInset = speedBar.pixelInset;
		float width;
		width = (pixelInset.width = num);
		Rect rect;
		speedBar.pixelInset = (rect = pixelInset);
		float num2 = handlingWidth * handlingSelected / 100;
		Rect pixelInset2 = handlingBar.pixelInset;
		float width2;
		width2 = (pixelInset2.width = num2);
		Rect rect2;
		handlingBar.pixelInset = (rect2 = pixelInset2);
		float num3 = breakWidth * breakSelected / 100;
		Rect pixelInset3 = breakBar.pixelInset;
		float width3;
		width3 = (pixelInset3.width = num3);
		Rect rect3;
		breakBar.pixelInset = (rect3 = pixelInset3);
		// The max marker sits where the bar would end at the car's maximum: bar x 100, full width
		// 200, max 55 gives x = 210.
		float num4 = speedBar.pixelInset.x + speedWidth * speedMaximum[targetDisplayedCar] / 100;
		Rect pixelInset4 = speedMaxLine.pixelInset;
		float x;
		x = (pixelInset4.x = num4);
		Rect rect4;
		speedMaxLine.pixelInset = (rect4 = pixelInset4);
		float num5 = handlingBar.pixelInset.x + handlingWidth * handlingMaximum[targetDisplayedCar] / 100;
		Rect pixelInset5 = handlingMaxLine.pixelInset;
		float x2;
		x2 = (pixelInset5.x = num5);
		Rect rect5;
		handlingMaxLine.pixelInset = (rect5 = pixelInset5);
		float num6 = breakBar.pixelInset.x + breakWidth * breakMaximum[targetDisplayedCar] / 100;
		Rect pixelInset6 = breakMaxLine.pixelInset;
		float x3;
		x3 = (pixelInset6.x = num6);
		Rect rect6;
		breakMaxLine.pixelInset = (rect6 = pixelInset6);
        int i;
		for (i = 0; i < UnityScript.Lang.Extensions.get_length(vehiclesArray); i++)
		{
			vehiclesArray[i].gameObject.active = false;
			vehiclesReflectonArray[i].gameObject.active = false;
		}
		// currentlyDisplayedCar is 1-based while vehiclesArray is 0-based, hence the -1. A value
		// of 0 here would index out of range.
		vehiclesArray[currentlyDisplayedCar - 1].gameObject.active = true;
		vehiclesReflectonArray[currentlyDisplayedCar - 1].gameObject.active = true;
		currentUpperTransform = vehiclesArray[currentlyDisplayedCar - 1];
		// Label font size scales with screen width, using 1024 px as the reference: 20 at 1024, 40
		// at 2048.
		int num7 = 20 * Screen.width / 1024;
		// AKLabel positions are measured from the screen centre, so half the screen size is
		// subtracted from the GUITexture pixel coordinates.
		speedLabel222 = new AKLabel(labelPrefab, new Vector3((float)(-(float)Screen.width) / 2f + (speedBar.pixelInset.x + speedWidth) + Screen.width * 0.01f, (float)(-(float)Screen.height) / 2f + speedBar.pixelInset.y - Screen.width * 0.005f, 1), $"{speedSelected:F0}", num7);
		speedLabel222.setAnchor(TextAnchor.LowerLeft);
		speedLabel222.setAlignment(TextAlignment.Left);
		handlingLabel222 = new AKLabel(labelPrefab, new Vector3((float)(-(float)Screen.width) / 2f + (handlingBar.pixelInset.x + handlingWidth) + Screen.width * 0.01f, (float)(-(float)Screen.height) / 2f + handlingBar.pixelInset.y - Screen.width * 0.005f, 1), $"{handlingSelected:F0}", num7);
		handlingLabel222.setAnchor(TextAnchor.LowerLeft);
		handlingLabel222.setAlignment(TextAlignment.Left);
		breakLabel222 = new AKLabel(labelPrefab, new Vector3((float)(-(float)Screen.width) / 2f + (breakBar.pixelInset.x + breakWidth) + Screen.width * 0.01f, (float)(-(float)Screen.height) / 2f + breakBar.pixelInset.y - Screen.width * 0.005f, 1), $"{breakSelected:F0}", num7);
		breakLabel222.setAnchor(TextAnchor.LowerLeft);
		breakLabel222.setAlignment(TextAlignment.Left);
		totalCoinsLabel.text = RuntimeServices.op_Addition(string.Empty, availableCash);
		alertLabel = new AKLabel(labelPrefab, new Vector3(15 * Screen.width / 1024, 42 * Screen.height / 768, 7), $"DO YOU WANT TO BUY THIS ITEM FOR \n{availableCash:F0} CASH?", num7 * 1.3f);
		alertLabel.setAnchor(TextAnchor.MiddleLeft);
		alertLabel.setAlignment(TextAlignment.Center);
		alertLabel.setActive(false);
		vehiclePriceLabel = new AKLabel(labelPrefab, new Vector3(Screen.width * 0.02f, Screen.height * 0.05f, 1), $"{vehiclePrice[2]:F0}", num7 * 1.3f);
		vehiclePriceLabel.setAnchor(TextAnchor.MiddleRight);
		vehiclePriceLabel.setAlignment(TextAlignment.Center);
		vehiclePriceLabel.setActive(false);
		if (AdsRemover.agent != null)
		{
			AdsRemover.agent.hideRemoveAdsButton();
		}
    }
    
	/// <summary>
	/// Runs as a small state machine driven by static flags that the GUI buttons set:
	/// targetDisplayedCar switches cars, selectedUpgrade opens the upgrade prompt, buyVehicleFlag
	/// steps through a purchase, and JCBridge.inAppResponse reports the outcome of a store payment.
	/// </summary>
	public virtual void Update()
	{
		CSJSDelegate.vehicleNum = currentlyDisplayedCar;
		float x = colourBorderPosition.x;
		Rect pixelInset = colourBorder.pixelInset;
		float x2;
		x2 = (pixelInset.x = x);
		Rect rect;
		colourBorder.pixelInset = (rect = pixelInset);
		float y = colourBorderPosition.y;
		Rect pixelInset2 = colourBorder.pixelInset;
		float y2;
		y2 = (pixelInset2.y = y);
		Rect rect2;
		colourBorder.pixelInset = (rect2 = pixelInset2);
		float x3 = colourBorderPosition.x;
		Rect pixelInset3 = tyreBorder.pixelInset;
		float x4;
		x4 = (pixelInset3.x = x3);
		Rect rect3;
		tyreBorder.pixelInset = (rect3 = pixelInset3);
		float y3 = colourBorderPosition.y;
		Rect pixelInset4 = tyreBorder.pixelInset;
		float y4;
		y4 = (pixelInset4.y = y3);
		Rect rect4;
		tyreBorder.pixelInset = (rect4 = pixelInset4);
		if (currentSelectedItem == 2)
		{
			colourBorder.GetComponent<GUITexture>().enabled = true;
			tyreBorder.GetComponent<GUITexture>().enabled = false;
		}
		else if (currentSelectedItem == 3)
		{
			colourBorder.GetComponent<GUITexture>().enabled = false;
			tyreBorder.GetComponent<GUITexture>().enabled = true;
		}
		else
		{
			colourBorder.GetComponent<GUITexture>().enabled = false;
			tyreBorder.GetComponent<GUITexture>().enabled = false;
		}
		// Swapping cars reloads everything tied to that car: stats, upgrade prices, bars, labels,
		// saved paint and tyre, and the locked or unlocked view.
		if (currentlyDisplayedCar != targetDisplayedCar)
		{
            int i;
			currentlyDisplayedCar = targetDisplayedCar;
			for (i = 0; i < UnityScript.Lang.Extensions.get_length(vehiclesArray); i++)
			{
				vehiclesArray[i].gameObject.active = false;
				vehiclesReflectonArray[i].gameObject.active = false;
			}
			vehiclesArray[currentlyDisplayedCar - 1].gameObject.active = true;
			vehiclesReflectonArray[currentlyDisplayedCar - 1].gameObject.active = true;
			currentUpperTransform = vehiclesArray[currentlyDisplayedCar - 1];
			PlayerPrefs.SetInt("selectedCar", targetDisplayedCar);
			speedSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("speedPercent", targetDisplayedCar), (int)speedPercent[targetDisplayedCar]);
			handlingSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("handlingPercent", targetDisplayedCar), (int)handlingPercent[targetDisplayedCar]);
			breakSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("brakePercent", targetDisplayedCar), (int)breakPercent[targetDisplayedCar]);
			upgradePrice[1 - 0] = (int)(((speedSelected - speedPercent[targetDisplayedCar]) / 5 + 1) * 500);
			upgradePrice[2 - 0] = (int)(((handlingSelected - handlingPercent[targetDisplayedCar]) / 5 + 1) * 500);
			upgradePrice[3 - 0] = (int)(((breakSelected - breakPercent[targetDisplayedCar]) / 5 + 1) * 500);
			if (!(speedSelected < speedMaximum[targetDisplayedCar]))
			{
				upgradePrice[1 - 0] = -1;
			}
			if (!(handlingSelected < handlingMaximum[targetDisplayedCar]))
			{
				upgradePrice[2 - 0] = -1;
			}
			if (!(breakSelected < breakMaximum[targetDisplayedCar]))
			{
				upgradePrice[3 - 0] = -1;
			}

            float width = speedWidth * speedSelected / 100;
            Rect pixelInset5 = speedBar.pixelInset;
			float width2;
			width2 = (pixelInset5.width = width);
			Rect rect5;
			speedBar.pixelInset = (rect5 = pixelInset5);
			float width3 = handlingWidth * handlingSelected / 100;
			Rect pixelInset6 = handlingBar.pixelInset;
			float width4;
			width4 = (pixelInset6.width = width3);
			Rect rect6;
			handlingBar.pixelInset = (rect6 = pixelInset6);
			float width5 = breakWidth * breakSelected / 100;
			Rect pixelInset7 = breakBar.pixelInset;
			float width6;
			width6 = (pixelInset7.width = width5);
			Rect rect7;
			breakBar.pixelInset = (rect7 = pixelInset7);
			speedLabel222.setString($"{speedSelected:F0}");
			handlingLabel222.setString($"{handlingSelected:F0}");
			breakLabel222.setString($"{breakSelected:F0}");
			float num = speedBar.pixelInset.x + speedWidth * speedMaximum[targetDisplayedCar] / 100;
			Rect pixelInset8 = speedMaxLine.pixelInset;
			float x5;
			x5 = (pixelInset8.x = num);
			Rect rect8;
			speedMaxLine.pixelInset = (rect8 = pixelInset8);
			float num2 = handlingBar.pixelInset.x + handlingWidth * handlingMaximum[targetDisplayedCar] / 100;
			Rect pixelInset9 = handlingMaxLine.pixelInset;
			float x6;
			x6 = (pixelInset9.x = num2);
			Rect rect9;
			handlingMaxLine.pixelInset = (rect9 = pixelInset9);
			float num3 = breakBar.pixelInset.x + breakWidth * breakMaximum[targetDisplayedCar] / 100;
			Rect pixelInset10 = breakMaxLine.pixelInset;
			float x7;
			x7 = (pixelInset10.x = num3);
			Rect rect10;
			breakMaxLine.pixelInset = (rect10 = pixelInset10);
			selectedColour = PlayerPrefs.GetInt(string.Format("selectedColour{0:F0}", targetDisplayedCar), 1);
			selectedTyre = PlayerPrefs.GetInt(string.Format("selectedTyre{0:F0}", targetDisplayedCar), 1);
			// The current values are kept so that cancelling a prompt with hideAlert(1) restores
			// the paint and tyre the player actually has.
			currentColour = selectedColour;
			currentTyre = selectedTyre;
			if (PlayerPrefs.GetInt(string.Format("vehicleStatus{0:F0}", targetDisplayedCar)) == 0)
			{
				showingFeatures = false;
				// A locked car's feature panel is moved out of view by setting y to -1000 instead
				// of being disabled; an unlocked car puts it back at y 0.
				int num4 = -1000;
				Vector3 position = featuresGroup.position;
				float y6;
				y6 = (position.y = num4);
				Vector3 position2;
				featuresGroup.position = (position2 = position);
				featuresVisible = false;
				lockGroup.gameObject.active = true;
				// The rewarded video offer is never shown for car 1, which always starts unlocked.
				if (CSJSDelegate.RewardVideoHandler_Instance != 0 && currentlyDisplayedCar != 1)
				{
                    watchVideoButton.gameObject.SetActive(CSJSDelegate.rewardBasedVideoIsLoaded);
				}
				else
				{
					watchVideoButton.gameObject.SetActive(false);
				}
				vehiclePriceLabel.setActive(true);
				// Prices above 100 are coin prices. Lower values are shown as a real-money amount,
				// for example 0 displays as "$ 0.0", and buying such a car goes through the in-app
				// store.
				if (vehiclePrice[currentlyDisplayedCar] > 100)
				{
					cashGuiOnLock.gameObject.SetActive(true);
					vehiclePriceLabel.setString(RuntimeServices.op_Addition(string.Empty, vehiclePrice[currentlyDisplayedCar]));
				}
				else
				{
					cashGuiOnLock.gameObject.SetActive(false);
					vehiclePriceLabel.setString(RuntimeServices.op_Addition("$ 0.", vehiclePrice[currentlyDisplayedCar]));
				}
			}
			else
			{
				int num5 = 0;
				Vector3 position3 = featuresGroup.position;
				float y7;
				y7 = (position3.y = num5);
				Vector3 position4;
				featuresGroup.position = (position4 = position3);
				featuresVisible = true;
				lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				vehiclePriceLabel.setActive(false);
				showingFeatures = true;
			}
		}
		// The alert group's active state keeps this from reopening the prompt every frame while it
		// is already shown.
		if (selectedUpgrade != 0 && !alertGroup.gameObject.active)
		{
			// A stat at its maximum is priced -1: there is nothing to sell, so the pick is dropped.
			if (upgradePrice[selectedUpgrade] == -1)
			{
				selectedUpgrade = 0;
			}
			// The affordability check is made against the cached coin count, which updateCash
			// refreshes after each purchase.
			else if (availableCash >= upgradePrice[selectedUpgrade])
			{
				showAlert(4);
			}
			else
			{
				showAlert(5);
			}
		}
		if (JCBridge.purchaseFlag == 0)
		{
			purchaseBg.gameObject.SetActive(false);
		}
		// Responses 5 and 6 both unlock the car that is on screen when the response arrives. Any
		// response, including an unknown one, is cleared in the same frame, which also stops the
		// purchase overlay.
		if (JCBridge.inAppResponse != 0)
		{
			if (JCBridge.inAppResponse == 5)
			{
                isUnlocked = 1;
				lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				int num6 = 0;
				Vector3 position5 = featuresGroup.position;
				float y8;
				y8 = (position5.y = num6);
				Vector3 position6;
				featuresGroup.position = (position6 = position5);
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
				int num7 = 0;
				Vector3 position7 = featuresGroup.position;
				float y9;
				y9 = (position7.y = num7);
				Vector3 position8;
				featuresGroup.position = (position8 = position7);
				featuresVisible = true;
				vehiclePriceLabel.setActive(false);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", currentlyDisplayedCar), 1);
				updateCash();
			}
			JCBridge.inAppResponse = 0;
			JCBridge.purchaseFlag = 0;
		}
        // buyVehicleFlag moves as 1 (buy pressed) then 2 (waiting for the player to answer the
        // prompt), then 3 (confirmed) or 4 (cancelled), and back to 0. Each value is handled in a
        // single frame.
        if (buyVehicleFlag == 1)
		{
			print(RuntimeServices.op_Addition("availableCash: ", availableCash));
			print(RuntimeServices.op_Addition("vehiclePrice: ", vehiclePrice[currentlyDisplayedCar]));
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
                JCBridge.purchaseFlag = 1;
				// The store request number is the car number minus 2, so car 2 maps to request 0.
				JCBridge.inAppRequest = currentlyDisplayedCar - 2;
				purchaseBg.gameObject.SetActive(true);
				print("Invoke InApp..");
			}
			// Set to 2 so the prompt is not re-evaluated every frame while it waits for an answer.
			buyVehicleFlag = 2;
		}
		else if (buyVehicleFlag == 3)
		{
            // currentPurchase holds the prompt type set by showAlert: 1 car, 2 paint, 3 tyre, 4
            // upgrade. Prompt 5, the one for too few coins, matches no branch, so nothing is
            // charged.
            if (currentPurchase == 1)
			{
                lockGroup.gameObject.active = false;
                watchVideoButton.gameObject.SetActive(false);
				int num8 = 0;
				Vector3 position9 = featuresGroup.position;
				float y5;
				y5 = (position9.y = num8);
				Vector3 position10;
				featuresGroup.position = (position10 = position9);
				featuresVisible = true;
				vehiclePriceLabel.setActive(false);
				PlayerPrefs.SetInt(string.Format("vehicleStatus{0:F0}", currentlyDisplayedCar), 1);
				// Coins are subtracted from the saved total and not from the cached value;
				// updateCash then brings availableCash and the label back in line with it.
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
			if (currentPurchase == 4)
			{
				// Stats are re-read right before adding 5, so the increment is applied to the
				// saved value and not to a value that may be out of date.
				speedSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("speedPercent", targetDisplayedCar), (int)speedPercent[targetDisplayedCar]);
				handlingSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("handlingPercent", targetDisplayedCar), (int)handlingPercent[targetDisplayedCar]);
				breakSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("brakePercent", targetDisplayedCar), (int)breakPercent[targetDisplayedCar]);
				switch (selectedUpgrade)
				{
				case 1:
					PlayerPrefs.SetInt(RuntimeServices.op_Addition("speedPercent", targetDisplayedCar), (int)(speedSelected + 5));
					break;
				case 2:
					PlayerPrefs.SetInt(RuntimeServices.op_Addition("handlingPercent", targetDisplayedCar), (int)(handlingSelected + 5));
					break;
				case 3:
					PlayerPrefs.SetInt(RuntimeServices.op_Addition("brakePercent", targetDisplayedCar), (int)(breakSelected + 5));
					break;
				}
				// The charge uses the price computed before the stats change; the prices are
				// recomputed only after the charge.
				PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - upgradePrice[selectedUpgrade]);
				speedSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("speedPercent", targetDisplayedCar), (int)speedPercent[targetDisplayedCar]);
				handlingSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("handlingPercent", targetDisplayedCar), (int)handlingPercent[targetDisplayedCar]);
				breakSelected = PlayerPrefs.GetInt(RuntimeServices.op_Addition("brakePercent", targetDisplayedCar), (int)breakPercent[targetDisplayedCar]);
				upgradePrice[1 - 0] = (int)(((speedSelected - speedPercent[targetDisplayedCar]) / 5 + 1) * 500);
				upgradePrice[2 - 0] = (int)(((handlingSelected - handlingPercent[targetDisplayedCar]) / 5 + 1) * 500);
				upgradePrice[3 - 0] = (int)(((breakSelected - breakPercent[targetDisplayedCar]) / 5 + 1) * 500);
				if (!(speedSelected < speedMaximum[targetDisplayedCar]))
				{
					upgradePrice[1 - 0] = -1;
				}
				if (!(handlingSelected < handlingMaximum[targetDisplayedCar]))
				{
					upgradePrice[2 - 0] = -1;
				}
				if (!(breakSelected < breakMaximum[targetDisplayedCar]))
				{
					upgradePrice[3 - 0] = -1;
				}
				float width = speedWidth * speedSelected / 100;
				Rect pixelInset11 = speedBar.pixelInset;
				float width2;
				width2 = (pixelInset11.width = width);
				Rect rect11;
				speedBar.pixelInset = (rect11 = pixelInset11);
				float width3 = handlingWidth * handlingSelected / 100;
				Rect pixelInset12 = handlingBar.pixelInset;
				float width4;
				width4 = (pixelInset12.width = width3);
				Rect rect12;
				handlingBar.pixelInset = (rect12 = pixelInset12);
				float width5 = breakWidth * breakSelected / 100;
				Rect pixelInset13 = breakBar.pixelInset;
				float width6;
				width6 = (pixelInset13.width = width5);
				Rect rect13;
				breakBar.pixelInset = (rect13 = pixelInset13);
				speedLabel222.setString($"{speedSelected:F0}");
				handlingLabel222.setString($"{handlingSelected:F0}");
				breakLabel222.setString($"{breakSelected:F0}");
				updateCash();
				// Resetting selectedUpgrade here stops the prompt from reopening on the next
				// frame.
				selectedUpgrade = 0;
				hideAlert(2);
			}
			buyVehicleFlag = 0;
		}
		else if (buyVehicleFlag == 4)
		{
            hideAlert(1);
			buyVehicleFlag = 0;
		}
	}
    
	/// <summary>
	/// This only acts on a destination stored earlier by checkNavigationButtons, and clears it
	/// after loading: 1 goes to Menu, 2 to ThemeSelection, 3 to LevelSelection.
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
	/// Moves the pending navigation request into navigateBackUp so that navigatenow can act on it
	/// later.
	/// </summary>
	public virtual void checkNavigationButtons()
	{
		if (navigate != 0)
		{
			navigateBackUp = navigate;
			navigate = 0;
		}
	}
    
	public virtual void updateCash()
	{
		GetComponent<AudioSource>().PlayOneShot(cashSound);
		availableCash = PlayerPrefs.GetInt("totalCoins", 0);
		totalCoinsLabel.text = RuntimeServices.op_Addition(string.Empty, availableCash);
	}
    
	/// <summary>
	/// Fills in the confirm prompt for the given purchase type and records it in currentPurchase
	/// for the confirm step. StaticAlertGUI.currentAlert is set per type: 4 to 6 for the three
	/// upgrades, and 8 for too few coins.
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
		if (number == 5)
		{
			alertLabel.setString($"{vehiclePrice[currentlyDisplayedCar]:F0}");
			alertGroup.gameObject.active = true;
			// When inAppsStatus is -1 there is no way to get coins from this prompt, so both the
			// buy and get-coins buttons are hidden and cancel is centred.
			if (PlayerPrefs.GetInt("inAppsStatus") == -1)
			{
				buyButton.enabled = false;
				getcoinsButton.enabled = false;
				float num = Screen.width / 2f - cancelButton.pixelInset.width / 2f;
				Rect pixelInset = cancelButton.pixelInset;
				float x;
				x = (pixelInset.x = num);
				Rect rect;
				cancelButton.pixelInset = (rect = pixelInset);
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
	/// Mode 1 is a cancel and rolls back any paint, tyre or upgrade the player picked but did not
	/// pay for. Mode 2 only closes the prompt after a successful purchase.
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
	/// seconds is halved at the start and grows by 1/29.5 of that halved value each frame, so t
	/// rises more slowly as time goes on. The image is eased starting from its current position
	/// each frame, not from a fixed start point.
	/// </summary>
	public virtual IEnumerator SmoothMoveImage(GUITexture image, Vector2 endpos, float seconds)
	{
		float t = 0;
		seconds /= 2;
		float orgSeconds = seconds;
		float diff = Time.time;
		Vector2 newpos = default(Vector2);
		while (t <= 1f)
		{
			t += Time.deltaTime / seconds;
			seconds += orgSeconds / 29.5f;
			newpos = Vector2.Lerp(new Vector2(image.GetComponent<GUITexture>().pixelInset.x, image.GetComponent<GUITexture>().pixelInset.y), endpos, Mathf.SmoothStep(0, 1f, t));
			float num = newpos.x;
			Rect pixelInset = image.GetComponent<GUITexture>().pixelInset;
			float x;
			x = (pixelInset.x = num);
			Rect rect;
			image.GetComponent<GUITexture>().pixelInset = (rect = pixelInset);
			float num2 = newpos.y;
			Rect pixelInset2 = image.GetComponent<GUITexture>().pixelInset;
			float y;
			y = (pixelInset2.y = num2);
			Rect rect2;
			image.GetComponent<GUITexture>().pixelInset = (rect2 = pixelInset2);
			yield return null;
		}
	}
    
	public virtual void OnMouseDown()
	{
		Vector3 vector = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		prevPoint = vector;
	}
    
	public virtual void OnMouseDrag()
	{
		Vector3 vector = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		// Horizontal drag turns the car at one degree per 5 px of movement, capped at 5 degrees
		// per frame in either direction. Vertical drag changes the camera's zCor by one unit per
		// 20 px.
		speed = (prevPoint.x - vector.x) / 5;
		if (!(speed <= 5))
		{
			speed = 5;
		}
		if (!(speed >= -5))
		{
			speed = -5;
		}
		transform.Rotate(0, speed, 0);
		SmoothFollowCopy.zCor -= (prevPoint.y - vector.y) / 20;
		// The previous point is updated every frame, so each step uses only the movement since the
		// last frame.
		prevPoint = vector;
	}

	public virtual void Main()
	{
	}
}
