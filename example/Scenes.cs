// The start's scene table: one builder per scene name that the scripts load (index = order of registration).
using System;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Scenes
	{
		static bool registered;

		/// <summary>How many scenes (ThemeHolders aside) have been built; the commands use it to see a reload.</summary>
		public static int Loads { get; private set; }

		/// <summary>Registers every scene builder once per process; MainMenu is index 0.</summary>
		public static void Register()
		{
			if (registered)
				return;
			registered = true;
			SceneManager.AddScene("MainMenu", Counted(MenuScenes.BuildMainMenu));
			SceneManager.AddScene("Menu", Counted(MenuScenes.BuildMainMenu));
			SceneManager.AddScene("ThemeSelection", Counted(MenuScenes.BuildMainMenu));
			SceneManager.AddScene("LevelSelection", Counted(MenuScenes.BuildLevelSelection));
			SceneManager.AddScene("GamePlay", Counted(GamePlayScene.Build));
			for (int i = 1; i <= 8; i++)
			{
				int level = i;
				SceneManager.AddScene("ThemeHolder_" + level, () => GamePlayScene.BuildThemeHolder(level));
			}
			SceneManager.AddScene("Shop", Counted(ShopScene.Build));
		}

		static Action Counted(Action build)
		{
			return () => { Loads++; build(); };
		}
	}
}
