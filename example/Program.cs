// The start: a console program that does Unity's part (loads scenes, runs frames, executes typed commands).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Open(args.Length > 0 ? args[0] : null);
			Console.WriteLine("scene " + Application.loadedLevelName + " (type commands; quit ends)");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
					continue;
				if (line == "quit")
					break;
				Console.WriteLine(Commands.Run(line));
			}
			return 0;
		}

		/// <summary>Starts the promo server, loads scene 0 and then the scene named, if any.</summary>
		public static void Open(string scene)
		{
			string url = PromoServer.Start();
			// A user's own settings are kept: WWW_HOST may send the promo requests elsewhere, http_proxy the internet check.
			if (Environment.GetEnvironmentVariable("WWW_HOST") == null)
				Environment.SetEnvironmentVariable("WWW_HOST", url);
			if (Environment.GetEnvironmentVariable("http_proxy") == null)
			{
				// The internet check asks a fixed host: a closed loopback port answers for it, so nothing leaves this machine.
				Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
				Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
			}
			Scenes.Register();
			SceneManager.LoadScene(0);
			Commands.FrameUntilLoaded("MainMenu");
			if (scene != null)
			{
				Application.LoadLevel(scene);
				Commands.FrameUntilLoaded(scene);
			}
		}
	}
}
