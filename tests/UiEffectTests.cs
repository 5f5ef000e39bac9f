/*
 * Checks the UI effect components by stepping time: gradients, blinking, spinners, held buttons,
 * ticker scrolling, fading pop-ups, flashes and garage button zooms. Each test either opens a
 * scene through Harness or builds a bare GameObject after Engine.Reset. It then advances Engine by
 * frames or seconds and compares colours, enabled flags and transforms against values worked out
 * from each effect's speed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class UiEffectTests
	{
		static Text Label(string name)
		{
			return Harness.Find(name).GetComponent<Text>();
		}

		static void Until(Func<bool> done)
		{
			// Runs up to 1200 frames until the condition holds, then asserts it, so a condition
			// that never comes true fails here instead of looping forever.
			for (int i = 0; i < 1200 && !done(); i++)
				Engine.Frame();
			Assert.True(done());
		}

		/// <summary>The colours of the text's quad: bottom-left, top-left, top-right, bottom-right.</summary>
		static void AssertGradient(Text text, Color32 top, Color32 bottom)
		{
			// The vertex colours are compared in order, so a gradient drawn upside down fails.
			Assert.Equal(new[] { bottom, top, top, bottom }, text.vertices.Select(v => v.color));
		}

		[Fact]
		public void MainMenuTitleHasAGradientItsModeLineBlinksAndTheSpinnerTurns()
		{
			Harness.Open();
			AssertGradient(Label("TitleText"), new Color32(255, 220, 0, 255), new Color32(200, 40, 0, 255));
			Text line = Label("ChooseMode");
			// The first quarter second puts the test halfway through a phase, so each half-second
			// step below lands away from a toggle.
			Engine.RunSeconds(0.25f);
			bool shown = line.enabled;
			for (int i = 0; i < 4; i++)
			{
				Engine.RunSeconds(0.5f);
				// The assignment inside the assert flips the expected state on each step, so four
				// steps check four toggles.
				Assert.Equal(shown = !shown, line.enabled);
			}
			Harness.Find("Loading").SetActive(true);
			Engine.RunSeconds(1.5f);
			// eulerAngles wraps into 0 to 360, so the turn after 1.5 s is checked as 270 to two
			// decimals.
			Assert.Equal(270, Harness.Find("Spinner").transform.eulerAngles.z, 2);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void EachCountdownDigitIsColouredBottomToTop()
		{
			Harness.Open("GamePlay");
			Text count = Label("CountDown");
			// Each digit is checked as soon as it first appears, with the same dark-to-bright red
			// gradient.
			foreach (string digit in new[] { "3", "2", "1" })
			{
				Until(() => count.text == digit);
				AssertGradient(count, new Color32(192, 0, 0, 255), new Color32(64, 0, 0, 255));
			}
		}

		[Fact]
		public void HeldButtonWithAnImageAndAHeldTextureShrinksAndTakesTheHeldColour()
		{
			// Starts from an empty engine, so only this canvas and button can take the input.
			Engine.Reset();
			GameObject canvas = Example.Kit.Canvas("Canvas");
			GameObject go = Example.Kit.Box("Pressed", canvas.transform, 0, 0, 100, 100);
			Image image = go.AddComponent<Image>();
			ButtonListener button = go.AddComponent<ButtonListener>();
			button.heldTexture = Example.Kit.Tex("held");
			button.heldColor = Color.red;
			canvas.SetActive(true);
			Engine.Frame();
			Input.mousePosition = go.transform.position;
			Input.SetMouseButton(0, true);
			Engine.RunSeconds(1);
			Assert.Equal(Color.red, image.color);
			// While held, the button scales to 0.8 and its Image takes heldColor.
			Assert.Equal(0.8f, go.transform.localScale.x, 3);
			Assert.Empty(Engine.exceptions);
		}

		[Theory]
		[InlineData(0f, 0.5f)] // no interval set: half a second
		[InlineData(0.25f, 0.25f)]
		public void BlinkTogglesItsGraphicsEveryInterval(float interval, float period)
		{
			Engine.Reset();
			GameObject go = new GameObject("Blink");
			Text text = go.AddComponent<Text>();
			RawImage picture = go.AddComponent<RawImage>();
			go.AddComponent<UIBlink>().interval = interval;
			Engine.Frame();
			// UIBlink hides both graphics on its first frame; 0.05 s before the period they are
			// still hidden, and 0.05 s after it both are shown.
			Assert.False(text.enabled || picture.enabled);
			Engine.RunSeconds(period - 0.05f);
			Assert.False(text.enabled || picture.enabled);
			Engine.RunSeconds(0.1f);
			Assert.True(text.enabled && picture.enabled);
		}

		[Theory]
		[InlineData(1024)]
		[InlineData(2048)]
		public void TickerLinesScrollAndWrapBehindEachOtherPastTheLeftEdge(int width)
		{
			Harness.Open();
			// The width is set before the strip loads so the ticker lays itself out for it; k
			// scales the expected distances, for example 2 at 2048.
			Screen.width = width;
			Application.LoadLevel("LevelSelection");
			Example.Commands.FrameUntilLoaded("LevelSelection");
			float k = width / 1024f;
			Transform line1 = Harness.Find("TickerLine1").transform, line2 = Harness.Find("TickerLine2").transform;
			Assert.Equal(1000 * k, line2.position.x - line1.position.x, 2);
			float x = line1.position.x;
			Engine.Run(60);
			Assert.Equal(x - 120, line1.position.x, 2);
			for (int i = 0; i < 1200 && line1.position.x < line2.position.x; i++)
			{
				x = line1.position.x;
				Engine.Frame();
			}
			// That last position lies between -450 × k and 2 units above it, so the next 2-unit
			// step crossing -450 × k is what triggers the wrap.
			Assert.InRange(x - 2, -450 * k - 2, -450 * k);
			Assert.Equal(line2.position.x + 1000 * k, line1.position.x, 2);
		}

		[Fact]
		public void LockedLevelPopUpFadesOutDriftingUpAndIsDestroyed()
		{
			Harness.Open("LevelSelection");
			// Clicking a locked level spawns the pop-up label.
			Example.Commands.Run("click Level2");
			GameObject popUp = Harness.Find("PopUpLabel(Clone)");
			Text text = popUp.GetComponent<Text>();
			float a = text.color.a, y = popUp.transform.position.y;
			Engine.Run(30);
			// After 30 frames the alpha has dropped by 0.5/1.5 and y has risen by 30, with no
			// rotation.
			Assert.Equal(a - 0.5f / 1.5f, text.color.a, 3);
			Assert.Equal(y + 30, popUp.transform.position.y, 2);
			Assert.Equal(Quaternion.identity, popUp.transform.rotation);
			Engine.RunSeconds(1.5f);
			// Unity's == reports a destroyed object as null, so this checks that the label was
			// destroyed after its fade.
			Assert.True(popUp == null);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void WhiteFlashOfDuration07FadesOutButStays()
		{
			Harness.Open("GamePlay");
			// Activating the flash starts its fade; a second later alpha is at or below 0, but the
			// object is still active at full scale.
			Image flash = GamePlay.agent.whiteAlertBg;
			flash.gameObject.SetActive(true);
			Engine.RunSeconds(1);
			Assert.True(flash.color.a <= 0);
			Assert.True(flash != null && flash.isActiveAndEnabled);
			Assert.Equal(Vector3.one, flash.transform.localScale);
		}

		[Theory]
		[InlineData("Paint2", 147.1f, 66.1f, 37.8f, "Paint2")] // ZoomingGUINew: 5.5% smaller, centred
		[InlineData("NextCar", 924, 350, 80, "NextCarGlow")] // ZoomingGUIButtons: glow, same size
		public void GarageButtonsZoomOrGlowWhileHeldAndComeBackOnRelease(string name, float x, float y, float size, string texture)
		{
			Harness.Open("Shop");
			GUITexture button = Harness.Find(name).GetComponent<GUITexture>();
			Rect inset = button.pixelInset;
			Example.Commands.Run("hold " + name);
			// Insets are rounded to one decimal before the comparison so the zoom's fractional
			// sizes can match.
			Assert.Equal(new[] { x, y, size, size }, new[] { button.pixelInset.x, button.pixelInset.y, button.pixelInset.width, button.pixelInset.height }.Select(v => (float)Math.Round(v, 1)));
			Assert.Equal(texture, button.texture.name);
			Example.Commands.Run("release");
			// Release restores the exact original inset and texture.
			Assert.Equal(inset, button.pixelInset);
			Assert.Equal(name, button.texture.name);
		}
	}
}
