/*
 * Plays races in all four modes and checks the countdown, throttle, pick-ups, fuel, ranks,
 * collisions, knock-outs and result screens. Race gathers the shared steps: Play goes through the
 * menu as a player would, Open loads GamePlay directly with gameType saved, and Place moves a car
 * along the lap. G and P read GamePlay's static handles on each use, so they follow whichever
 * scene was loaded last. Race.Run returns what the game said, and tests collect that text and
 * search it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Shared steps of the race tests: open a race, type commands, move cars along the lap.</summary>
	static class Race
	{
		public static GamePlay G => GamePlay.agent;
		public static Player P => GamePlay.player;

		public static string Run(string command) => Example.Commands.Run(command);

		static void Clean()
		{
			// Every race starts on a reset engine, store, ads and statics, so no state from an
			// earlier test carries over.
			Harness.Open();
		}

		/// <summary>From the menu, picks the mode and level 1 as a player would.</summary>
		public static void Play(string modeButton, params (string key, int value)[] prefs)
		{
			Clean();
			foreach (var p in prefs)
				PlayerPrefs.SetInt(p.key, p.value);
			Run("click " + modeButton);
			Run("click Level1");
			Assert.Equal("GamePlay", Application.loadedLevelName);
		}

		/// <summary>Opens GamePlay straight away with the mode saved; Rally and Knock-Out run to GO!.</summary>
		public static void Open(int mode, params (string key, int value)[] prefs)
		{
			Clean();
			PlayerPrefs.SetInt("gameType", mode);
			foreach (var p in prefs)
				PlayerPrefs.SetInt(p.key, p.value);
			Application.LoadLevel("GamePlay");
			Example.Commands.FrameUntilLoaded("GamePlay");
			// Only modes 1 and 2 get the four seconds to GO!; the Cop Pursuit and Smash & Crash
			// tests handle their own timing.
			if (mode <= 2)
				Engine.RunSeconds(4);
		}

		/// <summary>Puts a car at a distance along the lap (the world scrolls to it) and, if given, at a lane.</summary>
		public static void Place(Vehicle v, float distance, float? x = null)
		{
			// Both distance fields take the value together, so the car's two distance readings
			// never differ after a placement.
			v.distance = distance;
			v.currDistance = distance;
			if (x != null)
				v.transform.position = new Vector3(x.Value, 0, distance - P.currDistance);
		}

		/// <summary>
		/// Passing true also returns inactive opponents, so traffic that has not come yet is in the
		/// array and the indices stay fixed.
		/// </summary>
		public static Opponent[] Opponents => G.opponentsParent.GetComponentsInChildren<Opponent>(true);

		public static string Text(string name) => Harness.Find(name).GetComponent<Text>().text;
	}

	public class RaceTests
	{
		static GamePlay G => Race.G;
		static Player P => Race.P;

		[Fact]
		public void RallyCountsDownDrivesCollectsAndFinishesWithResults()
		{
			Race.Play("Rally", ("speedPercent1", 70));
			// Each opponent starts in one of the four lanes at x -4.5, -1.5, 1.5 or 4.5.
			Assert.All(Race.Opponents, o => Assert.Contains(o.transform.position.x, new[] { -4.5f, -1.5f, 1.5f, 4.5f }));
			string said = "";
			for (int i = 0; i < 20; i++)
				said += Race.Run("wait 0.25");
			Assert.Contains("-> 3", said);
			Assert.Contains("3 -> 2", said);
			Assert.Contains("2 -> 1", said);
			Assert.Contains("1 -> GO!", said);
			Assert.Equal(1, G.raceStatus);
			Assert.Equal(4f, P.maxSpeed, 3);

			Race.Run("key Vertical 1");
			Race.Run("wait 1");
			Assert.True(P.speed.z > 1);
			Assert.True(G.fuel < 105);
			Assert.True(Race.Opponents.All(o => o.speed.z > 0));

			Race.Place(P, 300);	// the first coin row stands at 333
			Race.Run("wait 1");
			Assert.Equal("5", Race.Text("CoinsText"));
			Assert.Equal("1", Race.Text("PositionPopUpLabel"));
			Assert.True(G.signBoardsParent.transform.childCount > 1);
			Assert.True(G.bendStartDistance > P.distance);

			// The tests expect 1980 to be past the line, so reached becomes 4 and the results
			// heading shows.
			Race.Place(P, 1980);
			Race.Run("wait 1");
			Assert.Equal(4, P.reached);
			Assert.True(Harness.Find("GameOverCanvas").activeInHierarchy);
			Assert.Equal("Results", Race.Text("HeadingLabel"));
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(640, 50, 68, 70, 0)]	// two fuel cans at 666: +10 each
		[InlineData(640, 100, 103.5f, 105, 0)]	// ... at most 105
		[InlineData(1300, 50, 48, 50, 1)]	// a nitro can at 1332: one charge
		public void PickUpsAddFuelAndNitro(float from, float fuel, float fuelMin, float fuelMax, int nitro)
		{
			Race.Open(1);
			Input.SetAxis("Vertical", 1);
			G.fuel = fuel;
			P.speed.z = 2;
			// Throttle is held and the speed is 2 from the start point, so one second carries the
			// car over the pick-up named in that row.
			Race.Place(P, from);
			Engine.RunSeconds(1);
			Assert.InRange(G.fuel, fuelMin, fuelMax);
			Assert.Equal(nitro, G.nitroCount);
		}

		[Fact]
		public void RunningDryStopsTheCarWithFuelLow()
		{
			Race.Open(1);
			G.fuel = 30;
			Input.SetAxis("Vertical", 1);
			// One frame at fuel 30 brings up FUEL LOW!, and 0.05 fuel then runs dry within three
			// seconds, with reached 2.
			Engine.Frame();
			Assert.Equal("FUEL LOW!", Race.Text("PopUpLabel"));
			G.fuel = 0.05f;
			Engine.RunSeconds(3);
			Assert.Equal(0, P.speed.z);
			Assert.Equal(2, P.reached);
			Assert.Equal("FUEL LOW", Race.Text("HeadingLabel"));
		}

		[Theory]
		[InlineData(false, "FUEL LOW", 2)]
		[InlineData(true, "Results", 4)]
		public void FromLevel3OnlyACarThatTakesTheFuelCansReachesTheLine(bool cans, string heading, int reached)
		{
			Harness.Load("LevelSelection", "gameType", "1", "LevelRank1", "1", "LevelRank2", "1", "LevelRank3", "-1");
			Race.Run("click Level3");
			Race.Run("wait 4");
			Race.Run("key Vertical 1");
			string said = "";
			// The loop stops on the game-over canvas or at 150 seconds of game time, so a stalled
			// race cannot hang the test.
			while (!Harness.Find("GameOverCanvas").activeInHierarchy && G.gameTime < 150)
			{
				// Between 3700 and 4000 the car is moved back to x 3 every half second, so it
				// never takes the cans.
				if (!cans && P.distance > 3700 && P.distance < 4000)
					Race.Place(P, P.distance, 3);	// steered into the gap beside the fuel cans at 3866
				said += Race.Run("wait 0.5");
			}
			Assert.Contains("PopUpLabel: FUEL LOW!", said);
			Assert.Equal(reached, P.reached);
			Assert.Equal(heading, Race.Text("HeadingLabel"));
		}

		[Theory]
		[InlineData(1, 0.2f, 6)]
		[InlineData(1, 0.5f, 1)]
		[InlineData(1, 0.8f, 0.75f)]
		[InlineData(1, 0.95f, 0.3f)]
		[InlineData(1, 1.2f, -10)]	// above maxSpeed (after nitro) it slows down
		[InlineData(4, 0.5f, 1)]
		[InlineData(4, 0.8f, 0.05f)]
		public void ThrottleAcceleratesInSpeedBands(int mode, float share, float steps)
		{
			Race.Open(mode);
			Input.SetAxis("Vertical", 1);
			Engine.Frame();
			// The speed is set as a share of maxSpeed after the first frame, and the next frame's
			// gain, in multiples of acceleration, shows the band; mode 1 at 0.5 gains one
			// acceleration, at 0.2 six.
			float start = share * P.maxSpeed;
			P.speed.z = start;
			float fuel = G.fuel;
			Engine.Frame();
			Assert.Equal(start + steps * P.acceleration, P.speed.z, 5);
			// In mode 1, at or below maxSpeed, a frame burns speed times 0.01 fuel; every other
			// row leaves the fuel as it was.
			Assert.Equal(mode == 1 && share <= 1 ? fuel - P.speed.z * 0.01f : fuel, G.fuel, 4);
		}

		[Theory]
		[InlineData(220, 0.9f)]	// 200 ahead of the player's shadow: 10% slower
		[InlineData(-180, 1.1f)]	// 200 behind: 10% faster
		[InlineData(2000, 0.5f)]	// never below half
		public void OpponentsRubberBandToThePlayer(float ahead, float share)
		{
			Race.Open(1);
			Race.Place(P, 500);
			Opponent opp = Race.Opponents[0];
			Race.Place(opp, 500 + ahead);
			// With a huge acceleration the opponent reaches its target speed in one frame, so the
			// assert reads the rubber-band share directly.
			opp.acceleration = 1000;
			Engine.Frame();
			Assert.Equal(share * opp.maxSpeed, opp.speed.z, 4);
		}

		[Fact]
		public void OpponentInViewChangesLane()
		{
			Race.Open(1);
			Race.Place(P, 600);
			Opponent opp = Race.Opponents.First(o => o.transform.position.x > 0);
			// With maxSpeed 0 the car stays 40 ahead, in view; picking one from a right-hand lane
			// lets a move left show as a smaller x.
			opp.maxSpeed = 0;
			Race.Place(opp, 640);
			float x = opp.transform.position.x;
			Engine.RunSeconds(4);
			Assert.True(opp.transform.position.x < x);
		}

		[Fact]
		public void RanksCountTheCarsAheadAndTheLapShowsLastLap()
		{
			Race.Open(1);
			Assert.Equal("Last Lap", G.lapPopUpLabel.text);
			Opponent[] opps = Race.Opponents;
			for (int i = 0; i < opps.Length; i++)
				Race.Place(opps[i], 100 + 10 * i);
			Race.Place(P, 125);
			Engine.Frame();
			Assert.Equal(6, P.rank);
			Assert.Equal(1, opps[7].rank);
			Assert.Equal(9, opps[0].rank);
			Assert.Equal("6", Race.Text("PositionPopUpLabel"));
		}

		[Fact]
		public void RammingACarCostsHealthAndSlowsTheRearCar()
		{
			Race.Open(1);
			Race.Place(P, 600);
			Opponent opp = Race.Opponents[0];
			opp.acceleration = 0;
			opp.speed.z = 0.5f;
			Race.Place(opp, 607, 0);
			P.transform.position = Vector3.zero;
			P.speed.z = 1.5f;
			// Frames run until health leaves 10, or for 60 frames at most; the rear car, the
			// player, ends at 0.3 after the hit.
			for (int i = 0; i < 60 && G.health == 10; i++)
				Engine.Frame();
			Assert.Equal(9, G.health);
			Assert.Equal(0.3f, P.speed.z, 3);
		}

		[Fact]
		public void KnockOutCheckpointKnocksOutTheLastCar()
		{
			Race.Play("KnockOut");
			Race.Run("wait 4");
			Assert.Equal(3, Object.FindObjectsOfType<Checkpoint>().Length);
			// The blinking alert shows the player is last; it is removed once a car behind the
			// player is knocked out.
			Assert.NotNull(G.positionAlert.GetComponent<UIBlink>());	// the player starts last
			Assert.NotNull(G.positionAlertBg.GetComponent<UIBlink>());

			Race.Run("key Vertical 1");
			Race.Place(P, 480);	// the first checkpoint stands at 500
			string said = Race.Run("wait 1");
			Assert.Contains("opponent 8 knocked-out", said);
			Opponent out1 = Object.FindObjectsOfType<Opponent>().Single(o => o.isKnockedOut == 1);
			Assert.NotNull(out1.rankDot.GetComponent<UIFade>());
			Assert.Equal(7, G.totalOpponents);
			Assert.Null(G.positionAlert.GetComponent<UIBlink>());
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void PlayerInLastPlaceIsKnockedOut()
		{
			Race.Open(2);
			Race.Place(P, 480);
			Opponent[] opps = Race.Opponents;
			for (int i = 0; i < opps.Length; i++)
				Race.Place(opps[i], 490 + 5 * i);
			Engine.RunSeconds(1);
			Assert.Equal(1, P.isKnockedOut);
			Assert.Equal(3, P.reached);
			Assert.Equal("Knocked-Out", Race.Text("HeadingLabel"));
		}

		/// <summary>Cop Pursuit: the target just ahead in the player's lane.</summary>
		static Opponent CopTargetAhead()
		{
			Opponent target = G.targetOpponent.GetComponent<Opponent>();
			// Seven ahead in the player's own lane, the target is hit within the next frames.
			Race.Place(target, P.distance + 7, P.transform.position.x);
			return target;
		}

		[Fact]
		public void CopPursuitRamsATargetToATakedown()
		{
			Race.Play("CopPursuit");
			Assert.Equal(1, G.raceStatus);
			Race.Run("wait 4");
			Assert.InRange(G.gameTime, 295, 297);
			Assert.Equal(2, G.speedFlag);	// the camera flies to the first target
			Race.Run("wait 4.5");
			Opponent target = CopTargetAhead();
			Assert.Equal(0, G.speedFlag);
			Race.Run("wait 1");
			Assert.Equal(80, target.health);

			// With health 20 and the target standing still, the next ram takes the last of its
			// health, and the car rolls.
			target.health = 20;
			target.speed.z = 0;
			CopTargetAhead();
			Race.Run("wait 0.5");
			Assert.Equal(0, target.health);
			Assert.Equal(1, target.GetComponent<RollOn>().isInAir);
			Assert.Equal(3, G.speedFlag);	// the camera focuses the wreck
			string said = Race.Run("wait 2");
			Assert.Contains("Takedowns: 1", said);
			Assert.False(target.center.gameObject.activeSelf);	// rolled away
			Assert.Equal("takedowns1", G.targetIndicator.texture.name);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void FifthTakedownWins()
		{
			Race.Open(3);
			Engine.RunSeconds(8.5f);
			Opponent target = CopTargetAhead();
			target.health = 20;
			// Four takedowns already counted make this ram the fifth, which ends the chase with
			// reached 4.
			G.opponentsTakenDown = 4;
			Engine.RunSeconds(6);
			Assert.Equal(5, G.opponentsTakenDown);
			Assert.Equal(4, P.reached);
			Assert.Equal("Results", Race.Text("HeadingLabel"));
		}

		[Fact]
		public void TrafficComesEverySixSecondsAndRammingItCostsAllHealth()
		{
			Race.Open(3);
			Engine.RunSeconds(0.1f);
			Opponent[] opps = Race.Opponents;
			// Index 5 is traffic (type 1), active from the start, while index 6 stays inactive
			// until the next six-second spawn.
			Assert.Equal(1, opps[5].type);
			Assert.True(opps[5].gameObject.activeSelf);
			Assert.False(opps[6].gameObject.activeSelf);
			Race.Place(P, 1000);
			Race.Place(opps[5], 1007, P.transform.position.x);
			Engine.RunSeconds(1);
			Assert.True(G.health <= 0);
			Engine.RunSeconds(5.5f);
			Assert.True(opps[6].gameObject.activeSelf);
		}

		[Theory]
		[InlineData(3)]
		[InlineData(4)]
		public void TimeRunningOutKnocksOut(int mode)
		{
			Race.Open(mode);
			G.gameTime = 0.1f;
			P.speed.z = 0.05f;
			Engine.RunSeconds(1);
			Assert.Equal(1, P.isKnockedOut);
			// Time up sets reached to -4; a bust sets -5, and a win 4.
			Assert.Equal(-4, P.reached);
			Assert.Equal("Time up", Race.Text("HeadingLabel"));
		}

		/// <summary>Smash &amp; Crash: an opponent of that colour just ahead in the player's lane.</summary>
		static Opponent SmashTarget(bool rightColour)
		{
			Opponent opp = Race.Opponents.First(o => o.health > 0);
			// targetColor % 6 + 1 steps to the next of six colours and wraps 6 to 1 (3 gives 4),
			// so the wrong colour never matches.
			opp.GetComponent<OppTextureManager>().number = rightColour ? G.targetColor : G.targetColor % 6 + 1;
			Race.Place(P, 1000);
			Race.Place(opp, 1007, P.transform.position.x);
			return opp;
		}

		[Fact]
		public void SmashAndCrashBladesSmashTheTargetColour()
		{
			Race.Play("SmashAndCrash");
			Assert.Equal("Smash 3 Red cars\n in 60 seconds.", G.lapPopUpLabel.text);
			Opponent opp = SmashTarget(true);
			string said = Race.Run("wait 1.5");
			Assert.Equal(1, G.totalDestroyed);
			Assert.Contains("Smashed: 1\n2 remaining", said);
			Assert.False(opp.center.gameObject.activeSelf);	// rolled away, hidden
			// A wreck placed 60 behind the player comes back between 390 and 1210 ahead.
			Race.Place(opp, P.distance - 60);
			Race.Run("wait 0.1");
			Assert.True(opp.center.gameObject.activeSelf);	// back, ahead
			Assert.InRange(opp.distance - P.distance, 390, 1210);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void SmashingAnotherColourIsAWrongSmash()
		{
			Race.Open(4);
			SmashTarget(false);
			Engine.RunSeconds(1);
			Assert.Equal(0, G.totalDestroyed);
			Assert.Equal("Wrong Smash!\n3 remaining", G.lapPopUpLabel.text);
		}

		[Fact]
		public void SmashingTheLastTargetWins()
		{
			Race.Open(4);
			// One short of toBeDestroyed, so this smash is the last one needed.
			G.totalDestroyed = G.toBeDestroyed - 1;
			SmashTarget(true);
			Engine.RunSeconds(4);
			Assert.Equal(1, G.winFlag);
			Assert.Equal(4, P.reached);
			Assert.Equal("Results", Race.Text("HeadingLabel"));
		}

		[Theory]
		[InlineData(true)]	// the roadside barrier
		[InlineData(false)]	// rear-ending a car the blades left alive
		public void SmashAndCrashBustsOnAHit(bool roadside)
		{
			Race.Open(4);
			if (roadside)
				P.transform.position = new Vector3(8, 0, 0);
			else
				SmashTarget(true).health = 200;
			Engine.RunSeconds(1.5f);
			Assert.Equal(1, P.isKnockedOut);
			Assert.Equal(-5, P.reached);
			Assert.Equal("Busted", Race.Text("HeadingLabel"));
		}
	}
}
