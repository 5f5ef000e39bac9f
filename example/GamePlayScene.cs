// The start's builders of the race: the GamePlay scene (camera, cars, maps, HUD, controls, pause, crash alert, results) and the ThemeHolder_<level> scenes (road pieces and sky).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

namespace Example
{
	public static class GamePlayScene
	{
		public const int Levels = 8;
		const int Cars = 8;

		/// <summary>Opponent paints: OppTextureManager's textures, GamePlay's colors/colorNames (smashColor is 1-based into them).</summary>
		static readonly string[] PaintNames = { "Red", "Blue", "Green", "Yellow", "White", "Orange" };
		static readonly Color[] Paints = {
			new Color(0.9f, 0.1f, 0.1f, 1), new Color(0.1f, 0.3f, 1, 1), new Color(0.1f, 0.8f, 0.2f, 1),
			new Color(1, 0.9f, 0.1f, 1), Color.white, new Color(1, 0.5f, 0, 1)
		};

		/// <summary>The road: cars keep within minX..maxX, the roadside barriers (tag RoadObject) stand just outside.</summary>
		const float MinX = -6, MaxX = 6, BarrierX = 9, RoadPieceLength = 100;

		// ---- GamePlay ----

		public static void Build()
		{
			// The mode and level come from PlayerPrefs. When the scene is started straight away (nothing
			// chosen yet, as when it is played from the editor), it races Rally on level 1.
			DefaultPref("gameType");
			DefaultPref("selectedLevel");

			GameObject prefabs = Kit.Obj("GamePlayPrefabs");
			prefabs.SetActive(false);
			Transform p = prefabs.transform;

			// Roots are built inactive and switched on at the end in this order, which is the order of their
			// Awakes and Starts: CarSelector makes the player before GamePlay's Start reads it, and GamePlay's
			// Start hides the game-over canvas before RaceCompletedStats would start.
			List<GameObject> roots = new List<GameObject>();

			// The player's car (one per car number; mode 3 uses the police versions).
			GameObject selector = Root("CarSelector", roots);
			CarSelector carSelector = selector.AddComponent<CarSelector>();
			Transform coinEffect = Effect("CoinEffect", p);
			Transform fuelEffect = Effect("FuelEffect", p);
			Transform nitroEffect = Effect("NitroEffect", p);
			Transform dashEffect = Effect("DashEffect", p);
			Transform crashEffect = Effect("CrashEffect", p);
			Material blackMaterial = Mat("Black", Color.black);
			carSelector.carPrefabs = new Transform[Cars];
			carSelector.carPrefabsHP = new Transform[Cars];
			for (int i = 1; i <= Cars; i++)
			{
				carSelector.carPrefabs[i - 1] = PlayerCar("Car" + i, i, false, p, coinEffect, fuelEffect, nitroEffect, dashEffect, crashEffect, blackMaterial);
				carSelector.carPrefabsHP[i - 1] = PlayerCar("CopCar" + i, i, true, p, coinEffect, fuelEffect, nitroEffect, dashEffect, crashEffect, blackMaterial);
			}

			// The camera: GamePlay runs the race from here (it follows the player once the race starts).
			GameObject cameraObj = Root("Main Camera", roots);
			cameraObj.tag = "MainCamera";
			cameraObj.transform.position = new Vector3(0, 3.5f, -8);
			cameraObj.transform.eulerAngles = new Vector3(12, 0, 0);
			Camera camera = cameraObj.AddComponent<Camera>();
			camera.fieldOfView = 40;
			AudioListener listener = cameraObj.AddComponent<AudioListener>();
			cameraObj.AddComponent<CurvedWorld_Controller>();
			GamePlay game = cameraObj.AddComponent<GamePlay>();
			game.totalOpponents = 8;
			game.totalLaps = 1;
			game.totalCheckpoints = 3;
			game.minX = MinX;
			game.maxX = MaxX;
			game.colors = Paints;
			game.colorNames = PaintNames;
			game.targetIndicators = Kit.Textures("takedowns", 5);
			game.opponentPrefabs = new Transform[10];
			for (int i = 0; i < 8; i++)
				game.opponentPrefabs[i] = OpponentCar("Opponent" + (i + 1), p, dashEffect, crashEffect, blackMaterial);
			for (int i = 8; i < 10; i++)
				game.opponentPrefabs[i] = OpponentCar("Traffic" + (i - 7), p, dashEffect, crashEffect, blackMaterial);
			game.signBoardPrefab = Solid("SignBoard", p, Vector3.zero, new Color(1, 0.8f, 0, 1)).transform;
			game.checkpointPrefab = CheckpointGate(p);
			game.koLabelPrefab = KoLabel(p);
			game.winEffect = Effect("WinEffect", p);
			game.skyMaterial = Mat("Sky", Color.white);

			// The 3D props of the track.
			game.lapArch = Solid("LapArch", null, new Vector3(0, 0, 45), Color.white).transform;
			game.pointer = Solid("Pointer", null, new Vector3(0, 2, 0), Color.green).transform;
			game.opponentBackPointer = Solid("OpponentBackPointer", null, new Vector3(0, 1, 6), Color.red).transform;
			game.directionalLight = Kit.Obj("Directional Light").transform;
			game.directionalLight.eulerAngles = new Vector3(50, -30, 0);
			MeshRenderer signal = Solid("StartSignal", null, new Vector3(0, 5, 40), Color.red);

			// The HUD, first of the gameplay canvases (KO labels go on it).
			GameObject hud = Canvas("HUD", roots);
			Transform h = hud.transform;
			game.coinsCanvas = Kit.Box("CoinsCanvas", h, 400, 330, 180, 50).transform;
			Kit.Box("CoinsIcon", game.coinsCanvas, -60, 0, 40, 40).AddComponent<RawImage>().texture = Kit.Tex("coin");
			game.coinsText = Label("CoinsText", game.coinsCanvas, "0", 20, 0, 28);
			game.popUpLabel = Label("PopUpLabel", h, "", 0, 200, 40);
			game.positionPopUpLabel = Label("PositionPopUpLabel", h, "", 0, 40, 90);
			game.lapPopUpLabel = Label("LapPopUpLabel", h, "", 0, 130, 48);
			GradientOn(game.lapPopUpLabel, new Color32(255, 255, 255, 255), new Color32(255, 180, 0, 255));
			game.positionAlertBg = Kit.Box("PositionAlertBg", h, 0, 40, 160, 160).AddComponent<Image>();
			game.positionAlertBg.color = new Color(1, 0, 0, 0.4f);
			game.positionAlert = Kit.Box("PositionAlert", h, 0, 40, 140, 140).AddComponent<Image>();
			game.positionAlert.color = new Color(1, 0, 0, 0.8f);
			game.targetIndicator = Kit.Box("TargetIndicator", h, 0, 300, 300, 60).AddComponent<RawImage>();
			game.targetIndicator.texture = Kit.Tex("takedowns0");
			game.whiteAlertBg = Kit.Box("WhiteAlertBg", h, 0, 0, 1024, 768).AddComponent<Image>();
			UIFade flash = game.whiteAlertBg.gameObject.AddComponent<UIFade>();
			flash.duration = 0.7f;
			flash.shouldRotate = false;
			Meter<FuelBar>("Fuel", h, -300, 330, new Color(1, 0.6f, 0, 1));
			Meter<HealthBar>("Health", h, -300, 295, new Color(0.2f, 0.9f, 0.2f, 1));

			// The track map: the player's line on rankLineParent, the opponents' dots on the selected map.
			game.rankLineParent = Kit.Box("RankLineParent", h, -440, 0, 10, 300).AddComponent<Image>();
			game.rankLine = Kit.Box("RankLine", p, 0, 0, 20, 4).AddComponent<Image>();
			game.rankDot = Kit.Box("RankDot", p, 0, 0, 12, 12).AddComponent<Image>();
			GameObject maps = Kit.Box("Maps", h, -470, 0, 20, 300);
			MapSelecter mapSelecter = maps.AddComponent<MapSelecter>();
			// Pickup rows (coins, fuel cans, nitro) that GamePlay spreads evenly along the lap.
			Transform coins = PickUps("CoinRow", p, "Coin", "Coin", "Coin", "Coin", "Coin");
			Transform[] coinSets = { coins, PickUps("FuelRow", p, "Fuel", "Fuel"), coins, PickUps("NitroRow", p, "Nitro"), coins };
			mapSelecter.maps = new Transform[Levels];
			for (int level = 1; level <= Levels; level++)
				mapSelecter.maps[level - 1] = Map(level, maps.transform, coinSets);

			// The countdown (3, 2, 1, GO!) and the start light it turns green.
			Text countText = Label("CountDown", h, "", 0, 60, 120);
			GradientOn(countText, new Color32(192, 0, 0, 255), new Color32(64, 0, 0, 255));
			CountDown countDown = countText.gameObject.AddComponent<CountDown>();
			countDown.interval = 0.5f;
			countDown.maxValue = 3;
			countDown.signal = signal.transform;

			// Pause and the pause overlay (resume and remove ads; the kept promo canvas shows its banner at its pause anchor).
			GameObject overlay = Kit.Box("PauseOverlay", h, 0, 0, 1024, 768);
			overlay.AddComponent<Image>().color = new Color(0, 0, 0, 0.7f);
			GameObject pausePanel = Kit.Box("PausePanel", overlay.transform, 0, 60, 420, 300);
			pausePanel.AddComponent<RawImage>().texture = Kit.Tex("pausePanel");
			Label("PausedText", pausePanel.transform, "PAUSED", 0, 100, 48);
			ButtonResponderResume resume = Listener<ButtonResponderResume>("ResumeButton", pausePanel.transform, 0, 0, 220, 70, "Resume");
			resume.pauseAlert = pausePanel.transform;
			resume.blackBg = overlay.transform;
			resume.audioListener = listener;
			Listener<ButtonResponder_Shop>("PauseRemoveAds", pausePanel.transform, 0, -90, 220, 60, "Remove Ads").buttonNumber = 5;
			overlay.SetActive(false);
			ButtonResponderPause pause = Listener<ButtonResponderPause>("PauseButton", h, -460, 320, 80, 80, "II");
			pause.pauseAlert = pausePanel.transform;
			pause.blackBg = overlay.transform;
			pause.appear = Kit.Clip("appear");
			pause.audioListener = listener;

			// The driving controls, second gameplay canvas (after the camera, so a held button's input wins over
			// the keys GamePlay reads earlier in the frame).
			GameObject controls = Canvas("Controls", roots);
			Transform c = controls.transform;
			Listener<ButtonResponder_Controls>("Throttle", c, 420, -290, 140, 140, "GO").buttonNumber = 1;
			Listener<ButtonResponder_Controls>("SteerRight", c, -280, -300, 120, 120, ">").buttonNumber = 2;
			Listener<ButtonResponder_Controls>("SteerLeft", c, -420, -300, 120, 120, "<").buttonNumber = 3;
			Listener<ButtonResponder_Controls>("Nitro", c, 270, -300, 110, 110, "N2O").buttonNumber = 4;
			game.gamePlayCanvases = new Transform[] { h, c };

			// The crash alert: continue for coins, restart, level selection, get coins.
			GameObject crashCanvas = Canvas("CrashCanvas", roots);
			CrashedAlert crashed = crashCanvas.AddComponent<CrashedAlert>();
			GameObject crashAlert = Kit.Box("CrashAlert", crashCanvas.transform, 0, 0, 500, 400);
			crashAlert.AddComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f, 0.9f);
			Label("CrashedText", crashAlert.transform, "CRASHED!", 0, 150, 48);
			Label("ContinueFor", crashAlert.transform, "Continue for coins:", -40, 90, 24);
			crashed.coinsText = Label("ContinuePrice", crashAlert.transform, "", 130, 90, 24);
			crashed.continueButton = new Button[] { UiButton("CrashContinue", crashAlert.transform, 0, 20, "Continue", crashed.ContinueGame) };
			UiButton("CrashRestart", crashAlert.transform, 0, -50, "Restart", crashed.RestartGame);
			UiButton("CrashLevelSelection", crashAlert.transform, 0, -120, "Level Selection", crashed.LevelSelection);
			UiButton("CrashGetCoins", crashAlert.transform, 0, -190, "Get Coins", crashed.Getcoins);
			crashed.crashAlert = crashAlert;
			GameObject coinsAlert = Kit.Box("CoinsAlert", crashCanvas.transform, 0, 0, 400, 200);
			coinsAlert.AddComponent<Image>();
			Label("CoinsAlertText", coinsAlert.transform, "Not enough coins", 0, 0, 28);
			crashed.coinsAlert = coinsAlert;

