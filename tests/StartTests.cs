using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void TypedSessionGoesFromTheMenuIntoARace()
		{
			Harness.Open();
			Example.Commands.Run("click Rally");
			Example.Commands.Run("click Level1");
			Assert.Equal("GamePlay", Application.loadedLevelName);
			Example.Commands.Run("wait 5");
			Assert.Equal(1, GamePlay.agent.raceStatus);
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData("Menu", 1)]
		[InlineData("ThemeSelection", 1)]
		[InlineData("LevelSelection", 1)]
		[InlineData("Shop", 1)]
		[InlineData("GamePlay", 1)]
		[InlineData("GamePlay", 4)]
		public void EverySceneOfTheTableLoadsAndRunsWithoutAnError(string scene, int level)
		{
			Harness.Open();
			PlayerPrefs.SetInt("selectedLevel", level);
			Application.LoadLevel(scene);
			Example.Commands.FrameUntilLoaded(scene);
			Engine.RunSeconds(5);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Empty(Engine.exceptions);
			Assert.DoesNotContain(Debug.logs, l => l.Contains("couldn't be loaded"));
		}
	}
}
