/*
 * Loads each scene in the table with the given selectedLevel and runs it for five seconds. It then
 * checks that the scene is still loaded, that no exception was thrown and that no log line reports
 * something that couldn't be loaded.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Theory]
		[InlineData("Menu", 1)]
		[InlineData("ThemeSelection", 1)]
		[InlineData("LevelSelection", 1)]
		[InlineData("Shop", 1)]
		[InlineData("GamePlay", 1)]
		[InlineData("GamePlay", 4)]
		public void EverySceneOfTheTableLoadsAndRunsWithoutAnError(string scene, int level)
		{
			Harness.Load(scene, "selectedLevel", level.ToString());
			Engine.RunSeconds(5);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Empty(Engine.exceptions);
			Assert.DoesNotContain(Debug.logs, l => l.Contains("couldn't be loaded"));
		}
	}
}