			// The results: created last, so GamePlay's Start hides it before its own Start.
			game.gameOverCanvas = Results(roots, p).transform;

			foreach (GameObject root in roots)
				root.SetActive(true);
		}

		static void DefaultPref(string key)
		{
			if (PlayerPrefs.GetInt(key) == 0)
				PlayerPrefs.SetInt(key, 1);
		}

		/// <summary>A player car: body, inner car, effects, siren and the mode-4 blades with their own trigger.</summary>
		static Transform PlayerCar(string name, int number, bool cop, Transform prefabs, Transform coinEffect, Transform fuelEffect,
			Transform nitroEffect, Transform dashEffect, Transform crashEffect, Material blackMaterial)
		{
			GameObject car = Kit.Obj(name, prefabs);
			Trigger(car, new Vector3(0, 0.6f, 0), new Vector3(1.4f, 1.2f, 4));
			Transform inner = Kit.Obj("InnerCar", car.transform).transform;
			Material paint = Mat(name + "Paint", cop ? Color.white : Paints[(number - 1) % Paints.Length]);
			MeshRenderer body = Solid("Body", inner, new Vector3(0, 0.6f, 0), paint);
			MeshRenderer reflection = Solid("ReflectionBody", inner, new Vector3(0, 0.6f, 0), paint);
			Transform siren = Solid("Siren", inner, new Vector3(0, 1.4f, 0), Color.blue).transform;

			Player player = car.AddComponent<Player>();
			player.number = number;
			player.body = body.transform;
			player.innerCar = inner;
			player.coinEffectPrefab = coinEffect;
			player.fuelEffectPrefab = fuelEffect;
			player.nitroEffectPrefab = nitroEffect;
			player.dashEffectPrefab = dashEffect;
			player.crashEffect = crashEffect;
			player.leavesRight = Particles("LeavesRight", car.transform, new Vector3(1, 0.2f, -1.5f));
			player.leavesLeft = Particles("LeavesLeft", car.transform, new Vector3(-1, 0.2f, -1.5f));
			player.dustRight = Particles("DustRight", car.transform, new Vector3(0.8f, 0.1f, -2));
			player.dustLeft = Particles("DustLeft", car.transform, new Vector3(-0.8f, 0.1f, -2));
			player.nitroEffect = Particles("Nitro", car.transform, new Vector3(0, 0.5f, -2.2f)).transform;
			player.speedLineEffect = Particles("SpeedLines", car.transform, new Vector3(0, 1, 6));
			player.carEffect = Kit.Clip("carEngine");
			player.sirenEffect = Kit.Clip("siren");
			player.blackMaterial = blackMaterial;

			// The blades reach further ahead than the body, so they strike before the car rams.
			GameObject blades = Kit.Obj("Blades", car.transform);
			Solid("BladeMesh", blades.transform, new Vector3(0, 0.5f, 2.8f), Color.gray);
			Trigger(blades, new Vector3(0, 0.5f, 2.8f), new Vector3(3.6f, 1, 2));
			blades.AddComponent<Blades>();
			player.blades = blades.transform;

			VehicleTexture texture = car.AddComponent<VehicleTexture>();
			texture.body = body;
			texture.reflectionBody = reflection;
			texture.mat = paint;
			texture.siren = siren;
			texture.blades = blades.transform;
			texture.normaTexture = Kit.Tex(name + "Texture");
			texture.copTexture = Kit.Tex("copTexture");

			// The lean clips "LEFT" and "RIGHT" that AnimationPlaying drives.
			car.AddComponent<Animation>();
			car.AddComponent<AnimationPlaying>();
			return car.transform;
		}

