using UnityEngine;

/// <summary>
/// Restores earlier store purchases, kept across scenes (any later copy destroys itself).
/// </summary>
public class PurchaseManager : MonoBehaviour {

	public static PurchaseManager instance;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Remove ads (product 7) is the purchase that can be restored. The store's answer goes to
	/// JCBridge.inAppResponse: 7 when it is owned, which AdsRemover saves, else -1, which AdsRemover
	/// clears.
	/// </summary>
	public void RestorePurchases () {
		JCBridge.inAppResponse = PhoneStore.Restore (7);
		print ("RestorePurchases: " + JCBridge.inAppResponse);
	}
}
