/*
 * Checks purchases from the shop and the level strip through JCBridge to PhoneStore and back into
 * PlayerPrefs. A click dims the screen with BlackBg, and further shop clicks send nothing until
 * the store answers, which takes about a second. PhoneStore.MarkPaid or MarkOwned sets up what
 * that answer will be, and the tests expect coins or the ad flags to be saved only after a paid or
 * owned answer.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Coin packs, remove ads and restore through JCBridge and the store stand-in.</summary>
	public class ShopTests
	{
		/// <summary>
		/// activeSelf reads the object's own flag and ignores whether its parents are active.
		/// </summary>
		static bool Active(string name) => Harness.Find(name).activeSelf;

		[Fact]
		public void CoinPackDimsTheShopUntilTheStoreAnswersUnpaid()
		{
			Harness.Open("Shop");
			Harness.Run("click Pack1");
			Assert.True(Active("BlackBg"));
			// The shop's buttons wait while the store answers.
			Harness.Run("click Pack2");
			// No request 2 is logged, so the second click sent nothing while the first request was
			// open.
			Assert.DoesNotContain("inApp request 2", Debug.logs);
			Harness.Run("wait 1");
			// -1 is the unpaid answer: it lifts the dim, leaves purchaseFlag at 0 and adds no
			// coins.
			Assert.Contains("inApp response -1", Debug.logs);
			Assert.False(Active("BlackBg"));
			Assert.Equal(0, JCBridge.purchaseFlag);
			Assert.Equal(0, PlayerPrefs.GetInt("totalCoins"));
			Harness.Run("click Pack2");
			Assert.Contains("inApp request 2", Debug.logs);
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(1, 1000)]
		[InlineData(4, 15000)]
		public void PaidCoinPackAddsItsCoinsAndTheGarageCanSpendThem(int pack, int coins)
		{
			Harness.Open("Shop");
			PhoneStore.MarkPaid(pack);
			// The store answers during the one-second wait.
			Harness.Run("click Pack" + pack, "wait 1");
			Assert.Equal(coins, PlayerPrefs.GetInt("totalCoins"));
			Assert.Equal(coins.ToString(), Harness.Find("TotalCoins").GetComponent<Text>().text);
			Assert.False(Active("BlackBg"));
			// The garage sells with the new coins at once (prompt 1, not 8).
			Harness.Run("click NextCar", "click BuyCar");
			Assert.Equal(1, StaticAlertGUI.currentAlert);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void RemoveAdsIsSavedOnlyWhenPaid(bool paid)
		{
			Harness.Open("LevelSelection");
			Assert.True(Active("RemoveAds"));
			if (paid)
				PhoneStore.MarkPaid(7);
			Harness.Run("click RemoveAds");
			Assert.True(Active("BlackBg"));
			Harness.Run("wait 1");
			Assert.False(Active("BlackBg"));
			// A paid answer sets both ad keys to 1 and hides the RemoveAds button and the ticker.
			Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("adsRemoved"));
			Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("isInAppPurchased_RomoveAds_AppPromo"));
			Assert.Equal(!paid, Active("RemoveAds"));
			Assert.Equal(!paid, Active("Ticker"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void RestoreBringsBackOnlyAnOwnedRemoveAds(bool owned)
		{
			Harness.Open("Shop");
			if (owned)
				PhoneStore.MarkOwned(7);
			// Restore needs no wait: right after the click the dim is gone and inAppResponse is
			// back at 0, whether or not anything was owned.
			Harness.Run("click Restore");
			Assert.Equal(owned ? 1 : 0, PlayerPrefs.GetInt("adsRemoved"));
			Assert.Equal(0, JCBridge.inAppResponse);
			// A restore gives back no coins.
			Assert.Equal(0, PlayerPrefs.GetInt("totalCoins"));
			Assert.False(Active("BlackBg"));
		}
	}
}