		/// <summary>An opponent: paint, pointer and health bar (modes 3 and 4), the roll when wrecked.</summary>
		static Transform OpponentCar(string name, Transform prefabs, Transform dashEffect, Transform crashEffect, Material blackMaterial)
		{
			GameObject car = Kit.Obj(name, prefabs);
			Trigger(car, new Vector3(0, 0.6f, 0), new Vector3(1.4f, 1.2f, 4));
			Transform center = Kit.Obj("Center", car.transform).transform;
			Material paint = Mat(name + "Paint", Color.white);
			MeshRenderer body = Solid("Body", center, new Vector3(0, 0.6f, 0), paint);
			Transform shadow = Solid("Shadow", car.transform, new Vector3(0, 0.01f, 0), Color.black).transform;
			Transform pointer = Solid("Pointer", car.transform, new Vector3(0, 2.5f, 0), Color.green).transform;
			GameObject healthHolder = Kit.Obj("HealthBarHolder", car.transform);
			healthHolder.transform.localPosition = new Vector3(0, 2, 0);
			Transform healthBar = Solid("HealthBar", healthHolder.transform, Vector3.zero, Color.red).transform;

			Opponent opponent = car.AddComponent<Opponent>();
			opponent.body = body.transform;
			opponent.center = center;
			opponent.shadow = shadow;
			opponent.pointer = pointer;
			opponent.healthBar = healthBar;
			opponent.dashEffectPrefab = dashEffect;
			opponent.crashEffect = crashEffect;
			opponent.blackMaterial = blackMaterial;
			opponent.actualMaterial = paint;

			OppTextureManager textures = car.AddComponent<OppTextureManager>();
			textures.body = body;
			textures.textures = new Texture[PaintNames.Length];
			for (int i = 0; i < PaintNames.Length; i++)
				textures.textures[i] = Kit.Tex("car" + PaintNames[i]);
			car.AddComponent<RollOn>();
			return car.transform;
		}

