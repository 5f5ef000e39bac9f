/*
 * Drives the level-selection scene through Harness and the Commands runner, checking which maps
 * are unlocked, where the level strip rests after a drag or on opening, and what a level click
 * does. Each test starts from a fresh game, so prefs never pass from one test to the next.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The level strip (LevelsManager, ButtonResponderLevels, ButtonResponder 2).</summary>
	public class LevelSelectionTests
	{
		/// <summary>
		/// The strip's anchored x. The tests expect 600 units per level, so level n rests at -(n -
		/// 1) * 600; level 2, for example, rests at -600.
		/// </summary>
		static float StripX => ((RectTransform)LevelsManager.agent.transform).anchoredPosition.x;

		/// <summary>
		/// Texture name of the RawImage on the object of that name: "lock" on a locked level,
		/// "mapN" on an open one.
		/// </summary>
		static string Tex(string name) => Harness.Find(name).GetComponent<RawImage>().texture.name;

		static void Open(int gameType, params string[] prefs)
		{
			// Prepend works inside out, so the array starts "gameType", then the mode, then the
			// given pairs, in the key, value order Load reads; Open(2) alone gives {"gameType",
			// "2"}.
			Harness.Load("LevelSelection", prefs.Prepend(gameType.ToString()).Prepend("gameType").ToArray());
		}

		[Fact]
		public void NewInstallDragSnapAndPlayTheOpenLevel()
		{
			Harness.Open();
			Commands.Run("click Rally");
			Assert.Equal("map1", Tex("Level1Map"));
			for (int i = 2; i <= 8; i++)
				Assert.Equal("lock", Tex("Level" + i + "Map"));
			Commands.Run("hold Level1");
			Commands.Run("drag -300 0");
			Commands.Run("release");
			Engine.RunSeconds(1);
			Assert.Equal(-600, StripX, 1);
			Assert.Equal("theme2", LevelsManager.agent.theme.texture.name);
			Commands.Run("click Level2");
			Assert.Equal("LevelSelection", Application.loadedLevelName);
			Assert.NotNull(Harness.Find("PopUpLabel(Clone)"));
			Commands.Run("hold Level2");
			Commands.Run("drag 400 0");
			Commands.Run("release");
			Engine.RunSeconds(1);
			Assert.Equal(0, StripX, 1);
			Commands.Run("click Level1");
			Assert.Equal("GamePlay", Application.loadedLevelName);
			Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(1, 3)]
		[InlineData(2, 1)]
		[InlineData(3, 5)]
		public void StripOpensOnTheHighestReachedLevelOfTheMode(int gameType, int highest)
		{
			// Each mode reads its own key family, so the same prefs give highest 3 for mode 1, 1
			// for mode 2 and 5 for mode 3.
			Open(gameType, "LevelRank1", "1", "LevelRank2", "2", "LevelRank3", "-1", "HPLevelRank5", "-1");
			Engine.Frame();
			Assert.Equal(-(highest - 1) * 600, StripX, 1);
			Assert.Equal("theme" + highest, LevelsManager.agent.theme.texture.name);
			Assert.Equal("map" + highest, Tex("Level" + highest + "Map"));
			Assert.Equal("lock", Tex("Level" + (highest + 1) + "Map"));
		}

		[Fact]
		public void FreshUnlockScrollsToTheLevelAndOpensIt()
		{
			Open(2, "CheckpointLevelRank2", "-1", "freshLevelUnlocked", "2", "selectedLevel", "1");
			Assert.Equal(0, StripX, 1);
			Assert.Equal("lock", Tex("Level2Map"));
			Assert.Equal(1, LevelsManager.agent.animationFlag);
			Commands.Run("click Back");
			Assert.Equal("LevelSelection", Application.loadedLevelName);
			Engine.RunSeconds(1.5f);
			Assert.Equal(-600, StripX, 1);
			Assert.Equal("map2", Tex("Level2Map"));
			Assert.Equal(0, LevelsManager.agent.animationFlag);
			Assert.Equal(0, PlayerPrefs.GetInt("freshLevelUnlocked"));
			Commands.Run("click Level2");
			Assert.Equal("GamePlay", Application.loadedLevelName);
			Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
		}

		[Fact]
		public void PurchaseDisablesLevelsAndBack()
		{
			Open(1);
			Commands.Run("click RemoveAds");
			// The purchase flag stays at 1 until a second later, and while it is set the level and
			// Back clicks leave the scene unchanged.
			Assert.Equal(1, JCBridge.purchaseFlag);
			Commands.Run("click Level1");
			Commands.Run("click Back");
			Assert.Equal("LevelSelection", Application.loadedLevelName);
			Engine.RunSeconds(1);
			Assert.Equal(0, JCBridge.purchaseFlag);
			Commands.Run("click Back");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}
}
