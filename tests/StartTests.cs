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
	}
}
