/*
 * Checks the main menu through Harness and the Commands runner: the title's eased slide-in, the
 * menu music, the prefs written when the menu loads, the mode buttons leading to their level
 * selection, and Home reloading scene 0. MenuOptionsWriteTheirPrefs flips static MenuScenes
 * switches, so it restores them in a finally block; otherwise they would carry into later tests in
 * the same process.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The main menu, the mode choice and the way back to the first scene.</summary>
	public class MenuTests
	{
		/// <summary>
		/// The music is the AudioSource on the SoundBase instance; clip, loop and one-shot checks
		/// all go through it.
		/// </summary>
		static AudioSource Music => SoundBase.Instance.GetComponent<AudioSource>();

		[Fact]
		public void MenuSlidesTheTitleInPlaysMusicAndSavesTheInAppsFlag()
		{
			Harness.Open();
			Transform title = Harness.Find("Title").transform;
			Assert.True(title.position.x < 60);
			float most = 0;
			// 210 frames give the ease time to settle, and keeping the peak x catches the
			// overshoot past 512 before the title comes back to 512.
			for (int i = 0; i < 210; i++)
			{
				Engine.Frame();
				most = Mathf.Max(most, title.position.x);
			}
			Assert.True(most > 512.5f, "elastic ease overshoots the centre");
			Assert.Equal(512, title.position.x, 1);
			Assert.Equal("menuMusic", Music.clip.name);
			Assert.True(Music.isPlaying && Music.loop);
			Assert.Equal(1, PlayerPrefs.GetInt("inAppsStatus"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void ComingBackToTheMenuKeepsWhatIsPlaying()
		{
			Harness.Open();
			Commands.Run("click Rally");
			AudioClip other = Kit.Clip("other");
			// A foreign clip shows that Back keeps whatever is playing, while Home after Stop
			// starts menuMusic again.
			Music.clip = other;
			Commands.Run("click Back");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Same(other, Music.clip);
			Assert.True(Music.isPlaying);
			Music.Stop();
			Commands.Run("click Home");
			Assert.Equal("menuMusic", Music.clip.name);
			Assert.True(Music.isPlaying);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void MenuOptionsWriteTheirPrefs(bool on)
		{
			Harness.Open();
			PlayerPrefs.SetInt("totalCoins", 50);
			// The chained assignment gives the three switches the same value, and inAppsEnabled
			// takes the opposite one.
			MenuScenes.deletePrefs = MenuScenes.unlockAllCars = MenuScenes.unlockAllLevels = on;
			MenuScenes.inAppsEnabled = !on;
			try
			{
				Application.LoadLevel("MainMenu");
				Commands.FrameUntilLoaded("MainMenu");
			}
			finally
			{
				MenuScenes.deletePrefs = MenuScenes.unlockAllCars = MenuScenes.unlockAllLevels = false;
				MenuScenes.inAppsEnabled = true;
			}
			Assert.Equal(on ? 0 : 50, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(on ? -1 : 1, PlayerPrefs.GetInt("inAppsStatus"));
			// The product of cars 1 and 8 is 1 only when both statuses are 1, so one assert covers
			// both ends; the level keys below do the same with levels 1 and 30.
			Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("vehicleStatus1") * PlayerPrefs.GetInt("vehicleStatus8"));
			foreach (string key in new[] { "LevelRank", "CheckpointLevelRank", "HPLevelRank", "SCLevelRank" })
				Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt(key + 1) * PlayerPrefs.GetInt(key + 30));
		}

		[Theory]
		[InlineData("Rally", 1, "Select Rally Race Level")]
		[InlineData("KnockOut", 2, "Select Knock-Out Race Level")]
		[InlineData("CopPursuit", 3, "Select Cop Pursuit Level")]
		[InlineData("SmashAndCrash", 4, "Select Smash & Crash Level")]
		public void ModeButtonSavesTheModeAndOpensItsLevelSelection(string button, int gameType, string heading)
		{
			Harness.Open();
			// Invoking onClick directly, rather than through a click command, lets the test see
			// the Loading panel and the click one-shot before the load finishes.
			Harness.Find(button).GetComponent<Button>().onClick.Invoke();
			Assert.True(Harness.Find("Loading").activeSelf);
			Assert.Same(SoundBase.Instance.click, Music.playedOneShots[Music.playedOneShots.Count - 1]);
			Assert.Equal(gameType, PlayerPrefs.GetInt("gameType"));
			Commands.FrameUntilLoaded("LevelSelection");
			Text text = Harness.Find("Heading").GetComponent<Text>();
			Assert.Equal(heading, text.text);
			Assert.Equal(LevelsManager.agent.borderColors[gameType - 1], text.color);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void HomeLoadsTheFirstScene()
		{
			Harness.Open();
			int loads = Scenes.Loads;
			Commands.Run("click Home");
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(loads + 1, Scenes.Loads);
		}
	}
}
