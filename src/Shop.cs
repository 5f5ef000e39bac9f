using UnityEngine;

/// <summary>
/// The coin shop: asks the store for coin packs 1 to 4 through JCBridge and pays a pack out once
/// the store answers that it was paid (the answer echoes the pack number). An unpaid answer (-1)
/// is cleared by AdsRemover.
/// </summary>
public class Shop : MonoBehaviour {

	public static Shop agent;
	public int[] packCoins;		// coins of packs 1 to 4, pack 1 first

	int requestedPack;

	void Awake () {
		agent = this;
	}

	void Update () {
		if (requestedPack != 0 && JCBridge.inAppResponse == requestedPack) {
			PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + packCoins [requestedPack - 1]);
			print ("coin pack " + requestedPack + " paid: totalCoins " + PlayerPrefs.GetInt ("totalCoins"));
			// The garage in this scene caches the coins it shows and sells with: bring it up to date.
			VehicleDisplayRotation garage = FindObjectOfType<VehicleDisplayRotation> ();
			if (garage != null)
				garage.updateCash ();
			JCBridge.inAppResponse = 0;
			JCBridge.purchaseFlag = 0;
		}
		// Once the purchase is over, paid or not, nothing is awaited any more.
		if (JCBridge.purchaseFlag == 0) {
			requestedPack = 0;
		}
	}

	public void buyThisCoinPack (int pack) {
		requestedPack = pack;
		JCBridge.inAppRequest = pack;
		JCBridge.purchaseFlag = 1;
	}
}
