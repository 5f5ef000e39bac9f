/*
 * Tests the garage in the Shop scene: choosing a car, buying cars, paints, tyres and speed
 * upgrades for coins, the AlertGroup prompt that confirms each purchase, drag input on the car
 * display, pressed-button feedback and leaving the garage. Tests put state into PlayerPrefs before
 * a reload and read it back from GUITexture insets, the labels on the garage canvas, PlayerPrefs
 * and StaticAlertGUI.currentAlert. OpenGarage loads the Shop twice: the first visit writes the
 * defaults, and the test's values survive the second.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The garage (VehicleDisplayRotation and its GUITexture buttons) in the Shop scene.</summary>
	public class GarageTests
	{
		/// <summary>Opens the garage once (the first visit writes the defaults), saves the coins and one pref, and opens it again.</summary>
		static void OpenGarage(int coins, string key = null, int value = 0)
		{
			Harness.Open("Shop");
			PlayerPrefs.SetInt("totalCoins", coins);
			if (key != null)
				PlayerPrefs.SetInt(key, value);
			Application.LoadLevel("Shop");
			Example.Commands.FrameUntilLoaded("Shop");
		}

		static Rect Inset(string name) => Harness.Find(name).GetComponent<GUITexture>().pixelInset;

		static bool Active(string name) => Harness.Find(name).activeSelf;

		/// <summary>The garage's AKLabels in the order they are made: 0 speed, 1 handling, 2 brake, 3 prompt, 4 car price.</summary>
		static string Label(int i) => Harness.Find("GarageCanvas").transform.GetChild(2 + i).GetComponent<Text>().text;

		static string[] Stats() => new[] { Label(0), Label(1), Label(2) };

		[Fact]
		public void GarageShowsTheSavedCarAndSellsTheNextOneForCoins()
		{
			OpenGarage(1000, "speedPercent1", 45);
			// The defaults were written on the first visit only, so the saved speed stays.
			Assert.Single(Debug.logs.FindAll(l => l == "writing..."));
			Assert.True(Active("Car1"));
			Assert.False(Active("Car2"));
			// Bars are 2 px per percent (45 gives 90, 30 gives 60, 20 gives 40). The max-speed
			// marker at 100 + 200 × 50 / 100 = 200 puts car 1's maximum at 50.
			Assert.Equal(90, Inset("SpeedBar").width);
			Assert.Equal(60, Inset("HandlingBar").width);
			Assert.Equal(40, Inset("BrakeBar").width);
			Assert.Equal(200, Inset("SpeedMaxLine").x);
			Assert.Equal(new[] { "45", "30", "20" }, Stats());
			Assert.Equal("1000", Harness.Find("TotalCoins").GetComponent<Text>().text);

			Harness.Run("click NextCar");
			Assert.True(Active("Car2"));
			Assert.Equal(new[] { "45", "25", "25" }, Stats());
			Assert.True(Active("LockGroup"));
			Assert.Equal("250", Label(4));
			Assert.Equal(2, PlayerPrefs.GetInt("selectedCar"));

			Harness.Run("click BuyCar");
			Assert.True(Active("AlertGroup"));
			Assert.Equal("250", Label(3));
			Harness.Run("click AlertBuy");
			Assert.False(Active("AlertGroup"));
			Assert.False(Active("LockGroup"));
			Assert.Equal(1, PlayerPrefs.GetInt("vehicleStatus2"));
			// Buying car 2 leaves 1000 - 250 = 750 coins.
			Assert.Equal(750, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal("750", Harness.Find("TotalCoins").GetComponent<Text>().text);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void LockedCarWithTooFewCoinsOffersOnlyTheCoinShop()
		{
			Harness.Open("Shop");
			// PreviousCar on car 1 goes nowhere, so three NextCar clicks reach car 4 and the last
			// PreviousCar lands on car 3.
			Harness.Run("click PreviousCar", "click NextCar", "click NextCar", "click NextCar", "click PreviousCar");
			// Car 3, reloaded with its own stats and maximum (55 -> marker at 100 + 200 x 55 / 100).
			Assert.True(Active("Car3"));
			Assert.Equal(new[] { "45", "35", "30" }, Stats());
			Assert.Equal(210, Inset("SpeedMaxLine").x);
			Assert.Equal("500", Label(4));

			Harness.Run("click BuyCar");
			// Prompt 8 is the too-few-coins prompt: its AlertBuy texture is disabled, so the
			// AlertBuy click that follows buys nothing.
			Assert.Equal(8, StaticAlertGUI.currentAlert);
			Assert.False(Harness.Find("AlertBuy").GetComponent<GUITexture>().enabled);
			Assert.True(Harness.Find("AlertGetCoins").GetComponent<GUITexture>().enabled);
			Harness.Run("click AlertBuy");
			Assert.Equal(0, PlayerPrefs.GetInt("vehicleStatus3"));
			int loads = Example.Scenes.Loads;
			Harness.Run("click AlertGetCoins");
			// AlertGetCoins reloads the Shop scene: one more load, and the scene name is
			// unchanged.
			Assert.Equal(loads + 1, Example.Scenes.Loads);
			Assert.Equal("Shop", Application.loadedLevelName);
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData("Paint", "Colour", 4, 1000, true)]
		[InlineData("Tyre", "Tyre", 5, 1000, false)]
		public void OwnedChoiceIsSavedAndAnUnownedOneIsSoldOrRolledBack(string kind, string key, int n, int price, bool confirm)
		{
			OpenGarage(5000);
			string name = kind.ToLower();
			// Paints are checked on Car1's renderer and tyres on Wheel1's renderer.
			string shownOn = kind == "Paint" ? "Car1" : "Wheel1";
			// Choice 2 is already owned, so it is saved at once without a prompt.
			Harness.Run("click " + kind + "2");
			Assert.False(Active("AlertGroup"));
			Assert.Equal(2, PlayerPrefs.GetInt("selected" + key + "1"));
			Assert.Equal(name + "2", Harness.Find(shownOn).GetComponent<Renderer>().material.mainTexture.name);

			// The unowned choice is shown as a preview while the prompt is open. Cancelling rolls
			// the shown texture and the saved choice back to 2.
			Harness.Run("click " + kind + n);
			Assert.True(Active("AlertGroup"));
			Assert.Equal(price.ToString(), Label(3));
			Assert.Equal(name + n, Harness.Find(shownOn).GetComponent<Renderer>().material.mainTexture.name);
			Harness.Run(confirm ? "click AlertBuy" : "click AlertCancel");
			int kept = confirm ? n : 2;
			Assert.False(Active("AlertGroup"));
			// Ownership is saved per car and per choice, for example paintStatus1_4 or
			// tyreStatus1_5.
			Assert.Equal(confirm ? 1 : 0, PlayerPrefs.GetInt(name + "Status1_" + n));
			Assert.Equal(kept, PlayerPrefs.GetInt("selected" + key + "1"));
			Assert.Equal(confirm ? 5000 - price : 5000, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(name + kept, Harness.Find(shownOn).GetComponent<Renderer>().material.mainTexture.name);
		}

		[Theory]
		[InlineData(40, 500, 500)]     // base speed: first step, exactly affordable
		[InlineData(45, 5000, 1000)]   // one step up costs 500 more
		[InlineData(45, 600, 0)]       // too few coins: prompt 8, nothing sold
		[InlineData(50, 5000, -1)]     // at the maximum: not for sale
		public void SpeedUpgradePriceGrowsEachStepAndStopsAtTheMaximum(int speed, int coins, int price)
		{
			OpenGarage(coins, "speedPercent1", speed);
			Harness.Run("click UpgradeSpeed");
			Assert.Equal(price != -1, Active("AlertGroup"));
			// The expected price maps to the prompt: a positive price gives prompt 4 (buy), 0
			// gives prompt 8 (too few coins), and -1 gives 0 (no prompt).
			Assert.Equal(price > 0 ? 4 : price == 0 ? 8 : 0, StaticAlertGUI.currentAlert);
			if (price > 0)
				Assert.Equal(price.ToString(), Label(3));
			// AlertBuy is clicked in every case; with prompt 8 or no prompt open, the click must
			// change nothing.
			Harness.Run("click AlertBuy");
			// A purchase raises speed by 5, for example 40 becomes 45 for 500 coins, leaving 0.
			int now = price > 0 ? speed + 5 : speed;
			Assert.Equal(now, PlayerPrefs.GetInt("speedPercent1"));
			Assert.Equal(price > 0 ? coins - price : coins, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(2f * now, Inset("SpeedBar").width);
			Assert.Equal(now.ToString(), Label(0));
		}

		[Fact]
		public void HorizontalDragTurnsTheCarAtMostFiveDegreesAFrameAndVerticalDragMovesTheCamera()
		{
			Harness.Open("Shop");
			GameObject table = Harness.Find("CarDisplay");
			Harness.Run("hold CarDisplay", "drag -40 0");
			// A -40 px drag turns the table to 8°. A further -100 px sent in a single OnMouseDrag
			// adds only 5°, from 8° to 13°.
			Assert.Equal(8, table.transform.eulerAngles.y, 3);
			Input.mousePosition += new Vector3(-100, 0, 0);
			table.SendMessage("OnMouseDrag");
			Assert.Equal(13, table.transform.eulerAngles.y, 3);

			Harness.Run("drag 0 40", "release", "wait 2");
			// Dragging 40 px up sets zCor to 10, and after 2 s the garage camera has followed to z
			// -10.
			Assert.Equal(10, SmoothFollowCopy.zCor, 3);
			Assert.InRange(Harness.Find("GarageCamera").transform.position.z, -10.05f, -9.95f);
		}

		[Fact]
		public void PressedButtonsShrinkByFiveAndAHalfPercentAndPromptButtonsGlow()
		{
			Harness.Open("Shop");
			Harness.Run("hold Tyre2");
			Rect pressed = Inset("Tyre2");
			// The pressed button shrinks about its centre: 40 × (1 - 0.055) = 37.8 wide, with x at
			// 146 + (40 - 37.8) / 2 = 147.1.
			Assert.Equal(37.8f, pressed.width, 3);
			Assert.Equal(147.1f, pressed.x, 3);
			Harness.Run("release");
			Assert.Equal(new Rect(146, 15, 40, 40), Inset("Tyre2"));
			Harness.Run("click NextCar", "click BuyCar", "hold AlertCancel");
			Assert.Equal("AlertCancelGlow", Harness.Find("AlertCancel").GetComponent<GUITexture>().texture.name);
			Harness.Run("release");
			Assert.Equal("AlertCancel", Harness.Find("AlertCancel").GetComponent<GUITexture>().texture.name);
			// Releasing on AlertCancel counts as a click, so the prompt closes.
			Assert.False(Active("AlertGroup"));
		}

		[Theory]
		[InlineData(1, "Menu")]
		[InlineData(3, "LevelSelection")]
		public void BackLeavesTheGarage(int to, string scene)
		{
			Harness.Open("Shop");
			// The button's number picks the destination: 1 goes to Menu and 3 to LevelSelection.
			Harness.Find("GarageBack").GetComponent<GarageButton>().number = to;
			Harness.Run("click GarageBack");
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Empty(Engine.exceptions);
		}
	}
}
