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
			// The promo cycle keeps its state in statics for the whole run, as a new process starts them.
			AppPromoTransform.appPromoFramesStatic = null;
			AppPromoTransform.ShowAdNumber = 2;
			AppPromoTransform.isAdActive = true;
			AppPromoTransform.isAdReadyStatic = false;
			AppPromoTransform.hideAfterAdReady = false;
			Example.Program.Open(scene);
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
