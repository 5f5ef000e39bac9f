/*
 * Runs a Rally race through Harness commands with adsRemoved set to 0 or 1 and counts the banner
 * and interstitial requests that PhoneAds records at race start, on pause, on each crash and on
 * the results screen. A second test buys ad removal from the pause overlay and checks that later
 * crashes add no interstitial. Crashes are counted from the "CrashedAlert" entries in Debug.logs.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The ads that a race asks JCBridge for.</summary>
	public class AdsTests
	{
		static int Crashes() => Debug.logs.FindAll(l => l == "CrashedAlert").Count;

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void RaceAsksForABannerAndInterstitialsOnPauseCrashAndResultsUnlessAdsAreRemoved(int removed)
		{
			Harness.Open();
			PlayerPrefs.SetInt("adsRemoved", removed);
			int ads = 1 - removed;
			Harness.Run("click Rally", "click Level1", "wait 5");
			Assert.Equal(ads, PhoneAds.banners);
			Assert.Equal(0, PhoneAds.interstitials);

			Harness.Run("click PauseButton");
			Assert.Equal(1, GamePlay.agent.isPaused);
			Assert.Equal(ads, PhoneAds.interstitials);
			Harness.Run("click ResumeButton", "key Vertical 1", "key Horizontal 1", "wait 3", "key Horizontal 0", "wait 1");
			Assert.InRange(Crashes(), 1, 5);
			Assert.Equal(ads * (1 + Crashes()), PhoneAds.interstitials);

			Harness.Run("wait 90");
			Assert.True(Harness.Find("HeadingLabel").activeInHierarchy);
			// With ads on and, for example, two crashes: one interstitial for the pause, one for
			// each crash and one for the results screen, giving 2 + 2 = 4.
			Assert.Equal(ads * (2 + Crashes()), PhoneAds.interstitials);
			Assert.Equal(ads, PhoneAds.banners);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void RemovingAdsDuringAPauseStopsTheRaceInterstitials()
		{
			Harness.Open();
			Harness.Run("click Rally", "click Level1", "wait 5", "click PauseButton");
			PhoneStore.MarkPaid(7);
			Harness.Run("click PauseRemoveAds", "wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
			Harness.Run("click ResumeButton", "key Vertical 1", "key Horizontal 1", "wait 3");
			Assert.InRange(Crashes(), 1, 5);
			// The one interstitial is the pause request made before the removal was bought.
			Assert.Equal(1, PhoneAds.interstitials);
		}
	}
}
