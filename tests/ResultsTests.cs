/*
 * Drives races through the harness and checks the results screen and the PlayerPrefs it writes.
 * Each test loads a scene with preset prefs and starts a level, either through Race or by clicks.
 * Finish then forces the end state, and the test waits for the screen's animations to run out
 * before asserting on labels, the badge and saved keys. Expected scores are recomputed from the
 * same GamePlay.agent fields that Finish set. Several tests reload LevelSelection afterwards to
 * see how the saved unlock is used there.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The results screen (RaceCompletedStats, ButtonResponder 1/2/3) and what it saves.</summary>
	public class ResultsTests
	{
		/// <summary>
		/// Reads the string shown by the named object's Text component.
		/// </summary>
		static string Text(string name) => Harness.Find(name).GetComponent<Text>().text;

		/// <summary>
		/// Uses activeInHierarchy, so an object counts as hidden when it or any parent is inactive.
		/// </summary>
		static bool Active(string name) => Harness.Find(name).activeInHierarchy;

		/// <summary>Picks level 1 of that mode on the level strip (after the given prefs) and runs past the countdown.</summary>
		static void Race(int gameType, params string[] prefs)
		{
			// The two Prepend calls put "gameType" and then its value ahead of the caller's pairs,
			// keeping the key, value order; gameType 2 with prefs (a, b) becomes gameType, 2, a,
			// b.
			Harness.Load("LevelSelection", prefs.Prepend(gameType.ToString()).Prepend("gameType").ToArray());
			Commands.Run("click Level1");
			// Five seconds covers the countdown, so the race is running when the test sets race
			// state.
			Engine.RunSeconds(5);
		}

		/// <summary>Ends the race (reached) first or last by distance, then lets the results run without a click.</summary>
		static void Finish(bool first, int reached = 4)
		{
			// A distance of plus or minus a million is meant to put the player ahead of or behind
			// every opponent.
			GamePlay.player.distance = first ? 1e6f : -1e6f;
			GamePlay.player.reached = reached;
			// These fixed stats feed every score check: coins 7, fuel 45 and time 40.5 give 50 + 7
			// + 45/10 = 61 for modes 1 and 2, 7 + 2*10 + 40 = 67 for mode 3 and 7 + 3*5 + 40 = 62
			// for mode 4.
			GamePlay.agent.coinsCollected = 7;
			GamePlay.agent.fuel = 45;
			GamePlay.agent.gameTime = 40.5f;
			GamePlay.agent.opponentsTakenDown = 2;
			GamePlay.agent.totalDestroyed = 3;
			// Fifteen seconds lets the results finish both stages with no click on ResultsNext.
			Engine.RunSeconds(15);
		}

		[Fact]
		public void WonRaceCountsUpSavesAndUnlocksTheNextLevel()
		{
			Harness.Open();
			Commands.Run("click Rally");
			Commands.Run("click Level1");
			Commands.Run("key Vertical 1");
			// Holding Vertical drives the car; the 3600-frame cap ends the loop if the race never
			// ends, and the asserts below then fail.
			for (int i = 0; i < 3600 && !Active("GameOverCanvas"); i++)
				Engine.Frame();
			// One frame in, the background alpha is still under 0.1; after 2.3 more seconds it
			// must be fully opaque.
			Engine.Frame();
			RawImage background = Harness.Find("Background").GetComponent<RawImage>();
			Assert.True(background.color.a < 0.1f);
			Engine.RunSeconds(2.3f);
			Assert.True(background.color.a >= 1);
			Assert.Equal("Results", Text("HeadingLabel"));
			Assert.Equal("positionBadge1", Harness.Find("Badge").GetComponent<RawImage>().texture.name);
			Assert.NotNull(Harness.Find("Star(Clone)"));
			// The score box stays hidden until ResultsNext is clicked.
			Assert.False(Active("ScoreBox"));
			Commands.Run("click ResultsNext");
			// The click moves the screen to stage 2, which slides the badge off to the left and
			// shows the score.
			Assert.Equal(2, RaceCompletedStats.agent.animationFlag);
			Engine.RunSeconds(12);
			Assert.True(Harness.Find("Badge").transform.position.x < 0);
			int score = int.Parse(Text("MainScore"));
			// A rally win scores 50 + coins + fuel/10 with integer division.
			Assert.Equal(50 + GamePlay.agent.coinsCollected + (int)GamePlay.agent.fuel / 10, score);
			// Coins start at zero here, so the whole score is stored both as totalCoins and as
			// level 1's best.
			Assert.Equal(score, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(score, PlayerPrefs.GetInt("finalScore1"));
			Assert.True(Active("BestStar"));
			Assert.Equal(1, PlayerPrefs.GetInt("LevelRank1"));
			// freshLevelUnlocked holds the number of the level to reveal on the next strip visit.
			Assert.Equal(2, PlayerPrefs.GetInt("freshLevelUnlocked"));
			Commands.Run("click ResultsNext");
			Assert.Equal("LevelSelection", Application.loadedLevelName);
			Engine.RunSeconds(2);
			Assert.Equal("map2", Harness.Find("Level2Map").GetComponent<RawImage>().texture.name);
			Assert.Empty(Engine.exceptions);
		}

		/// <summary>
		/// Each row pairs a mode with its rank key and best-score key prefixes and a preset best;
		/// with 0 the new score becomes the best, while 999 keeps the old best and leaves BestStar
		/// hidden.
		/// </summary>
		[Theory]
		[InlineData(1, "LevelRank", "finalScore", 0)]
		[InlineData(2, "CheckpointLevelRank", "checkpointFinalScore", 999)]
		[InlineData(3, "HPLevelRank", "hpFinalScore", 0)]
		[InlineData(4, "SCLevelRank", "scFinalScore", 999)]
		public void PodiumOnLevel1SavesRankAndScoreAndUnlocksLevel2(int gameType, string rankKey, string bestKey, int best)
		{
			// bestKey + 1 builds the level-1 key, for example checkpointFinalScore1; totalCoins
			// starts at 100, so the added score shows on top of it.
			Race(gameType, bestKey + 1, best.ToString(), "totalCoins", "100");
			Finish(true);
			GamePlay g = GamePlay.agent;
			// Modes 3 and 4 swap the flat 50 and fuel bonus for takedowns times 10 or destroyed
			// times 5, plus whole seconds of game time.
			int score = g.coinsCollected + (gameType <= 2 ? 50 + (int)g.fuel / 10
				: (gameType == 3 ? g.opponentsTakenDown * 10 : g.totalDestroyed * 5) + (int)g.gameTime);
			Assert.True(Harness.Find("Badge").transform.position.x < 0);
			Assert.Equal(score.ToString(), Text("MainScore"));
			Assert.Equal(100 + score, PlayerPrefs.GetInt("totalCoins"));
			// The saved best is the larger value, for example max(999, 61) = 999 for mode 2.
			Assert.Equal(Mathf.Max(best, score), PlayerPrefs.GetInt(bestKey + 1));
			Assert.Equal(best < score, Active("BestStar"));
			Assert.Equal(1, PlayerPrefs.GetInt(rankKey + 1));
			// A win writes -1 as level 2's rank, while a lost race leaves level 2 at 0 (see the
			// off-podium test).
			Assert.Equal(-1, PlayerPrefs.GetInt(rankKey + 2));
			Assert.Equal(2, PlayerPrefs.GetInt("freshLevelUnlocked"));
			Application.LoadLevel("LevelSelection");
			Commands.FrameUntilLoaded("LevelSelection");
			Engine.RunSeconds(2);
			Assert.Equal("map2", Harness.Find("Level2Map").GetComponent<RawImage>().texture.name);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void WinningTheLastLevelEndsTheStripScrollInTheAllLevelsBranch()
		{
			// Levels 1 to 7 are ranked first and level 8 holds -1, the same value a win writes for
			// the next level.
			Harness.Load("LevelSelection", "gameType", "2", "CheckpointLevelRank1", "1", "CheckpointLevelRank2", "1", "CheckpointLevelRank3", "1",
				"CheckpointLevelRank4", "1", "CheckpointLevelRank5", "1", "CheckpointLevelRank6", "1", "CheckpointLevelRank7", "1", "CheckpointLevelRank8", "-1");
			Commands.Run("click Level8");
			Engine.RunSeconds(5);
			Finish(true);
			// Winning level 8 sets freshLevelUnlocked to 9, one past the level just won.
			Assert.Equal(9, PlayerPrefs.GetInt("freshLevelUnlocked"));
			Application.LoadLevel("LevelSelection");
			Commands.FrameUntilLoaded("LevelSelection");
			// The strip starts its scroll animation with flag 1 right after loading; two seconds
			// later it has logged the all-levels branch, cleared the flag and reset
			// freshLevelUnlocked to 0.
			Assert.Equal(1, LevelsManager.agent.animationFlag);
			Engine.RunSeconds(2);
			Assert.Contains("UnlockAllLevelssssss", Debug.logs);
			Assert.Equal(0, LevelsManager.agent.animationFlag);
			Assert.Equal(0, PlayerPrefs.GetInt("freshLevelUnlocked"));
			Commands.Run("click Level8");
			Assert.Equal("GamePlay", Application.loadedLevelName);
			Assert.Empty(Engine.exceptions);
		}

		/// <summary>
		/// reached picks the heading and the rank: 4 gives Results with rank 9, and 2 gives FUEL
		/// LOW with rank 10.
		/// </summary>
		[Theory]
		[InlineData(4, "Results", 9)]
		[InlineData(2, "FUEL LOW", 10)]
		public void OffThePodiumIsRaceLostAndUnlocksNothing(int reached, string heading, int rank)
		{
			Race(1);
			// Presetting 5 shows that a loss resets the pending unlock to 0 instead of leaving it
			// as it was.
			PlayerPrefs.SetInt("freshLevelUnlocked", 5);
			Finish(false, reached);
			Assert.Equal(heading, Text("HeadingLabel"));
			Assert.Equal(rank + ": Race Lost", Text("SmallPositionLabel"));
			Assert.Equal(Vector3.zero, Harness.Find("Badge").transform.localScale);
			// A loss pays only 7 coins + 45/10 = 4, with no 50 bonus.
			Assert.Equal(7 + 4, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(-1, PlayerPrefs.GetInt("LevelRank1"));
			Assert.Equal(0, PlayerPrefs.GetInt("LevelRank2"));
			Assert.Equal(0, PlayerPrefs.GetInt("freshLevelUnlocked"));
		}

		[Theory]
		[InlineData("ResultsRestart", "GamePlay")]
		[InlineData("ResultsMenu", "MainMenu")]
		public void RestartAndMenuLeaveTheResults(string button, string scene)
		{
			Race(1);
			Finish(false);
			// Comparing Scenes.Loads before and after shows the click causes exactly one scene
			// load.
			int loads = Scenes.Loads;
			Commands.Run("click " + button);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(loads + 1, Scenes.Loads);
		}
	}
}
