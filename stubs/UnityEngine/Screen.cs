// Stand-in for the Unity engine: Screen, SystemInfo and the platform half of Application.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WP8Player = 21,
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;

		internal static void ResetDefaults() { width = 1024; height = 768; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed for every run, where Unity's value differs per device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "5f3c2a9e-7b41-4d0e-9a6c-1e2d3f4a5b6c"; } }
	}

	public static partial class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static bool isMobilePlatform { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		// Every URL given to OpenURL, in order.
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>
		/// Only recorded and logged; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		internal static void ResetPlatformDefaults()
		{
			platform = RuntimePlatform.WindowsPlayer;
			isMobilePlatform = false;
			targetFrameRate = -1;
			openedURLs.Clear();
		}
	}
}
