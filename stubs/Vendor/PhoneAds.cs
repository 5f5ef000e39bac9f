// A plain stand-in of the phone's ad SDK: banner and interstitial requests are counted and logged; nothing is shown.
using UnityEngine;

public static class PhoneAds
{
	public static int banners, interstitials;

	public static void ShowBanner ()
	{
		banners++;
		Debug.Log ("Ad: banner requested (" + banners + ")");
	}

	public static void ShowInterstitial ()
	{
		interstitials++;
		Debug.Log ("Ad: interstitial requested (" + interstitials + ")");
	}

	public static void Reset ()
	{
		banners = 0;
		interstitials = 0;
	}
}