		/// <summary>A checkpoint of the Knock-Out race: the gate (tag Checkpoint, its first child the board) spans the road.</summary>
		static Transform CheckpointGate(Transform prefabs)
		{
			GameObject checkpoint = Kit.Obj("Checkpoint", prefabs);
			GameObject gate = Kit.Obj("Gate", checkpoint.transform);
			gate.tag = "Checkpoint";
			Trigger(gate, Vector3.zero, new Vector3(15, 5, 2));
			MeshRenderer board = Solid("Board", gate.transform, new Vector3(0, 2, 0), Color.red);
			checkpoint.AddComponent<Checkpoint>().checkpointBoard = board;
			return checkpoint.transform;
		}

		/// <summary>The floating "knocked-out" label: rises and fades away.</summary>
		static Transform KoLabel(Transform prefabs)
		{
			Text label = Label("KOLabel", prefabs, "knocked-out", 0, 0, 36);
			UIFade fade = label.gameObject.AddComponent<UIFade>();
			fade.duration = 2;
			fade.shouldRotate = false;
			return label.transform;
		}

		/// <summary>A row of pickups along the road's centre, each tagged Coin, Fuel or Nitro (only rows of coins count towards the coin total).</summary>
		static Transform PickUps(string name, Transform prefabs, params string[] tags)
		{
			GameObject row = Kit.Obj(name, prefabs);
			for (int i = 0; i < tags.Length; i++)
			{
				Color colour = tags[i] == "Coin" ? new Color(1, 0.85f, 0, 1) : tags[i] == "Fuel" ? Color.red : Color.cyan;
				GameObject item = Solid(tags[i], row.transform, new Vector3(0, 0, i * 6), colour).gameObject;
				item.tag = tags[i];
				Trigger(item, new Vector3(0, 0.9f, 0), new Vector3(1.5f, 1.5f, 2));
			}
			row.AddComponent<PickUpItem>();
			return row.transform;
		}

