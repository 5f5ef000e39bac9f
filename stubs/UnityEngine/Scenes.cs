// Stand-in for the Unity engine: scenes (SceneManager, Scene, Application.LoadLevel).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	// Scenes are builders registered by the start; a build index is the order of registration.
	public static class SceneManager
	{
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int active = -1;
		static int pending = -1;

		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>
		/// Before any single load this reports the name "" and build index -1, whereas a running
		/// Unity player always has a loaded active scene.
		/// </summary>
		public static Scene GetActiveScene() => new Scene { name = active >= 0 ? scenes[active].name : "", buildIndex = active };

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			int index = scenes.FindIndex(s => s.name == sceneName);
			if (index < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			Load(index, mode);
		}
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Load(sceneBuildIndex, mode);
		}

		// A single load waits for the end of the frame; an additive one is built at once.
		static void Load(int index, LoadSceneMode mode)
		{
			// An additive load is built at once here, while Unity loads every scene passed to
			// LoadScene, additive ones included, in the next frame.
			if (mode == LoadSceneMode.Additive) scenes[index].build();
			else pending = index;
		}

		internal static void RunPendingLoad()
		{
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.transform.parent == null && !go.dontDestroyOnLoad)
					Engine.DestroyNow(go);
			active = index;
			scenes[index].build();
		}

		internal static void Reset()
		{
			active = -1;
			pending = -1;
		}
	}
}

namespace UnityEngine
{
	public static partial class Application
	{
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
		public static string loadedLevelName => SceneManager.GetActiveScene().name;
	}
}
