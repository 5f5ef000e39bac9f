using System.Reflection;
using UnityEngine;

namespace Tests
{
	/// <summary>Opens the game as the start does, on a clean engine, store and ad SDK.</summary>
	public static class Harness
	{
		public static void Open(string scene = null)
		{
			Engine.Reset();
			PhoneStore.Reset();
			PhoneAds.Reset();
			PromoServer.Reset();
			JCBridge.inAppRequest = 0;
			JCBridge.inAppResponse = 0;
			JCBridge.purchaseFlag = 0;
			// The game keeps some state in statics for the whole run: they start as in a new process.
			AppPromoTransform.appPromoFramesStatic = null;
			AppPromoTransform.ShowAdNumber = 2;
			AppPromoTransform.isAdActive = true;
			AppPromoTransform.isAdReadyStatic = false;
			AppPromoTransform.hideAfterAdReady = false;
			AppPromoButton.splittedAppIDsArray = null;
			typeof(AppPromoButton).GetField("adReadyEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			StaticAlertGUI.currentAlert = 0;
			OppTextureManager.textureNumber = 0;
			OppTextureManager.targetOppOnScreen = 0;
			Player.sideHitFlag = 0;
			Player.opponentHitFlag = 0;
			Example.Program.Open(scene);
		}

		/// <summary>Opens the game, saves the prefs (key, value pairs) and loads the scene, as a player who had them reaches it.</summary>
		public static void Load(string scene, params string[] prefs)
		{
			Open();
			for (int i = 0; i < prefs.Length; i += 2)
				PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
			Application.LoadLevel(scene);
			Example.Commands.FrameUntilLoaded(scene);
		}

		/// <summary>Types the commands into the start, one after another.</summary>
		public static void Run(params string[] commands)
		{
			foreach (string c in commands)
				Example.Commands.Run(c);
		}

		/// <summary>The live object of that name, active or not.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.name == name)
					return go;
			return null;
		}
	}
}
