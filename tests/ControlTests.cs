/*
 * Tests steering, throttle, nitro, pause and crash handling in the GamePlay scene. Each test sets
 * input (keys, touches on the on-screen buttons, or tilt through Input.acceleration), advances
 * frames with the Race, Harness and Engine helpers, and then reads the state of GamePlay and
 * Player. PlayerPrefs ControlsType or the "phone" command picks the control scheme for a race.
 * Most tests also require Engine.exceptions to stay empty.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ControlTests
	{
		/// <summary>
		/// These are expression-bodied, so each use reads Race.G or Race.P again and gets the
		/// objects of a reloaded scene, as after NextRace.
		/// </summary>
		static GamePlay G => Race.G;
		static Player P => Race.P;

		static bool Active(string name) => Harness.Find(name).activeInHierarchy;

		[Fact]
		public void KeysDriveSteerAndJumpFiresNitroUpTo5_5()
		{
			Race.Play("Rally", ("speedPercent1", 70));
			Race.Run("wait 4");
			Race.Run("key Vertical 1");
			Race.Run("wait 1");
			Assert.True(P.speed.z > 0.5f);
			Race.Run("key Horizontal 1");
			Race.Run("wait 0.3");
			Assert.True(P.transform.position.x > 0.5f);
			Race.Run("key Horizontal 0");

			Race.Place(P, 1300);	// through the nitro can at 1332
			Race.Run("wait 1");
			Assert.Equal(1, G.nitroCount);
			Race.Run("key Jump 1");
			Assert.Equal(0, G.nitroCount);
			Race.Run("wait 3");
			Assert.Equal(5.5f, P.speed.z);	// 1.5 x maxSpeed 4 is capped
			Assert.True(G.nitro > 0 && G.nitro < 100);
			Assert.Empty(Engine.exceptions);
		}

		/// <summary>
		/// Puts a single touch at the button's transform position, used as a screen point. A Began
		/// frame followed by Stationary frames stands for a finger being held down.
		/// </summary>
		static void Touch(string button, TouchPhase phase)
		{
			Vector3 at = Harness.Find(button).transform.position;
			Input.SetTouches(new Touch { position = new Vector2(at.x, at.y), phase = phase });
		}

		[Theory]
		[InlineData("Throttle", 1, 0)]
		[InlineData("SteerRight", 0, 1)]
		[InlineData("SteerLeft", 0, -1)]
		public void TouchButtonsActWhileHeldAndReleaseOnExit(string button, float vertical, float steer)
		{
			Race.Open(1);
			Application.platform = RuntimePlatform.Android;
			Application.isMobilePlatform = true;
			Touch(button, TouchPhase.Began);
			Engine.Frame();
			Touch(button, TouchPhase.Stationary);
			Engine.RunSeconds(0.5f);
			Assert.Equal(vertical, G.inputVertical);
			Assert.Equal(steer, G.inputRLButtons);
			Assert.Equal(Math.Sign(steer), Math.Sign(G.inputHorizontal));
			Assert.True(vertical == 0 || P.speed.z > 0);

			Input.SetTouches(new Touch { position = Vector2.zero, phase = TouchPhase.Moved });	// the finger slides off
			Engine.Frame();
			// Both inputs drop to 0 on the first frame the touch is off the button, even though
			// the finger is still down.
			Assert.Equal(0, G.inputVertical);
			Assert.Equal(0, G.inputRLButtons);
		}

		[Theory]
		[InlineData(0.2f, 0.6f)]
		[InlineData(-0.3f, -0.9f)]
		[InlineData(0.005f, 0)]	// too small a tilt
		public void TiltSteersAndHidesTheSteerButtons(float tilt, float steer)
		{
			// ControlsType 1 selects tilt steering: the steer buttons are hidden and only Throttle
			// stays on screen.
			Race.Open(1, ("ControlsType", 1));
			Application.isMobilePlatform = true;
			Assert.False(Active("SteerLeft"));
			Assert.False(Active("SteerRight"));
			Assert.True(Active("Throttle"));
			Input.acceleration = new Vector3(tilt, 0, 0);
			Engine.Frame();
			// The cases expect steering of three times the x tilt (0.2 gives 0.6, -0.3 gives
			// -0.9), while 0.005 gives 0. Values are compared to 4 decimal places.
			Assert.Equal(steer, G.inputHorizontal, 4);
		}

		/// <summary>The steering input after the command and a few frames.</summary>
		static float Steer(string command)
		{
			Race.Run(command);
			Race.Run("wait 0.6");
			return G.inputHorizontal;
		}

		/// <summary>
		/// Reloads GamePlay directly rather than through the menus, so the mode set by the last
		/// phone command applies to the new race. The 4 s wait gets past the countdown, as after
		/// clicking Level1.
		/// </summary>
		static void NextRace()
		{
			Application.LoadLevel("GamePlay");
			Example.Commands.FrameUntilLoaded("GamePlay");
			Race.Run("wait 4");
		}

		[Fact]
		public void PhoneTouchAndTiltSteerTheNextRaceAndOffGivesTheKeysBack()
		{
			Harness.Open();
			Race.Run("phone touch");
			Race.Run("click Rally");
			Race.Run("click Level1");
			Race.Run("wait 4");
			Race.Run("hold Throttle");
			Race.Run("wait 2");
			Assert.True(P.speed.z > 0.5f);
			Assert.True(Steer("hold SteerLeft") <= -1);
			Assert.True(Steer("hold SteerRight") >= 1);
			Race.Run("release");

			Race.Run("phone tilt");
			NextRace();
			Assert.False(Active("SteerLeft"));
			Race.Run("hold Throttle");
			Race.Run("wait 2");
			Assert.True(P.speed.z > 0.5f);
			// Under tilt control a 0.9 tilt gives 2.7, three times the tilt, which is past the ±1
			// that the keys and the steer buttons give.
			Assert.Equal(-2.7f, Steer("tilt -0.9"), 3);
			Assert.Equal(2.7f, Steer("tilt 0.9"), 3);
			Race.Run("release");

			Race.Run("phone off");
			NextRace();
			// Once the phone is off, tilt no longer steers, while the Horizontal key still gives
			// -1 below.
			Assert.Equal(0, Steer("tilt 0.9"));
			Race.Run("key Vertical 1");
			Race.Run("wait 2");
			Assert.True(P.speed.z > 0.5f);
			Assert.Equal(-1, Steer("key Horizontal -1"));
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(1, 100)]	// LEVEL_TYPE.TIME_TRIAL_COUNTUP
		[InlineData(2, 25)]	// LEVEL_TYPE.POINT
		[InlineData(3, 0)]
		public void NitroChargeGivesTheNitroOfTheLevelType(int mode, float nitro)
		{
			Race.Open(mode);
			G.nitroCount = 1;
			// Holding Jump for one frame spends the single nitro charge.
			Input.SetButton("Jump", true);
			Engine.Frame();
			Assert.Equal(0, G.nitroCount);
			Assert.Equal(nitro, G.nitro);
		}

		[Fact]
		public void PauseStopsTheRaceAndResumeRestoresIt()
		{
			Race.Play("Rally");
			Race.Run("click PauseButton");	// not before GO!
			Assert.Equal(0, G.isPaused);
			Race.Run("wait 4");
			Race.Run("key Vertical 1");
			Race.Run("wait 1");
			GameObject probe = new GameObject("probe");
			// A tween started just before the pause. Its x must not move while the race is paused
			// and must reach 10 after resuming, so pausing also halts iTween.
			iTween.MoveTo(probe, iTween.Hash("position", new Vector3(10, 0, 0), "time", 1f));
			Race.Run("click PauseButton");
			Assert.Equal(1, G.isPaused);
			Assert.True(Active("PauseOverlay"));
			Assert.True(Active("RemoveAds"));
			Assert.Equal(1, PhoneAds.interstitials);
			// Snapshot taken while paused; one second later every value must be unchanged.
			float distance = P.distance, time = G.gameTime, x = probe.transform.position.x, opp = Race.Opponents[0].distance;
			Race.Run("wait 1");
			Assert.Equal(distance, P.distance);
			Assert.Equal(time, G.gameTime);
			Assert.Equal(opp, Race.Opponents[0].distance);
			Assert.Equal(x, probe.transform.position.x);

			Race.Run("click ResumeButton");
			Assert.Equal(0, G.isPaused);
			Assert.False(Active("PauseOverlay"));
			Assert.False(Active("RemoveAds"));
			Race.Run("wait 1");
			Assert.True(P.distance > distance);
			Assert.Equal(10, probe.transform.position.x);
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(1, 0, 1)]
		[InlineData(1, 1, 0)]	// ads removed: no interstitial, no remove-ads button
		[InlineData(2, 0, 0)]	// finished: no pause
		public void PauseAsksForAnInterstitialUnlessAdsAreRemoved(int raceStatus, int adsRemoved, int ads)
		{
			Race.Open(1, ("adsRemoved", adsRemoved));
			G.raceStatus = raceStatus;
			Race.Run("click PauseButton");
			Assert.Equal(raceStatus == 1 ? 1 : 0, G.isPaused);
			Assert.Equal(ads, PhoneAds.interstitials);
			Assert.Equal(ads == 1, Active("RemoveAds"));
		}

		[Fact]
		public void CrashAlertTakesHealthAndContinuesForCoins()
		{
			Race.Play("Rally", ("totalCoins", 25));
			Race.Run("wait 4");
			Race.Run("key Vertical 1");
			Race.Run("wait 1");
			Race.Run("key Horizontal 1");
			// Steers right into the barrier and steps frame by frame until the crash pauses the
			// race, for at most 180 frames.
			for (int i = 0; i < 180 && G.isPaused == 0; i++)
				Engine.Frame();
			Vector3 camera = Camera.main.transform.position;
			Engine.Run(3);
			Assert.NotEqual(camera, Camera.main.transform.position);	// the shake, while paused
			Race.Run("key Horizontal 0");
			Assert.Contains("CrashedAlert", Debug.logs);
			Assert.Equal(1, PhoneAds.interstitials);
			Race.Run("wait 1");
			// The crash costs one health point, from 10 (the value restored by continuing below)
			// down to 9.
			Assert.Equal(9, G.health);
			Assert.Equal(0, G.isPaused);
			Assert.False(Active("CrashAlert"));

			// With one health point left, the next crash offers a paid continue at 10 coins: 25 -
			// 10 = 15 coins, and health goes back to 10.
			G.health = 1;
			P.transform.position = new Vector3(8, 0, 0);	// into the barrier again
			string said = Race.Run("wait 1");
			Assert.Contains("ContinuePrice: 10", said);
			Assert.True(Active("CrashAlert"));
			Assert.Equal(1, G.isPaused);
			Assert.Contains("clicked button", Race.Run("click CrashContinue"));
			Assert.Equal(15, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(10, G.health);
			Assert.False(Active("CrashAlert"));
			Assert.Equal(0, G.isPaused);
			Assert.Empty(Engine.exceptions);
		}

		/// <summary>Rally on level 3 with few coins: an opponent rammed at the last health.</summary>
		static void CrashAtNoHealth()
		{
			// On level 3 the continue price is 30, more than the 5 coins saved.
			Race.Open(1, ("selectedLevel", 3), ("totalCoins", 5));
			G.health = 1;
			Race.Place(P, 600);
			Opponent opp = Race.Opponents[0];
			// The opponent is stopped 5 units ahead in the player's lane and the player moves
			// forward at speed 1, so the player rams it within the second.
			opp.maxSpeed = 0;
			Race.Place(opp, 605, 0);
			P.transform.position = Vector3.zero;
			P.speed.z = 1;
			Engine.RunSeconds(1);
			Assert.True(Active("CrashAlert"));
		}

		[Fact]
		public void WithTooFewCoinsContinueIsNotInteractable()
		{
			CrashAtNoHealth();
			Assert.Equal("30", Race.Text("ContinuePrice"));
			Assert.Contains("not interactable", Race.Run("click CrashContinue"));
			Assert.Equal(5, PlayerPrefs.GetInt("totalCoins"));
		}

		[Theory]
		[InlineData("CrashRestart", "GamePlay")]
		[InlineData("CrashLevelSelection", "LevelSelection")]
		[InlineData("CrashGetCoins", "Shop")]
		public void CrashAlertButtonsLeaveTheRace(string button, string scene)
		{
			CrashAtNoHealth();
			// Example.Scenes.Loads counts scene loads, so each button must cause exactly one load.
			int loads = Example.Scenes.Loads;
			Race.Run("click " + button);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(loads + 1, Example.Scenes.Loads);
			Assert.Empty(Engine.exceptions);
		}
	}
}
