// The start's builder of the Shop scene: the coin shop (coin packs, remove ads, restore, back) and the garage (VehicleDisplayRotation with its cars, GUITexture buttons, prompt and camera).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static class ShopScene
	{
		const int Cars = 8;

		/// <summary>Coins of packs 1 to 4 (Shop.packCoins).</summary>
		public static readonly int[] PackCoins = { 1000, 2500, 6000, 15000 };

		public static void Build()
		{
			// The coin shop comes first: its Update must see a paid answer before the garage's Update,
			// which clears any store answer it finds.
			Shop shop = Kit.Obj("Shop").AddComponent<Shop>();
			shop.packCoins = (int[])PackCoins.Clone();

			GameObject shopCanvas = Kit.Canvas("ShopCanvas");
			Transform s = shopCanvas.transform;
			Text coins = Kit.Label("TotalCoins", s, "0");
			coins.rectTransform.anchoredPosition = new Vector2(380, 340);
			coins.fontSize = 30;
			Kit.Label("ShopHeading", s, "Coin shop").rectTransform.anchoredPosition = new Vector2(380, 270);
			for (int i = 1; i <= 4; i++)
				Kit.ListenerButton<ButtonResponder_Shop>("Pack" + i, s, 400, 270 - 70 * i, 200, 60, PackCoins[i - 1] + " coins").buttonNumber = i;
			Kit.ListenerButton<ButtonResponder_Shop>("ShopRemoveAds", s, 400, -80, 200, 60, "Remove ads").buttonNumber = 5;
			RestoreInApp restore = Kit.Obj("RestoreInApp", s).AddComponent<RestoreInApp>();
			Kit.UiButton("Restore", s, 400, -150, "Restore purchases", restore.ResorePurcheses);
			Kit.ListenerButton<ButtonResponder>("ShopBack", s, -430, 330, 140, 60, "Back").buttonNumber = 2;

			// The garage's UI Text parts: the label prefab that AKLabel copies beside itself, and the
			// rewarded-video offer of a locked car.
			GameObject garageCanvas = Kit.Canvas("GarageCanvas");
			Transform g = garageCanvas.transform;
			Text labelPrefab = Kit.Label("GarageLabel", g, "");
			labelPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 40);
			labelPrefab.gameObject.SetActive(false);
			GameObject video = Kit.Box("WatchVideo", g, -300, -200, 240, 50);
			video.AddComponent<Image>();
			Button watchVideo = video.AddComponent<Button>();
			Kit.Label("WatchVideoText", video.transform, "Watch video to unlock");

			// The turntable: VehicleDisplayRotation turns it on a horizontal drag (collider for the mouse).
			GameObject table = Kit.Obj("CarDisplay");
			table.SetActive(false);
			AudioSource source = table.AddComponent<AudioSource>();
			source.playOnAwake = false;
			BoxCollider collider = table.AddComponent<BoxCollider>();
			collider.size = new Vector3(6, 3, 6);
			VehicleDisplayRotation garage = table.AddComponent<VehicleDisplayRotation>();
			garage.totalCoinsLabel = coins;
			garage.closeSound = Kit.Clip("close");
			garage.cashSound = Kit.Clip("cash");
			garage.labelPrefab = labelPrefab.transform;
			garage.watchVideoButton = watchVideo;
			// Inspector values: the first car is on show with paint 1 and tyre 1 until the saved car is read.
			garage.currentlyDisplayedCar = 1;
			garage.currentColour = 1;
			garage.currentTyre = 1;

			Texture[] paints = Kit.Textures("paint", 8);
			Texture[] tyres = Kit.Textures("tyre", 8);
			garage.vehiclesArray = new Transform[Cars];
			garage.vehiclesReflectonArray = new Transform[Cars];
			for (int i = 1; i <= Cars; i++)
			{
				Transform reflection = Body("Car" + i + "Reflection", table.transform, -0.5f, "ReflectionWheels");
				reflection.localScale = new Vector3(1, -1, 1);
				Transform car = Body("Car" + i, table.transform, 0.5f, "Wheels");
				VehicleTextureLinks links = car.gameObject.AddComponent<VehicleTextureLinks>();
				links.reflection = reflection;
				links.reflectionWheels = reflection.GetChild(0);
				links.wheels = car.GetChild(0);
				links.textures = paints;
				links.tyres = tyres;
				garage.vehiclesArray[i - 1] = car;
				garage.vehiclesReflectonArray[i - 1] = reflection;
			}

			// The GUITexture screen: stat bars, tabs, paints, tyres and upgrades (hidden by moving the
			// group down while the car is locked), the lock group, navigation, the prompt and the dimmer.
			Transform gui = Kit.Obj("GarageGUI").transform;
			Transform features = Kit.Obj("FeaturesGroup", gui).transform;
			garage.featuresGroup = features;
			garage.speedBar = GuiTex("SpeedBar", features, 100, 230, 200, 16);
			garage.handlingBar = GuiTex("HandlingBar", features, 100, 200, 200, 16);
			garage.breakBar = GuiTex("BrakeBar", features, 100, 170, 200, 16);
			garage.speedMaxLine = GuiTex("SpeedMaxLine", features, 0, 228, 3, 20);
			garage.handlingMaxLine = GuiTex("HandlingMaxLine", features, 0, 198, 3, 20);
			garage.breakMaxLine = GuiTex("BrakeMaxLine", features, 0, 168, 3, 20);
			string[] upgrades = { "UpgradeSpeed", "UpgradeHandling", "UpgradeBrake" };
			for (int i = 1; i <= 3; i++)
				Zooming(GarageButton(upgrades[i - 1], features, 360, 260 - 30 * i, 80, 24, global::GarageButton.ButtonType.Upgrade, i, garage));
			garage.colourBorder = GuiTex("ColourBorder", features, 0, 0, 44, 44);
			garage.tyreBorder = GuiTex("TyreBorder", features, 0, 0, 44, 44);
			Glowing(GarageButton("PaintTab", features, 100, 120, 100, 30, global::GarageButton.ButtonType.PaintTab, 0, garage));
			Glowing(GarageButton("TyreTab", features, 210, 120, 100, 30, global::GarageButton.ButtonType.TyreTab, 0, garage));
			for (int i = 1; i <= 8; i++)
			{
				Zooming(GarageButton("Paint" + i, features, 50 + 48 * i, 65, 40, 40, global::GarageButton.ButtonType.Paint, i, garage));
				Zooming(GarageButton("Tyre" + i, features, 50 + 48 * i, 15, 40, 40, global::GarageButton.ButtonType.Tyre, i, garage));
			}

			Transform lockGroup = Kit.Obj("LockGroup", gui).transform;
			garage.lockGroup = lockGroup;
			GuiTex("Lock", lockGroup, 450, 300, 120, 120);
			garage.cashGuiOnLock = GuiTex("CashOnLock", lockGroup, 440, 200, 40, 40);
			Zooming(GarageButton("BuyCar", lockGroup, 430, 120, 160, 50, global::GarageButton.ButtonType.BuyCar, 0, garage));

			Glowing(GarageButton("PreviousCar", gui, 20, 350, 80, 80, global::GarageButton.ButtonType.PreviousCar, 0, garage));
			Glowing(GarageButton("NextCar", gui, 924, 350, 80, 80, global::GarageButton.ButtonType.NextCar, 0, garage));
			Glowing(GarageButton("GarageBack", gui, 20, 680, 120, 60, global::GarageButton.ButtonType.Back, 1, garage));

			Transform alert = Kit.Obj("AlertGroup", gui).transform;
			garage.alertGroup = alert;
			GuiTex("AlertBg", alert, 262, 234, 500, 300);
			garage.buyButton = AlertButton("AlertBuy", alert, 300, 260, StaticAlertGUI.ButtonType.Buy);
			garage.getcoinsButton = AlertButton("AlertGetCoins", alert, 300, 260, StaticAlertGUI.ButtonType.GetCoins);
			garage.cancelButton = AlertButton("AlertCancel", alert, 574, 260, StaticAlertGUI.ButtonType.Cancel);

			garage.purchaseBg = GuiTex("PurchaseBg", gui, 0, 0, 1024, 768).transform;
			garage.purchaseBg.gameObject.SetActive(false);

			// Switched on in this order: the canvases, then the turntable (its Start shows the first car
			// and makes the labels), then the camera that follows the car on show.
			shopCanvas.SetActive(true);
			garageCanvas.SetActive(true);
			table.SetActive(true);

			GameObject cam = Kit.Obj("GarageCamera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 2, -8);
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioListener>();
			cam.AddComponent<SmoothFollowCopy>();
		}

		// ---- helpers ----

		/// <summary>A car body (or its reflection) on the turntable with four wheels under a wheels object.</summary>
		static Transform Body(string name, Transform table, float y, string wheelsName)
		{
			GameObject body = Kit.Obj(name, table);
			body.transform.localPosition = new Vector3(0, y, 0);
			body.AddComponent<MeshRenderer>();
			Transform wheels = Kit.Obj(wheelsName, body.transform).transform;
			for (int i = 1; i <= 4; i++)
				Kit.Obj("Wheel" + i, wheels).AddComponent<MeshRenderer>();
			return body.transform;
		}

		/// <summary>A GUITexture at a pixel inset (screen pixels from the bottom-left corner).</summary>
		static GUITexture GuiTex(string name, Transform parent, float x, float y, float width, float height)
		{
			GUITexture tex = Kit.Obj(name, parent).AddComponent<GUITexture>();
			tex.texture = Kit.Tex(name);
			tex.pixelInset = new Rect(x, y, width, height);
			return tex;
		}

		static GUITexture GarageButton(string name, Transform parent, float x, float y, float width, float height, GarageButton.ButtonType type, int number, VehicleDisplayRotation garage)
		{
			GUITexture tex = GuiTex(name, parent, x, y, width, height);
			GarageButton button = tex.gameObject.AddComponent<GarageButton>();
			button.button = type;
			button.number = number;
			button.garage = garage;
			return tex;
		}

		static GUITexture AlertButton(string name, Transform parent, float x, float y, StaticAlertGUI.ButtonType type)
		{
			GUITexture tex = GuiTex(name, parent, x, y, 150, 50);
			tex.gameObject.AddComponent<StaticAlertGUI>().button = type;
			Glowing(tex);
			return tex;
		}

		/// <summary>Press zoom (ZoomingGUINew).</summary>
		static void Zooming(GUITexture tex)
		{
			tex.gameObject.AddComponent<ZoomingGUINew>();
		}

		/// <summary>Press glow (ZoomingGUIButtons).</summary>
		static void Glowing(GUITexture tex)
		{
			tex.gameObject.AddComponent<ZoomingGUIButtons>().glowTexture = Kit.Tex(tex.name + "Glow");
		}

	}
}