		/// <summary>A level's map: the on-screen track strip with the level's length, speed, pickups, smash target and bends.</summary>
		static Transform Map(int level, Transform parent, Transform[] coinSets)
		{
			GameObject map = Kit.Box("Map" + level, parent, 0, 0, 20, 300);
			map.AddComponent<RawImage>().texture = Kit.Tex("trackMap" + level);
			MapManager manager = map.AddComponent<MapManager>();
			// A whole number of road cycles (4 pieces of 100): 2000 on levels 1-2; from level 3 on, longer than a full
			// tank lasts (105 fuel at 0.01 a unit, then a coast), so only a car that takes the fuel cans reaches the line.
			manager.trackLength = level <= 2 ? 2000 : 11600 + 400 * ((level - 3) / 2);
			manager.levelPlayerSpeed = 24 + level;
			manager.coinSets = coinSets;
			manager.smashColor = 1 + (level - 1) % PaintNames.Length;
			manager.smashCount = 3 + level / 2;
			// A pair of short bends (one way, then back) midway between each two pickup rows, which sit at
			// sixths of the lap; bends repeat every lap.
			int pairs = coinSets.Length;
			manager.bendStartDistances = new float[pairs * 2];
			manager.bendEndDistances = new float[pairs * 2];
			manager.bendAngles = new float[pairs * 2];
			for (int i = 0; i < pairs; i++)
			{
				float start = Mathf.Round((i + 0.5f) * manager.trackLength / (pairs + 1)) - 65;
				float angle = (i + level) % 2 == 0 ? -40 : 40;
				manager.bendStartDistances[2 * i] = start;
				manager.bendEndDistances[2 * i] = start + 50;
				manager.bendAngles[2 * i] = angle;
				manager.bendStartDistances[2 * i + 1] = start + 80;
				manager.bendEndDistances[2 * i + 1] = start + 130;
				manager.bendAngles[2 * i + 1] = -angle;
			}
			map.SetActive(false);
			return map.transform;
		}

