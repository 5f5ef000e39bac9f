/*
 * Checks the app-promo buttons on the menu, pause and results screens against PromoServer, which
 * keeps per-app tallies of impressions, clicks and conversions. Buttons collects the live buttons,
 * and Shown picks the one standing on an anchor. A button that is not on show is expected at
 * Parked. One test points WWW_HOST at a LoopbackPage to script the server's answers and puts the
 * variable back in a finally block.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PromoTests
	{
		/// <summary>
		/// Position the tests expect for every promo button that is not on show.
		/// </summary>
		static readonly Vector3 Parked = new Vector3(3453, 3453, 3455);

		static void Open(string scene = null)
		{
			Harness.Open(scene);
		}

		/// <summary>The promo buttons of the live canvas (not of the prefab).</summary>
		static AppPromoButton[] Buttons()
		{
			// Only objects active in the hierarchy count, so an inactive prefab copy drops out;
			// the tests expect three buttons.
			return Engine.AllGameObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<AppPromoButton>()).Where(b => b != null).ToArray();
		}

		static AppPromoButton Shown(string anchor)
		{
			Vector3 at = Harness.Find(anchor).transform.position;
			// Both the button and its parent must stand on the anchor. SingleOrDefault gives null
			// when none does and throws if two do.
			return Buttons().SingleOrDefault(b => b.transform.position == at && b.transform.parent.position == at);
		}

		static Vector2 Size(GameObject go)
		{
			return go.GetComponent<RectTransform>().sizeDelta;
		}

		static int Count(System.Collections.Generic.Dictionary<string, int> counts, string app)
		{
			// Tallies are read under the same lock the tests take on PromoServer.requests.
			lock (PromoServer.requests)
				return counts.TryGetValue(app, out int n) ? n : 0;
		}

		static int Impressions()
		{
			lock (PromoServer.requests)
				return PromoServer.impressions.Values.Sum();
		}

		[Fact]
		public void MenuPromoShowsAnAppAtTheAnchorAndItsClickOpensTheStorePage()
		{
			Open();
			Engine.RunSeconds(3);
			AppPromoButton shown = Shown("PromoAnchor");
			Assert.NotNull(shown);
			Assert.Equal(new Vector2(300, 150), Size(shown.transform.parent.gameObject));
			Assert.Equal(new Vector2(200, 150), Size(shown.portraitButton));
			Assert.Equal(new Vector2(300, 100), Size(shown.LandScapeButton));
			Assert.True(shown.LandScapeButton.activeSelf);
			Assert.False(shown.portraitButton.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("IsNewAppIDRegistered"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsDeviceRegistered"));

			Example.Commands.Run("click " + shown.LandScapeButton.name);
			string app = shown.ClickedAppID;
			Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=" + app }, Application.openedURLs);
			Assert.Equal(1, Count(PromoServer.impressions, app));
			Assert.Equal(1, Count(PromoServer.clicks, app));
			Assert.Equal(1, Count(PromoServer.conversions, app));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void EachButtonPicksAnotherAppAndTheGifFramesTakeTurnsEveryChangeAdAfterSeconds()
		{
			Open();
			Engine.RunSeconds(3);
			Assert.Equal(3, Buttons().Select(b => b.ClickedAppID).Distinct().Count());
			Assert.Single(AppPromoButton.splittedAppIDsArray);
			AppPromoButton first = Shown("PromoAnchor");
			Engine.RunSeconds(10);
			AppPromoButton second = Shown("PromoAnchor");
			Assert.NotNull(second);
			Assert.NotSame(first, second);
			Assert.Equal(Parked, first.transform.position);
			// The PNG app (portrait) has its picture but no GIF: its turn is skipped after a second.
			Engine.RunSeconds(11);
			Assert.Same(first, Shown("PromoAnchor"));
			AppPromoButton png = Buttons().Single(b => b.isPortrait);
			Assert.NotNull(png.RimagePortrait.texture);
			// After 21 seconds the turns went first, second, then back to first, with the PNG
			// button's turn skipped, so the impressions are 2, 1 and 0.
			Assert.Equal(new[] { 2, 1, 0 }, new[] { first, second, png }.Select(b => Count(PromoServer.impressions, b.ClickedAppID)));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void ReadyEventsWhileTheCanvasIsOffKeepOneRotation()
		{
			Open();
			Engine.RunSeconds(3);
			AppPromoTransform.isAdReadyStatic = true;
			// The canvas is switched off with isAdReadyStatic set, and GifReady then fires on each
			// frame's button. Once the canvas is back on, 30 seconds must still give three
			// impressions, one per change, not extra rotations.
			AppPromoCanvas.HideAdStatic();	// as a resume leaves it once an ad was ready: off
			foreach (AppPromoFrame frame in AppPromoTransform.appPromoFramesStatic)
				frame.transform.GetChild(0).GetComponent<AppPromoButton>().GifReady();
			AppPromoCanvas.instance.gameObject.SetActive(true);
			int before = Impressions();
			Engine.RunSeconds(30);
			Assert.Equal(3, Impressions() - before);
		}

		[Theory]
		[InlineData("0", "1", 0)] // app id refused: nothing saved, no device registration
		[InlineData("1", "0", 1)] // ads disabled: the buttons are hidden
		[InlineData("1", "\"1\"", 1)] // only a bare 1 enables ads
		public void PromoChainStopsWhereTheServerDoesNotAnswer1(string registered, string enabled, int saved)
		{
			Open();
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			// The page answers registernewappid with registered, getisadenabled with enabled, and
			// anything else with 1, so each row stops the chain at a different request.
			using (LoopbackPage server = new LoopbackPage(line => line.Contains("registernewappid") ? registered : line.Contains("getisadenabled") ? enabled : "1"))
			{
				Environment.SetEnvironmentVariable("WWW_HOST", server.url);
				try { Engine.RunSeconds(2); }
				finally { Environment.SetEnvironmentVariable("WWW_HOST", host); }
				// The app-id and device flags are saved as 1 only when the app id was accepted.
				Assert.Equal(saved, PlayerPrefs.GetInt("IsNewAppIDRegistered"));
				Assert.Equal(saved, PlayerPrefs.GetInt("IsDeviceRegistered"));
				Assert.DoesNotContain(server.requests, r => r.Contains("getcategoryidfromourappid"));
			}
			Assert.Equal(3, Buttons().Length);
			foreach (AppPromoButton b in Buttons())
			{
				Assert.Equal(Parked, b.transform.position);
				// When the app id is refused, the buttons stay parked with both children active;
				// when ads are not enabled, both children are also switched off.
				Assert.Equal(saved == 0, b.LandScapeButton.activeSelf);
				Assert.Equal(saved == 0, b.portraitButton.activeSelf);
			}
		}

		[Fact]
		public void SavedRemoveAdsPurchaseStopsEveryPromoRequest()
		{
			Open();
			// The purchase is saved before MainMenu reloads, so the promo code sees it from its
			// first frame.
			PlayerPrefs.SetInt(AppPromoTransform.isInAppPurchased, 1);
			Application.LoadLevel("MainMenu");
			Example.Commands.FrameUntilLoaded("MainMenu");
			Engine.RunSeconds(3);
			lock (PromoServer.requests)
				Assert.Empty(PromoServer.requests);
			Assert.Equal(3, Buttons().Length);
			Assert.All(Buttons(), b => Assert.Equal(Parked, b.transform.position));
		}

		[Fact]
		public void EveryPauseShowsAPromoAtThePauseAnchorAndTheMenuBannerComesBack()
		{
			Open();
			Harness.Run("wait 3", "click Rally", "click Level1", "wait 4");
			for (int pause = 0; pause < 2; pause++)
			{
				Harness.Run("click PauseButton", "wait 2");
				Assert.NotNull(Shown("PauseAdAnchor"));
				// While paused, exactly one button stands below x 3000, away from the parked spot;
				// after resume, every button is back beyond it.
				Assert.Single(Buttons(), b => b.transform.position.x < 3000);
				Harness.Run("click ResumeButton", "wait 1");
				Assert.All(Buttons(), b => Assert.True(b.transform.position.x > 3000));
			}
			// Full throttle for 45 seconds ends the race, and ResultsMenu leads to a screen whose
			// PromoAnchor banner must rotate again.
			Harness.Run("key Vertical 1", "wait 45", "click ResultsMenu", "wait 4");
			AppPromoButton shown = Shown("PromoAnchor");
			Assert.NotNull(shown);
			Harness.Run("wait 10");
			AppPromoButton next = Shown("PromoAnchor");
			Assert.NotNull(next);
			Assert.NotSame(shown, next);
			Example.Commands.Run("click " + next.LandScapeButton.name);
			Assert.Equal("https://play.google.com/store/apps/details?id=" + next.ClickedAppID, Application.openedURLs.Last());
			Assert.Empty(Engine.exceptions);
		}
	}
}
