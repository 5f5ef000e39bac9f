// Tests of the rules carried by the game's classes, driven through the scenes that hold them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class GameClassTests
	{
		static void Load(string scene)
		{
			Application.LoadLevel(scene);
			Example.Commands.FrameUntilLoaded(scene);
		}

		/// <summary>A race of that mode and level, past its countdown.</summary>
		static void Race(int gameType, int level = 1)
		{
			Harness.Open();
			PlayerPrefs.SetInt("gameType", gameType);
			PlayerPrefs.SetInt("selectedLevel", level);
			Load("GamePlay");
			Input.SetAxis("Vertical", 1);
			Engine.RunSeconds(6);
		}

		static int Count(string name)
		{
			return Engine.AllGameObjects().Count(g => g != null && g.name == name);
		}

		[Theory]
		[InlineData(false, 1, 0, 4, 150f)]	// the player's last lap: finished, marker at the top
		[InlineData(false, 2, 0, 0, 0f)]	// a lap to go: racing on, marker halfway
		[InlineData(false, 1, 2, 2, 150f)]	// already out of fuel: not turned into a finish
		[InlineData(true, 1, 0, 0, 150f)]	// an opponent never finishes the player's race
		public void CrossingTheLapLineWrapsTheLapAndOnlyThePlayerFinishes(bool opponent, int laps, int reached, int expected, float markerY)
		{
			Race(1);
			Vehicle car = opponent ? (Vehicle)GamePlay.agent.opponentsParent.GetComponentInChildren<Opponent>() : GamePlay.player;
			GamePlay.agent.totalLaps = laps;
			car.reached = reached;
			Assert.True(car.speed.z > 0.01f);
			car.distance = car.currDistance = GamePlay.agent.lapLength - 0.01f;
			Engine.Frame();
			Assert.Equal(2, car.lap);
			Assert.InRange(car.currDistance, 0f, car.speed.z);
			Assert.Equal(expected, car.reached);
			Image marker = opponent ? car.rankDot : car.rankLine;
			Assert.Equal(markerY, marker.rectTransform.anchoredPosition.y, 0.5f);
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(1, 0, 0, -1f, 0, 0)]	// just before the first bend: that bend
		[InlineData(4, 0, 0, 0f, 0, 1)]		// at a bend's start: the next one, strictly ahead
		[InlineData(1, 0, -1, 1f, 1, 0)]	// past the last bend: the first bend of the next lap
		[InlineData(4, 1, 0, 0f, 1, 1)]		// bends repeat on the second lap
		public void NextBendIsTheFirstAheadOfThePlayerRepeatingEachLap(int level, int lap, int bend, float offset, int nextLap, int next)
		{
			Race(1, level);
			MapManager map = MapManager.agent;
			Assert.Equal("Map" + level, map.name);
			Assert.Equal("sky" + level, GamePlay.agent.skyMaterial.mainTexture.name);
			float lapLength = GamePlay.agent.lapLength;
			int n = map.bendStartDistances.Length;
			int boards = GamePlay.agent.signBoardsParent.transform.childCount;
			GamePlay.player.distance = lap * lapLength + map.bendStartDistances[(bend + n) % n] + offset;
			map.loadNextBend();
			float start = nextLap * lapLength + map.bendStartDistances[next];
			Assert.Equal(start, GamePlay.agent.bendStartDistance, 0.01f);
			Assert.Equal(start + map.bendEndDistances[next] - map.bendStartDistances[next], GamePlay.agent.bendEndDistance, 0.01f);
			Assert.Equal(map.bendAngles[next], GamePlay.agent.bendAngle);
			Assert.True(GamePlay.agent.signBoardsParent.transform.childCount > boards);	// GamePlay.setBend placed its boards
		}

		static readonly string[] RankKeys = { "LevelRank", "CheckpointLevelRank", "HPLevelRank", "SCLevelRank" };

		[Theory]
		[InlineData(1)]
		[InlineData(2)]
		[InlineData(3)]
		[InlineData(4)]
		public void ALevelOpensByTheRankKeyOfTheChosenModeOnly(int gameType)
		{
			Harness.Open();
			PlayerPrefs.SetInt("gameType", gameType);
			PlayerPrefs.SetInt(RankKeys[gameType - 1] + 3, 1);
			foreach (string key in RankKeys.Where(k => k != RankKeys[gameType - 1]))
				PlayerPrefs.SetInt(key + 2, 1);
			Load("LevelSelection");
			Texture lockTexture = LevelsManager.agent.lockTexture;
			Assert.NotSame(lockTexture, Harness.Find("Level1Map").GetComponent<RawImage>().texture);
			Assert.Same(lockTexture, Harness.Find("Level2Map").GetComponent<RawImage>().texture);
			Assert.NotSame(lockTexture, Harness.Find("Level3Map").GetComponent<RawImage>().texture);

			Example.Commands.Run("click Level2");
			Assert.Equal("LevelSelection", Application.loadedLevelName);
			Assert.NotNull(Harness.Find("PopUpLabel(Clone)"));
			Example.Commands.Run("click Level3");
			Assert.Equal("GamePlay", Application.loadedLevelName);
			Assert.Equal(3, PlayerPrefs.GetInt("selectedLevel"));
		}

		[Theory]
		[InlineData("Pack2", 0, 0, 0)]			// unpaid: nothing credited, flags cleared
		[InlineData("ShopRemoveAds", 7, 0, 1)]	// paid remove ads: saved, and no coin pack paid out
		public void BridgeHandsTheRequestOnOnceAndTheAnswerLandsASecondLater(string button, int paid, int coins, int adsRemoved)
		{
			Harness.Open("Shop");
			if (paid != 0)
				PhoneStore.MarkPaid(paid);
			Example.Commands.Run("click " + button);
			Assert.Equal(0, JCBridge.inAppRequest);	// taken by the bridge at once
			Engine.RunSeconds(0.8f);
			Assert.Equal(1, JCBridge.purchaseFlag);	// no answer yet
			Assert.True(Harness.Find("BlackBg").activeSelf);
			Engine.RunSeconds(0.2f);
			Assert.Equal(coins, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(adsRemoved, PlayerPrefs.GetInt("adsRemoved"));
			Assert.Equal(0, JCBridge.purchaseFlag);
			Assert.Equal(0, JCBridge.inAppResponse);
			Assert.False(Harness.Find("BlackBg").activeSelf);
			Assert.Single(Debug.logs, l => l.Contains("inApp request"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void PersistentObjectsStayOneAcrossScenesAndALaterCopyDestroysItself()
		{
			Harness.Open();
			SoundBase sound = SoundBase.Instance;
			Load("LevelSelection");
			Load("Menu");
			Engine.Frame();
			Assert.Same(sound, SoundBase.Instance);
			Assert.True(sound);
			Assert.NotNull(sound.GetComponent<AudioSource>());
			foreach (string name in new[] { "SoundBase", "JCBridge", "PurchaseManager", "AdsRemover" })
				Assert.Equal(1, Count(name));
			Load("Shop");
			Example.Commands.Run("click ShopRemoveAds");
			Engine.RunSeconds(1);
			Assert.Single(Debug.logs, l => l.Contains("inApp request"));	// one bridge handed it on
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AWreckedCarRollsThroughTheAirToItsSideAndIsHiddenOnLanding(bool left)
		{
			Race(4);
			Opponent opp = GamePlay.agent.opponentsParent.GetComponentInChildren<Opponent>();
			RollOn roll = opp.GetComponent<RollOn>();
			float x = opp.transform.position.x;
			if (left)
				roll.rollLeft();
			else
				roll.rollRight();
			Engine.Run(15);
			Assert.Equal(1, roll.isInAir);
			Assert.True(roll.rollFlag);
			Assert.True(opp.transform.position.y > 1);
			Assert.True(left ? opp.transform.position.x < x : opp.transform.position.x > x);
			Engine.RunSeconds(1);
			Assert.Equal(0, roll.isInAir);
			Assert.False(roll.rollFlag);
			Assert.Equal(0f, opp.transform.position.y, 0.01f);
			Assert.False(opp.center.gameObject.activeSelf);
			Assert.Empty(Engine.exceptions);
		}

		/// <summary>The garage with that many coins saved (the first visit writes the defaults).</summary>
		static void Garage(int coins, int car = 1)
		{
			Harness.Open("Shop");
			PlayerPrefs.SetInt("totalCoins", coins);
			PlayerPrefs.SetInt("selectedCar", car);
			Load("Shop");
		}

		[Theory]
		[InlineData(8, 0, "NextCar", 8, 0)]							// no car after the last
		[InlineData(1, 5000, "NextCar,Paint4", 2, 0)]				// a locked car's paints are out of reach
		[InlineData(1, 0, "Paint4", 1, 8)]							// too few coins for the paint
		[InlineData(1, 5000, "BuyCar", 1, 0)]						// an owned car is not for sale
		[InlineData(1, 1000, "NextCar,BuyCar,PreviousCar", 2, 1)]	// an open prompt holds the garage
		public void GarageButtonsKeepTheirChoiceWithinWhatIsOnOffer(int car, int coins, string clicks, int shown, int alert)
		{
			Garage(coins, car);
			foreach (string button in clicks.Split(','))
				Example.Commands.Run("click " + button);
			Assert.Equal(shown, VehicleDisplayRotation.targetDisplayedCar);
			Assert.Equal(alert != 0, Harness.Find("AlertGroup").activeSelf);
			if (alert != 0)
				Assert.Equal(alert, StaticAlertGUI.currentAlert);
			Assert.Equal(0, JCBridge.purchaseFlag);
		}

		[Theory]
		[InlineData(1000, "AlertCancel", false, false)]
		[InlineData(0, "AlertCancel", false, false)]
		[InlineData(1000, "AlertGetCoins", false, true)]	// not offered on a buy prompt
		[InlineData(1000, "AlertBuy", true, true)]			// waits while the store is busy
		public void PromptButtonsActOnlyOnThePromptThatOffersThem(int coins, string button, bool storeBusy, bool stillOpen)
		{
			Garage(coins);
			Example.Commands.Run("click NextCar");
			Example.Commands.Run("click BuyCar");
			Assert.Equal(coins > 0 ? 1 : 8, StaticAlertGUI.currentAlert);
			if (storeBusy)
				Example.Commands.Run("click Pack1");
			int loads = Example.Scenes.Loads;
			Example.Commands.Run("click " + button);
			Assert.Equal(stillOpen, Harness.Find("AlertGroup").activeSelf);
			Assert.Equal(0, PlayerPrefs.GetInt("vehicleStatus2"));
			Assert.Equal(coins, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(loads, Example.Scenes.Loads);
			if (storeBusy)
			{
				Engine.RunSeconds(1);
				Example.Commands.Run("click AlertBuy");
				Assert.Equal(1, PlayerPrefs.GetInt("vehicleStatus2"));
			}
		}

		[Theory]
		[InlineData(400f, 12f)]
		[InlineData(-400f, 4f)]
		public void VerticalDragMovesTheGarageCameraWithinItsLimits(float dy, float zCor)
		{
			Harness.Open("Shop");
			Example.Commands.Run("hold CarDisplay");
			Example.Commands.Run("drag 0 " + dy);
			Example.Commands.Run("release");
			Assert.Equal(zCor, SmoothFollowCopy.zCor, 0.01f);
			Engine.RunSeconds(3);
			Transform car = VehicleDisplayRotation.currentUpperTransform;
			Assert.Equal(car.position.z - zCor, Camera.main.transform.position.z, 0.1f);
		}

		static void AssertAt(float x, float y, Text label)
		{
			Assert.Equal(x, label.transform.position.x, 0.01f);
			Assert.Equal(y, label.transform.position.y, 0.01f);
		}

		[Fact]
		public void GarageLabelsPutTheirAnchoredSideOnAPointMeasuredFromTheScreenCentre()
		{
			Garage(1000);
			Text[] labels = Engine.AllGameObjects().Where(g => g.name == "GarageLabel(Clone)").Select(g => g.GetComponent<Text>()).ToArray();
			Text speed = labels[0], alert = labels[3];
			// The speed bar ends at x 300 (inset 100 + width 200), y 230; the label sits 10.24 right, 5.12 down.
			Assert.Equal("40", speed.text);
			Assert.Equal(20, speed.fontSize);
			Assert.Equal(TextAnchor.LowerLeft, speed.alignment);
			AssertAt(310.24f + 150, 224.88f + 20, speed);	// lower-left corner on the point (label 300 x 40)
			Assert.False(alert.gameObject.activeSelf);

			Example.Commands.Run("click NextCar");
			Example.Commands.Run("click BuyCar");
			Assert.True(alert.gameObject.activeSelf);
			Assert.Equal("250", alert.text);
			Assert.Equal(26, alert.fontSize);
			Assert.Equal(TextAnchor.MiddleCenter, alert.alignment);	// anchor MiddleLeft, aligned Center
			AssertAt(512 + 15 + 150, 384 + 42, alert);				// left side's middle on the point
		}
	}
}