		/// <summary>The results canvas (RaceCompletedStats): badge, four stats boxes, coins flying, Next/Restart/Menu.</summary>
		static GameObject Results(List<GameObject> roots, Transform prefabs)
		{
			GameObject canvas = Canvas("GameOverCanvas", roots);
			Transform r = canvas.transform;
			RaceCompletedStats stats = canvas.AddComponent<RaceCompletedStats>();
			stats.background222 = Kit.Box("Background222", r, 0, 0, 1024, 768).AddComponent<Image>();
			stats.background222.color = new Color(0, 0, 0, 0.3f);
			stats.background = Kit.Box("Background", r, 0, 0, 1024, 768).AddComponent<RawImage>();
			stats.background.texture = Kit.Tex("resultsBackground");
			stats.headingLabel = Label("HeadingLabel", r, "Results", 0, 330, 44);
			GradientOn(stats.headingLabel, new Color32(255, 230, 0, 255), new Color32(255, 120, 0, 255));
			stats.totalCoinsLabel = Label("TotalCoinsLabel", r, "", 440, 330, 28);
			GameObject badge = Kit.Box("Badge", r, 0, 60, 260, 260);
			stats.badge = badge.transform;
			badge.AddComponent<RawImage>();
			stats.positionLabel = Label("PositionLabel", r, "", 0, 60, 90);
			stats.suffixLabel = Label("SuffixLabel", r, "th", 70, 90, 40);
			stats.bestStarIcon = Kit.Box("BestStar", r, 250, 200, 60, 60).transform;
			stats.bestStarIcon.gameObject.AddComponent<RawImage>().texture = Kit.Tex("bestStar");

			stats.statsBoxes = new Transform[4];
			stats.coinIcons = new Transform[5];
			stats.coinIcons[4] = Kit.Box("WalletIcon", r, 380, 330, 40, 40).transform;
			stats.coinIcons[4].gameObject.AddComponent<RawImage>().texture = Kit.Tex("wallet");
			string[] boxNames = { "ScoreBox", "PlaceBox", "CoinsBox", "FuelBox" };
			for (int i = 0; i < 4; i++)
			{
				GameObject box = Kit.Box(boxNames[i], r, 0, 200 - i * 90, 700, 80);
				box.AddComponent<Image>().color = new Color(0, 0, 0, 0.6f);
				stats.statsBoxes[i] = box.transform;
				stats.coinIcons[i] = Kit.Box(boxNames[i] + "Coin", box.transform, 300, 0, 40, 40).transform;
				stats.coinIcons[i].gameObject.AddComponent<RawImage>().texture = Kit.Tex("coin");
			}
			Transform scoreBox = stats.statsBoxes[0], placeBox = stats.statsBoxes[1], coinsBox = stats.statsBoxes[2], fuelBox = stats.statsBoxes[3];
			stats.smallBadge = Kit.Box("SmallBadge", scoreBox, -300, 0, 60, 60).AddComponent<RawImage>();
			stats.smallPositionLabel = Label("SmallPositionLabel", scoreBox, "", -130, 0, 24);
			stats.mainScore = Label("MainScore", scoreBox, "0", 120, 0, 36);
			stats.mainScoreMaximum = Label("MainScoreMaximum", scoreBox, "", 220, 0, 24);
			Label("PlaceText", placeBox, "Position", -200, 0, 28);
			stats.score_1 = Label("Score1", placeBox, "0", 120, 0, 32);
			stats.scoreMaximum_1 = Label("ScoreMaximum1", placeBox, "", 220, 0, 24);
			Label("CoinsText", coinsBox, "Coins", -200, 0, 28);
			stats.coinsBar = Bar("CoinsBar", coinsBox, -40, 0, new Color(1, 0.85f, 0, 1));
			stats.score_2 = Label("Score2", coinsBox, "0", 120, 0, 32);
			stats.scoreMaximum_2 = Label("ScoreMaximum2", coinsBox, "", 220, 0, 24);
			stats.thirdIcon = Kit.Box("ThirdIcon", fuelBox, -300, 0, 50, 50).AddComponent<RawImage>();
			stats.thirdIcon.texture = Kit.Tex("fuelCan");
			Label("FuelText", fuelBox, "Fuel / Time", -200, 0, 28);
			stats.fuelBarBg = Kit.Box("FuelBarBg", fuelBox, -40, 0, 200, 24).AddComponent<Image>();
			stats.fuelBar = Bar("FuelBar", fuelBox, -40, 0, new Color(1, 0.5f, 0, 1));
			stats.score_3 = Label("Score3", fuelBox, "0", 120, 0, 32);

			stats.buttons = new Transform[3];
			ButtonResponder next = Listener<ButtonResponder>("ResultsNext", r, 250, -310, 180, 70, "Next");
			next.buttonNumber = 1;
			ButtonResponder restart = Listener<ButtonResponder>("ResultsRestart", r, 0, -310, 180, 70, "Restart");
			restart.buttonNumber = 3;
			ButtonResponder menu = Listener<ButtonResponder>("ResultsMenu", r, -250, -310, 180, 70, "Menu");
			menu.buttonNumber = 2;
			stats.buttons[0] = next.transform;
			stats.buttons[1] = restart.transform;
			stats.buttons[2] = menu.transform;

			stats.starPrefab = Kit.Box("Star", prefabs, 0, 0, 20, 20).transform;
			stats.starPrefab.gameObject.AddComponent<RawImage>().texture = Kit.Tex("star");
			stats.coinPrefab = Kit.Box("FlyingCoin", prefabs, 0, 0, 30, 30).transform;
			stats.coinPrefab.gameObject.AddComponent<RawImage>().texture = Kit.Tex("coin");
			stats.starColors = new Color[] { new Color(1, 0.85f, 0, 1), new Color(0.8f, 0.8f, 0.85f, 1), new Color(0.8f, 0.5f, 0.2f, 1) };
			stats.positionNames = new string[] { "Winner", "Runner-up", "Third place" };
			stats.positionIcons = Kit.Textures("positionBadge", 4);
			stats.clock = Kit.Tex("clock");
			stats.secondsBar = Sprite.Create(Kit.Tex("secondsBar"), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
			return canvas;
		}

		// ---- ThemeHolder_<level> ----

		/// <summary>The level's theme, loaded additively by GamePlay's Awake: four road pieces (a cycle) and the sky.</summary>
		public static void BuildThemeHolder(int level)
		{
			GameObject holder = Kit.Obj("ThemeHolder");
			holder.SetActive(false);
			GameObject roads = Kit.Obj("RoadPrefabs", holder.transform);
			roads.SetActive(false);
			ThemeHolder theme = holder.AddComponent<ThemeHolder>();
			theme.skyTexture = Kit.Tex("sky" + level);
			theme.roadPrefabs = new Transform[4];
			for (int i = 0; i < 4; i++)
				theme.roadPrefabs[i] = RoadPiece("Road" + level + "_" + (i + 1), roads.transform, level);
			holder.SetActive(true);
		}

		/// <summary>A road piece: its collider gives the length; barriers (tag RoadObject) line both sides.</summary>
		static Transform RoadPiece(string name, Transform parent, int level)
		{
			GameObject road = Kit.Obj(name, parent);
			BoxCollider ground = road.AddComponent<BoxCollider>();
			ground.center = new Vector3(0, -0.5f, 0);
			ground.size = new Vector3(2 * BarrierX + 6, 0.2f, RoadPieceLength);
			Solid("Tarmac", road.transform, Vector3.zero, new Color(0.25f, 0.25f, 0.28f, 1));
			for (int side = -1; side <= 1; side += 2)
			{
				GameObject barrier = Solid(side < 0 ? "BarrierLeft" : "BarrierRight", road.transform, new Vector3(side * BarrierX, 0, 0), Color.gray).gameObject;
				barrier.tag = "RoadObject";
				Trigger(barrier, new Vector3(0, 1, 0), new Vector3(2, 2, RoadPieceLength));
				Solid(side < 0 ? "TreesLeft" : "TreesRight", road.transform, new Vector3(side * (BarrierX + 5), 0, 0), new Color(0.1f, 0.5f, 0.1f, 1));
			}
			return road.transform;
		}

		// ---- helpers ----

		/// <summary>An inactive root object, switched on with the others at the end of Build.</summary>
		static GameObject Root(string name, List<GameObject> roots)
		{
			GameObject go = Kit.Obj(name);
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		/// <summary>A root UI object centred on the screen (children's positions are screen pixels).</summary>
		static GameObject Canvas(string name, List<GameObject> roots)
		{
			GameObject canvas = Kit.Canvas(name);
			roots.Add(canvas);
			return canvas;
		}

		static Text Label(string name, Transform parent, string text, float x, float y, int size)
		{
			Text label = Kit.Label(name, parent, text);
			label.rectTransform.anchoredPosition = new Vector2(x, y);
			label.rectTransform.sizeDelta = new Vector2(Mathf.Max(200, text.Length * size), size * 1.5f);
			label.fontSize = size;
			return label;
		}

		static void GradientOn(Text label, Color32 top, Color32 bottom)
		{
			Gradient gradient = label.gameObject.AddComponent<Gradient>();
			gradient.topColor = top;
			gradient.bottomColor = bottom;
		}

		/// <summary>A bar (filled Image) with a label-less background: FuelBar/HealthBar hide its parent in modes 3 and 4.</summary>
		static void Meter<T>(string name, Transform parent, float x, float y, Color colour) where T : MonoBehaviour
		{
			GameObject meter = Kit.Box(name + "Meter", parent, x, y, 200, 24);
			meter.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
			Label(name + "Label", meter.transform, name, -150, 0, 20);
			Image bar = Bar(name + "Bar", meter.transform, 0, 0, colour);
			bar.gameObject.AddComponent<T>();
		}

		static Image Bar(string name, Transform parent, float x, float y, Color colour)
		{
			Image bar = Kit.Box(name, parent, x, y, 200, 24).AddComponent<Image>();
			bar.color = colour;
			bar.fillAmount = 1;
			return bar;
		}

		/// <summary>A ButtonListener button (the race's own buttons): a picture, a label and its script.</summary>
		static T Listener<T>(string name, Transform parent, float x, float y, float width, float height, string text) where T : ButtonListener
		{
			GameObject go = Kit.Box(name, parent, x, y, width, height);
			go.AddComponent<RawImage>().texture = Kit.Tex(name);
			Label(name + "Text", go.transform, text, 0, 0, 24);
			return go.AddComponent<T>();
		}

		/// <summary>A UI Button with a label and its onClick listener.</summary>
		static Button UiButton(string name, Transform parent, float x, float y, string text, UnityAction action)
		{
			GameObject go = Kit.Box(name, parent, x, y, 260, 56);
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			button.onClick.AddListener(action);
			Label(name + "Text", go.transform, text, 0, 0, 24);
			return button;
		}

		static Material Mat(string name, Color colour)
		{
			Material material = new Material();
			material.name = name;
			material.color = colour;
			return material;
		}

		/// <summary>A visible 3D part: an object with a MeshRenderer (placeholder mesh) at a local position.</summary>
		static MeshRenderer Solid(string name, Transform parent, Vector3 localPosition, Material material)
		{
			GameObject go = Kit.Obj(name, parent);
			go.transform.localPosition = localPosition;
			MeshRenderer renderer = go.AddComponent<MeshRenderer>();
			renderer.material = material;
			return renderer;
		}

		static MeshRenderer Solid(string name, Transform parent, Vector3 localPosition, Color colour)
		{
			return Solid(name, parent, localPosition, Mat(name, colour));
		}

		static BoxCollider Trigger(GameObject go, Vector3 center, Vector3 size)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
			box.isTrigger = true;
			return box;
		}

		static ParticleSystem Particles(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Kit.Obj(name, parent);
			go.transform.localPosition = localPosition;
			return go.AddComponent<ParticleSystem>();
		}

		/// <summary>A particle effect prefab (a burst left where it was made).</summary>
		static Transform Effect(string name, Transform prefabs)
		{
			return Particles(name, prefabs, Vector3.zero).transform;
		}

	}
}
