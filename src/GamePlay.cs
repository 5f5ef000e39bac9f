using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using VacuumShaders.CurvedWorld;

public class GamePlay : MonoBehaviour {

	public bool isRemote;

	public enum CONTROLS_TYPE {Touch, Tilt};
	public enum LEVEL_TYPE {COUNTDOWN, TIME_TRIAL_COUNTUP, POINT};
	public CONTROLS_TYPE control_type = CONTROLS_TYPE.Tilt;

	public bool animateCamera = true;
	public bool rotateCamera = true;

	public int lapLength;
	public int totalOpponents;
	public int totalLaps;
	public int totalCheckpoints;
	public float minX;
	public float maxX;
	public float bendStartDistance;
	public float bendEndDistance;
	public float bend;
	public float hillStartDistance;
	public float hillEndDistance;
	public float hill;
	public Color[] colors;
	public string[] colorNames;
		
	// Don't set these.
	[HideInInspector]
	public float inputVertical;
	[HideInInspector]
	public float inputHorizontal;
	[HideInInspector]
	public float inputRLButtons;
	[HideInInspector]
	public float bendAngle;
	[HideInInspector]
	public float gameTime;
	[HideInInspector]
	public float fuel;
	[HideInInspector]
	public float health;
	[HideInInspector]
	public float actualHealth;
	[HideInInspector]
	public GameObject opponentsParent;
	[HideInInspector]
	public GameObject signBoardsParent;
	[HideInInspector]
	public int nextLapEnd;
	[HideInInspector]
	public int targetLap;
	[HideInInspector]
	public int raceStatus;		// 0: initialised, 1: countdown and race, 2: stop
	[HideInInspector]
	public int roadBlockNumber;
	[HideInInspector]
	public int coinsCollected;
	[HideInInspector]
	public int isPaused;
	[HideInInspector]
	public float nitro;
	[HideInInspector]
	public float handlingMultiplier;
	[HideInInspector]
	public float brakeMultiplier;
	[HideInInspector]
	public float levelSpeed;
	[HideInInspector]
	public int nitroCount;
	[HideInInspector]
	public int totalCoins;
	[HideInInspector]
	public int currentLevel;
	[HideInInspector]
	public int previousRank;
	[HideInInspector]
	public int previousLap;
	[HideInInspector]
	public int knockOutFlag;
	[HideInInspector]
	public int gameType;
	[HideInInspector]
	public int toBeDestroyed;
	[HideInInspector]
	public int totalDestroyed;
	[HideInInspector]
	public int targetColor;
	[HideInInspector]
	public int oppSpawnFlag;
	[HideInInspector]
	public int opponentsTakenDown;
	[HideInInspector]
	public int speedFlag;
	[HideInInspector]
	public int extraOpponents;
	[HideInInspector]
	public int inputFlag;
    [HideInInspector]
    public int winFlag;
	[HideInInspector]
	public Transform targetOpponent;

	public static GamePlay agent;
	public static Player player;
	[HideInInspector]
	public CurvedWorld_Controller controller;
	public Text popUpLabel;
	public Text positionPopUpLabel;
	public Text lapPopUpLabel;
	public Image positionAlert;
	public Image positionAlertBg;
	public Transform opponentBackPointer;
	public RawImage targetIndicator;
	public Texture[] targetIndicators;
	public Image whiteAlertBg;
	public Transform[] roadPrefabs;
	public Texture[] skyTextures;
	public Transform playerPrefab;
	public Transform[] opponentPrefabs;
	public Transform signBoardPrefab;
	public Transform checkpointPrefab;
	public Transform koLabelPrefab;
	public Transform pointer;
	public Image rankLineParent;
	public Image rankLine;
	public Image rankDot;
	public Transform lapArch;
	public Material skyMaterial;
	public Transform winEffect;

	private Transform road_111;
	private Transform road_222;
	private Transform road_333;
	public Text coinsText;
	[HideInInspector]
	public int gamePlayCoins;
	public Transform[] gamePlayCanvases;
	public Transform gameOverCanvas;
    public Transform directionalLight;

	public Transform coinsCanvas;

	Vector3 lapPopUpLabelScale;

	void Awake () {
        ActiveCoinsImage(false);
		Application.targetFrameRate = 60;

		currentLevel = PlayerPrefs.GetInt ("selectedLevel");
		print ("currentLevel " + currentLevel);
		// The theme scene is loaded additively so that ThemeHolder.agent exists before Start reads
		// its road prefabs and sky.
		SceneManager.LoadScene("ThemeHolder_" + currentLevel, LoadSceneMode.Additive);
		if (PlayerPrefs.GetInt ("ControlsType") == 1) {
			control_type = CONTROLS_TYPE.Tilt;
		} else {
			control_type = CONTROLS_TYPE.Touch;
		}
		gameType = PlayerPrefs.GetInt ("gameType");
		// Only mode 2 keeps the checkpoint count set in the inspector.
		if (gameType != 2) {
			totalCheckpoints = 0;
		}
		agent = this;
		raceStatus = 0;
		isPaused = 0;
		controller =
			GetComponent<CurvedWorld_Controller> ();
		opponentsParent = new GameObject ("Opponents");
		signBoardsParent = new GameObject ("SignBoards");
		popUpLabel.text = "Level " + PlayerPrefs.GetInt ("selectedLevel");
		whiteAlertBg.gameObject.SetActive (false);
		StartCoroutine (hidePopUpLabel());
		OppTextureManager.textureNumber = 0;
		gamePlayCoins = PlayerPrefs.GetInt ("totalCoins", 0);
		coinsText.text = gamePlayCoins.ToString ();
	}

	IEnumerator hidePopUpLabel () {
		yield return new WaitForSeconds (3.5f);
		popUpLabel.gameObject.SetActive (false);
	}

	void Start () {
		lapPopUpLabelScale = lapPopUpLabel.transform.localScale;
		if (gameType == 1) {
			totalLaps = 1;
			targetIndicator.gameObject.SetActive (false);
			opponentBackPointer.gameObject.SetActive (false);
		}
		if (gameType == 2) {
			totalLaps = 1;
			targetIndicator.gameObject.SetActive (false);
			opponentBackPointer.gameObject.SetActive (false);
		}
		if (gameType == 3) {
			totalLaps = 100;
			totalOpponents = 5;
			extraOpponents = 2;
			gameTime = 300f;
			lapPopUpLabel.gameObject.SetActive (false);
			agent.raceStatus = 1;
			animateCamera = false;
			StartCoroutine (enableSpawningOpponents ());
			lapArch.gameObject.SetActive (false);
			lapPopUpLabel.fontSize = (int)(lapPopUpLabel.fontSize * 0.75f);
		}
		if (gameType == 4) {
			totalLaps = 100;
			totalOpponents = 10;
			toBeDestroyed = MapManager.agent.smashCount;
			totalDestroyed = 0;
			targetColor = MapManager.agent.smashColor;
			gameTime = toBeDestroyed * 20;
			agent.raceStatus = 1;
			animateCamera = false;
			targetIndicator.gameObject.SetActive (false);
			opponentBackPointer.gameObject.SetActive (false);
			lapArch.gameObject.SetActive (false);
			lapPopUpLabel.fontSize = (int)(lapPopUpLabel.fontSize * 0.75f);
			lapPopUpLabel.transform.GetComponent<Gradient>().enabled = false;
			StartCoroutine (showSmashedPopUp ());
			handlingMultiplier *= 2f;
		}
		// This default is only a fallback, because the lap length is recomputed from the track
		// length further down.
		if (lapLength == 0) {
			lapLength = 5000;
		}

		targetLap = 0;

		fuel = 105f;
		health = 10f;
		actualHealth = health;

		int i;
		for (i = 0; i < gamePlayCanvases.Length; i++) {
			gamePlayCanvases[i].gameObject.SetActive (true);
		}
		gameOverCanvas.gameObject.SetActive (false);

		skyMaterial.mainTextureOffset = new Vector2 (0, skyMaterial.mainTextureOffset.y);
		skyMaterial.mainTexture = ThemeHolder.agent.skyTexture;
		// Road pieces are a ring of three: road_111 sits at the lap arch, road_222 sits just ahead
		// of it, and road_333 sits just behind it, using the last prefab. The 0.3 overlaps hide
		// seams between pieces.
		road_111 =
			Instantiate (
				ThemeHolder.agent.roadPrefabs [roadBlockNumber++],
				new Vector3 (0, 0, 0),
				Quaternion.identity) as Transform;
		road_111.position = new Vector3 (0, 0, 0);
		// The length is cast to int before multiplying, so a prefab of length 99.9 counts as 99.
		// If this product is 0, the modulo and the division on the next lines throw.
		int singlePathLength = ThemeHolder.agent.roadPrefabs.Length * (int)road_111.GetComponent<Collider> ().bounds.size.z;
		int remainPath = MapManager.agent.trackLength % singlePathLength;
		levelSpeed = MapManager.agent.levelPlayerSpeed;
		// Rounds the requested track length to a whole number of road-prefab cycles, rounding up
		// when the remainder is more than half a cycle. Example: with 4 prefabs of length 100, one
		// cycle is 400; a track length of 1300 leaves a remainder of 100, so the lap is 1200,
		// while 1400 leaves 200, which is not more than 200, so the lap is also 1200.
		lapLength = singlePathLength * (MapManager.agent.trackLength / singlePathLength + (remainPath > singlePathLength / 2 ? 1 : 0));
		nextLapEnd = lapLength;
		// Centres the first piece so that its near edge lines up with the lap arch.
		road_111.position = new Vector3 (0, 0, lapArch.position.z + road_111.GetComponent<Collider> ().bounds.size.z / 2f);
		road_222 =
			Instantiate (
				ThemeHolder.agent.roadPrefabs [roadBlockNumber++],
				new Vector3 (0, 0, 0),
				Quaternion.identity) as Transform;
		road_222.position =
			new Vector3 (
				road_111.position.x,
				road_111.position.y,
				-0.3f + road_111.position.z + road_111.GetComponent<Collider> ().bounds.size.z);
		// The behind piece uses the last prefab rather than roadBlockNumber, so the cycle still
		// continues in order from index 2.
		road_333 =
			Instantiate (
				ThemeHolder.agent.roadPrefabs [ThemeHolder.agent.roadPrefabs.Length - 1],
				new Vector3 (0, 0, 0),
				Quaternion.identity) as Transform;
		road_333.position =
			new Vector3 (
				road_111.position.x,
				road_111.position.y,
				0.3f + road_111.position.z - road_333.GetComponent<Collider> ().bounds.size.z);

		int x = 1;
		int z = 10;
		// Opponents are placed on a grid of four lanes 3 units apart, starting at x = -4.5, with a
		// new row 15 units further ahead after every fourth car. Entries beyond totalOpponents are
		// extra traffic, drawn from prefab index 8 upward, and are marked as type 1.
		for (i = 1; i <= totalOpponents + extraOpponents; i++) {
			int rType = Random.Range (0, 8);
			if (i > totalOpponents) {
				rType = Random.Range (8, opponentPrefabs.Length);
			}
			Transform opponent =
				Instantiate (
					opponentPrefabs [rType],
					new Vector3 (-7.5f + x * 3, 0, z),
					Quaternion.identity) as Transform;
			opponent.parent = opponentsParent.transform;
			x++;
			if (i % 4 == 0) {
				z += 15;
				x = 1;
			}
			Opponent opp = opponent.GetComponent<Opponent> ();
			// Speed bands grow with spawn order, so later rows are faster. For example, with
			// totalOpponents of 8, cars 1 to 3 fall in 0.65 to 0.75, cars 4 and 5 in 0.75 to 0.85,
			// and cars 6 and up in 0.85 to 0.95. The first band needs i below totalOpponents / 4
			// using integer division, so it only applies when totalOpponents is at least 8.
			float baseSpd = levelSpeed / 17.5f;
			opp.maxSpeed = baseSpd * Random.Range (0.55f, 0.9f);
			if (i < totalOpponents / 4) {
				opp.maxSpeed = baseSpd * Random.Range (0.55f, 0.65f);
			} else if (i < totalOpponents / 2) {
				opp.maxSpeed = baseSpd * Random.Range (0.65f, 0.75f);
			} else if (i < totalOpponents * 0.75f) {
				opp.maxSpeed = baseSpd * Random.Range (0.75f, 0.85f);
			} else {
				opp.maxSpeed = baseSpd * Random.Range (0.85f, 0.95f);
			}
			if (gameType == 1 || gameType == 2) {
				opp.acceleration = opp.maxSpeed * 0.003f;
			}
			// In takedown mode, every opponent is tuned relative to the static player, so player
			// must already be set before Start runs.
			if (gameType == 3) {
				opp.maxSpeed = player.maxSpeed * 0.95f;
				opp.acceleration = player.acceleration;
				player.speed.z = player.maxSpeed * 0.5f;
			}
			if (i > totalOpponents) {
				opp.type = 1;
			}

			// on screen ranking system
			Image rankDot = (Image)Instantiate (this.rankDot);
			rankDot.transform.SetParent (MapManager.agent.transform, false);
			rankDot.rectTransform.anchoredPosition = new Vector2 (0, 0);
			opp.rankDot = rankDot;
			// Smash cars start between 100 and 550 units ahead. currDistance is set to the same
			// gap so that rank and distance tracking agree with the new position.
			if (gameType == 4) {
				opp.maxSpeed = player.maxSpeed * Random.Range (0.5f, 0.7f);
				opp.acceleration = opp.maxSpeed * 0.0015f;
				opp.rankDot.gameObject.SetActive (false);
				int gap = Random.Range (100, 550);
				opp.transform.position =
					new Vector3 (opp.transform.position.x, opp.transform.position.y, opp.transform.position.z + gap);
				opp.currDistance = gap;
			}
		}
		Image rankLine = (Image)Instantiate (this.rankLine);
		rankLine.transform.SetParent (this.rankLineParent.transform);
		player.rankLine = rankLine;
		rankLine.rectTransform.anchoredPosition = new Vector2 (5, -300);
		rankLine.rectTransform.sizeDelta =
			new Vector2 (rankLine.rectTransform.sizeDelta.x * 2, rankLine.rectTransform.sizeDelta.y);
		rankLine.color = Color.green;
		// Takedown mode hides all the opponents placed above. From then on, children 0 to 4 are
		// brought in one at a time as takedown targets, and children 5 and up become traffic.
		if (gameType == 3) {
			hideOpponents ();
			StartCoroutine (spawnTraffic ());
		}

		// The camera is parented to the player, so camera moves made by iTween are relative to the
		// car.
		transform.parent = player.transform;
		// Coin sets are spread evenly across one lap at integer spacing. For example, with 3 sets
		// and a lap of 1200, they sit at z = 300, 600 and 900. Only sets whose first child is
		// tagged Coin add to totalCoins.
		for (i = 0; i < MapManager.agent.coinSets.Length; i++) {
			Transform t =
				Instantiate (
					MapManager.agent.coinSets [i],
					new Vector3 (0, 0, (i + 1) *  (lapLength / (MapManager.agent.coinSets.Length + 1))),
					Quaternion.identity) as Transform;
			if (t.GetChild(0).tag == "Coin") {
				totalCoins += t.childCount;
			}
		}
		// Checkpoints are spread the same way. totalCheckpoints is forced to 0 in Awake for every
		// mode except elimination (2).
		for (int j = 0; j < totalCheckpoints; j++) {
			Transform checkpoint =
				Instantiate (
					checkpointPrefab,
					new Vector3 (0, 2.5f, (j + 1) * (lapLength / (totalCheckpoints + 1))),
					Quaternion.identity) as Transform;
		} // end of for j 

		if (animateCamera) {
			animateCameraAtBeginning ();
		}

		if (AdsRemover.agent != null) {
			AdsRemover.agent.hideRemoveAdsButton ();
		}
		StartCoroutine (delayedCall());
        if (PlayerPrefs.GetInt("adsRemoved") == 0) {
			JCBridge.LaunchAdBannerBottom();
		}
	} // end of void Start()

	IEnumerator HandleIndicator (Opponent opp) {
		yield return new WaitForSeconds (0.25f);
		print ("target color " + targetColor);
		print ("t color" + opp.transform.GetComponent<OppTextureManager> ().number);
		if (opp.transform.GetComponent<OppTextureManager> ().number == targetColor) {
			opp.pointer.gameObject.SetActive (true);
			print (opp.transform.GetComponent<OppTextureManager> ().number);
			opp.gameObject.name = "Target";
			print ("Active");
		} else {
			opp.pointer.gameObject.SetActive (false);
		}
	}

	IEnumerator delayedCall () {
		yield return new WaitForSeconds (0.1f);
		MapManager.agent.loadNextBend ();
		if (SoundBase.Instance != null) {
			int currentPlayingMusic = PlayerPrefs.GetInt ("selectedLevel") % (SoundBase.Instance.gameplayMusics.Length);
			SoundBase.Instance.GetComponent<AudioSource>().clip = SoundBase.Instance.gameplayMusics [currentPlayingMusic];
			SoundBase.Instance.GetComponent<AudioSource>().loop = true;
			SoundBase.Instance.GetComponent<AudioSource>().Play ();
		}
	}

	private void animateCameraAtBeginning () {
		this.transform.position = 
			new Vector3 (
				this.transform.position.x,
				this.transform.position.y - 1.5f,
				this.transform.position.z - 7);
		iTween.MoveTo (
			this.gameObject,
			iTween.Hash (
				"position",
				new Vector3 (
					this.transform.position.x, 
					this.transform.position.y + 1.5f,
					this.transform.position.z + 7), 
				"time", 2.5f,
				"easetype", iTween.EaseType.easeOutQuad,
				"oncomplete", "setBehindPlayer",
				"onCompleteTarget", this.gameObject));
	}

	public void shakeCamera () {
		iTween.MoveTo (
			this.gameObject,
			iTween.Hash (
				"position",
				new Vector3 (
					this.transform.position.x,
					this.transform.position.y,
					this.transform.position.z + 30), 
				"time", 1f,
				"easetype", iTween.EaseType.easeOutSine));
	}

	public void setPointer (Transform t) {
		pointer.parent = null;
		pointer.position = new Vector3 (t.position.x, t.position.y + 2, t.position.z);
		pointer.parent = t;
	}

	/// <summary>
	/// Turns the sign of bendAngle into a full left or right bend of plus or minus 1. The division
	/// by 40 only affects the sign. Signboards go on the outside of the curve, 2 units beyond the
	/// road edge. Boards on the positive-x side are turned 180 degrees so they face the road.
	/// </summary>
	public void setBend () {
		float bias = 0;
		if (agent.bendAngle < 0) {
			bend = (90 + agent.bendAngle) / 40;
			bias = maxX + 2;
		}
		if (agent.bendAngle > 0) {
			bend = (agent.bendAngle - 90) / 40;
			bias = minX - 2;
		}
		// A bendAngle of 0 skips both branches, so whatever sign bend already had decides the
		// direction.
		if (bend > 0) {
			bend = 1f;
		} else {
			bend = -1f;
		}
		controller._V_CW_Bend_X = 0.01f;
		controller._V_CW_Bend_Y = bend;

		float fromBendStart = bendStartDistance - player.distance;
		float fromBendEnd = bendEndDistance - player.distance;

		print ("bendStartDistance: " + (100 + fromBendStart + fromBendEnd) / 2);
		Transform signBoard = Instantiate (signBoardPrefab, new Vector3 (bias, 0, (100 + fromBendStart + fromBendEnd) / 2), Quaternion.identity) as Transform;
		signBoard.parent = signBoardsParent.transform;

		// One board is placed per 25 units of bend length, mirrored around the midpoint of the
		// bend shifted 100 units ahead. If the bend is shorter than 25, n is 0 and no extra boards
		// are placed. If it is shorter than 50, n / 2 is 0 and the division inside the loop never
		// runs.
		int n = (int)(fromBendEnd - fromBendStart) / 25;

		for (int i = 1 ; i <= n / 2 ; i++) {
			Transform sb1 =
				Instantiate (
					signBoardPrefab,
					new Vector3 (
						bias,
						0,
						(100 + fromBendStart + fromBendEnd) / 2 + i * ((100 + fromBendEnd - fromBendStart) / n)),
					Quaternion.identity) as Transform;
			Transform sb2 =
				Instantiate (
					signBoardPrefab,
					new Vector3 (
						bias,
						0,
						(100 + fromBendStart + fromBendEnd) / 2 - i * ((100 + fromBendEnd - fromBendStart) / n)),
					Quaternion.identity) as Transform;
			sb1.parent = signBoardsParent.transform;
			sb2.parent = signBoardsParent.transform;
			if (bias > 0) {
				sb1.eulerAngles = new Vector3 (sb1.eulerAngles.x, 180, sb1.eulerAngles.z);
				sb2.eulerAngles = new Vector3 (sb2.eulerAngles.x, 180, sb2.eulerAngles.z);
			}
		}
		if (bias > 0) {
			signBoard.eulerAngles = new Vector3 (signBoard.eulerAngles.x, 180, signBoard.eulerAngles.z);
		}
	}

	/// <summary>
	/// Ordering matters here. While paused, the function returns before timers, road movement and
	/// input run, and any active stats animation forces the pause.
	/// </summary>
	void Update () {
		if (RaceCompletedStats.agent.animationFlag > 0) {
			isPaused = 1;
		}
		if (isPaused == 1) {
			return;
		}
		if (isPaused == 0 && raceStatus == 1) {
			if (gameType == 1 || gameType == 2) {
				gameTime += Time.deltaTime;
			} else if (gameType == 3 || gameType == 4) {
				if (winFlag == 0) {
					gameTime -= Time.deltaTime;
					// In countdown modes, running out of time knocks the player out. It does not
					// stop the race directly.
					if (gameTime < 0) {
						gameTime = 0;
						player.isKnockedOut = 1;
					}
				}
			}
		}
		if (raceStatus != 0) {
			moveRoads ();
		}
		if (raceStatus != 2) {
			setInputs ();
		}
		setCamera ();
		setRanks ();

		checkWhetherReached ();

		// Before the bend starts, the Curved World bias tracks the distance left, so the curve
		// appears to approach.
		if (bendStartDistance - player.distance > 0) {
			controller._V_CW_Bias_Y = bendStartDistance - player.distance;
		} else {
			// Inside the bend, bend is reused as a per-frame sky-scroll value and is then clamped
			// back to 0. The shader bend then fades linearly from plus or minus 1 at the start
			// down to 0 at the end. Once it crosses 0, the next bend is loaded and its start
			// becomes the new bias.
			if (bend > 0) {
				bend = 0;
				bend -= player.speed.z / 50;
				skyMaterial.mainTextureOffset =
					new Vector2 (skyMaterial.mainTextureOffset.x + (player.speed.z / 1000), skyMaterial.mainTextureOffset.y);
				if (bend < 0) {
					bend = 0;
				}
			} else if (bend == 0 && controller._V_CW_Bend_Y > 0) {
				controller._V_CW_Bend_Y = (bendEndDistance - player.distance) / (bendEndDistance - bendStartDistance);
				skyMaterial.mainTextureOffset =
					new Vector2 (skyMaterial.mainTextureOffset.x + (player.speed.z / 1000), skyMaterial.mainTextureOffset.y);
				// Pushes the car outward by handlingMultiplier, scaled by the speed fraction, to
				// simulate drift in the curve. This happens only while racing and not during the
				// win spin.
				if (raceStatus == 1 && winFlag == 0) {
					player.transform.position =
						Vector3.Lerp (
							player.transform.position,
							new Vector3 (
								player.transform.position.x + handlingMultiplier,
								player.transform.position.y,
								player.transform.position.z),
							Time.deltaTime * 4 * (player.speed.z / player.maxSpeed));
				}
				if (controller._V_CW_Bend_Y < 0) {
					MapManager.agent.loadNextBend ();
					controller._V_CW_Bias_Y = bendStartDistance - player.distance;
					controller._V_CW_Bend_Y = bend;
				}
			}
			if (bend < 0) {
				bend = 0;
				bend += player.speed.z / 50;
				skyMaterial.mainTextureOffset =
					new Vector2 (skyMaterial.mainTextureOffset.x - (player.speed.z / 1000), skyMaterial.mainTextureOffset.y);
				if (bend > 0) {
					bend = 0;
				}
			} else if (bend == 0 && controller._V_CW_Bend_Y < 0) {
				controller._V_CW_Bend_Y = -(bendEndDistance - player.distance) / (bendEndDistance - bendStartDistance);
				skyMaterial.mainTextureOffset =
					new Vector2 (skyMaterial.mainTextureOffset.x - (player.speed.z / 1000), skyMaterial.mainTextureOffset.y);
				if (raceStatus == 1 && winFlag == 0) {
					player.transform.position =
						Vector3.Lerp (
							player.transform.position,
							new Vector3 (
								player.transform.position.x - handlingMultiplier,
								player.transform.position.y,
								player.transform.position.z),
							Time.deltaTime * 4 * (player.speed.z / player.maxSpeed));
				}
				if (controller._V_CW_Bend_Y > 0) {
					MapManager.agent.loadNextBend ();
					controller._V_CW_Bias_Y = bendStartDistance - player.distance;
					controller._V_CW_Bend_Y = bend;
				}
			}
		}
		if (gameType == 3) {
			manageHPType ();
		}
		if (gameType == 4) {
			manageSmashAndCrash ();
		}
	}

	/// <summary>
	/// Per-frame logic for takedown mode. The speedFlag values are 2 when the camera is flying to a
	/// new target and 3 while focusing a damaged one. While either is active, steering is zeroed
	/// and the camera looks at the target. Both cars are frozen at 0.3 during the flyby or while
	/// the target is airborne.
	/// </summary>
	void manageHPType () {
		if (oppSpawnFlag == 1) {
			oppSpawnFlag = 2;
			StartCoroutine (spawnOneOpponent ());
		}
		if (speedFlag != 0) {
			inputHorizontal = 0;
			if (speedFlag == 2) {
				player.speed.z = 0.3f;
				targetOpponent.GetComponent<Opponent> ().speed.z = 0.3f;
			}
			if (targetOpponent.GetComponent<RollOn>().isInAir == 1) {
				player.speed.z = 0.3f;
				targetOpponent.GetComponent<Opponent> ().speed.z = 0.3f;
			}
			this.transform.LookAt (targetOpponent);
		}
		// Below 10 seconds, the message is shown once, guarded by the player's fuelLowFlag, and it
		// is hidden again if time is added back.
		if (gameTime <= 10) {
			if (!popUpLabel.IsActive () && player.fuelLowFlag == 0) {
				popUpLabel.text = "Time's up";
				popUpLabel.gameObject.SetActive (true);
				player.fuelLowFlag = 1;
				if (SoundBase.Instance != null) {
					SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot (SoundBase.Instance.fuelLow);
				}
			}
		} else {
			if (player.fuelLowFlag == 1 && agent.popUpLabel.IsActive ()) {
				agent.popUpLabel.gameObject.SetActive (false);
			}
		}
		if (targetOpponent != null) {
			if (targetOpponent.position.z < player.transform.position.z && targetOpponent.GetComponent<Opponent>().health > 0) {
				opponentBackPointer.gameObject.SetActive (true);
				opponentBackPointer.position = new Vector3 (targetOpponent.position.x, opponentBackPointer.position.y, opponentBackPointer.position.z);
			} else {
				opponentBackPointer.gameObject.SetActive (false);
			}
		} else {
			opponentBackPointer.gameObject.SetActive (false);
		}
        // After a win, the car keeps driving and spins while the light follows its heading and the
        // camera slowly pulls back.
        if (winFlag == 1) {
            inputVertical = 1f;
            player.transform.Rotate(0, 1f, 0);
            directionalLight.transform.eulerAngles = new Vector3(directionalLight.transform.eulerAngles.x, player.transform.eulerAngles.y, directionalLight.transform.eulerAngles.z);
            transform.localPosition += new Vector3(0, 0, -0.002f);
        }
    }

	void manageSmashAndCrash () {
		if (gameTime <= 10) {
			if (!popUpLabel.IsActive () && player.fuelLowFlag == 0) {
				popUpLabel.text = "Time's up";
				popUpLabel.gameObject.SetActive (true);
				player.fuelLowFlag = 1;
				if (SoundBase.Instance != null) {
					SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot (SoundBase.Instance.fuelLow);
				}
			}
		} else {
			if (player.fuelLowFlag == 1 && agent.popUpLabel.IsActive ()) {
				agent.popUpLabel.gameObject.SetActive (false);
			}
		}
		// This check runs every frame, but displaySmashCrashStats sets winFlag immediately, so it
		// starts only once.
		if (totalDestroyed >= toBeDestroyed && winFlag == 0) {
			StartCoroutine (displaySmashCrashStats ());
		}
        if (winFlag == 1) {
            inputVertical = 1f;
            inputHorizontal = 0;
            player.transform.Rotate(0, 1f, 0);
            directionalLight.transform.eulerAngles = new Vector3(directionalLight.transform.eulerAngles.x, player.transform.eulerAngles.y, directionalLight.transform.eulerAngles.z);
            transform.localPosition += new Vector3(0, 0, -0.002f);
        }
        if (player.isKnockedOut == 1) {
			inputHorizontal = 0;
		}
	}

	IEnumerator displaySmashCrashStats () {
		winFlag = 1;
		animateWinEffect ();
		animateWinEffect ();
		yield return new WaitForSeconds (0.5f);
		animateWinEffect ();
		animateWinEffect ();
		yield return new WaitForSeconds (0.5f);
		animateWinEffect ();
		animateWinEffect ();
		yield return new WaitForSeconds (0.5f);
		animateWinEffect ();
		animateWinEffect ();
		yield return new WaitForSeconds (1f);
		player.reached = 4;
	}

	private void animateWinEffect () {
		Instantiate (winEffect, player.transform.position + new Vector3 (Random.Range (-4f, 4f), Random.Range (2f, 4.5f), Random.Range (-3f, 3f)), Quaternion.identity);
	}

	IEnumerator enableSpawningOpponents () {
		yield return new WaitForSeconds (3f);
		oppSpawnFlag = 1;
	}

	void hideOpponents () {
		for (int i = 0; i < opponentsParent.transform.childCount; i++) {
			Opponent opp = opponentsParent.transform.GetChild (i).GetComponent<Opponent> ();
			opponentsParent.transform.GetChild (i).gameObject.SetActive (false);
			opp.rankDot.gameObject.SetActive (false);
			opp.transform.position =
				new Vector3 (
					opp.transform.position.x,
					opp.transform.position.y,
					1000);
			opp.currDistance = 1000;
		}
	}

	/// <summary>
	/// Brings in the next takedown target, the child at index opponentsTakenDown, 100 units ahead.
	/// The previous target is hidden first. The short wait lets the opponent's own update run
	/// before its tracked distances are overwritten to 300 ahead. The camera then flies to the
	/// target, and after the white flash it flies back to behind the player.
	/// </summary>
	IEnumerator spawnOneOpponent () {
		if (targetOpponent != null) {
			targetOpponent.gameObject.SetActive (false);
		}
		targetOpponent = opponentsParent.transform.GetChild (opponentsTakenDown);
		targetOpponent.gameObject.SetActive (true);
		targetOpponent.position =
			new Vector3 (
				0,
				targetOpponent.position.y,
				player.transform.position.z + 100);

		Opponent oppScript = targetOpponent.GetComponent<Opponent> ();
		oppScript.rankDot.gameObject.SetActive (true);
		print ("oppScript.distance: " + oppScript.distance);
		oppScript.lap = player.lap;
		oppScript.speed.z = player.speed.z * 0.9f;
		yield return new WaitForSeconds (0.02f);
		oppScript.currDistance = player.currDistance + 300;
		oppScript.distance = player.distance + 300;
		yield return new WaitForSeconds (1f);

		Quaternion rotationBackUp = this.transform.rotation;
		iTween.MoveTo (
			this.gameObject,
			iTween.Hash (
				"position",
				new Vector3 (
					targetOpponent.position.x - 0,
					this.transform.position.y + 2,
					targetOpponent.position.z - 8), "time", 1));
		player.speedBackUp = player.speed.z;
		speedFlag = 2;
		yield return new WaitForSeconds (1f);

		whiteAlertBg.gameObject.SetActive (true);
		yield return new WaitForSeconds (2f);

		iTween.MoveTo (
			this.gameObject,
			iTween.Hash (
				"position",
				new Vector3 (
					player.transform.position.x,
					this.transform.position.y - 2,
					player.transform.position.z - 8), "time", 1));

		yield return new WaitForSeconds (1f);
		player.speed.z = player.speedBackUp;
		speedFlag = 0;
		this.transform.rotation = rotationBackUp;
		oppScript.speed.z = player.speed.z * 0.5f;
	}

	/// <summary>
	/// Recycles children 5 and up as slow traffic, one every 6 seconds. Each car is deactivated and
	/// then immediately reactivated, so the activeInHierarchy check always passes while the parent
	/// is active. Its tracked distance is set 1000 to 1500 ahead, separately from its visible
	/// position.
	/// </summary>
	public IEnumerator spawnTraffic () {
		print ("spawnTraffic");
		Transform temp;
		for (int i = 5; i < opponentsParent.transform.childCount; i++) {
			Opponent opp = opponentsParent.transform.GetChild (i).GetComponent<Opponent> ();
			opponentsParent.transform.GetChild (i).gameObject.SetActive (false);
			if (!opp.transform.gameObject.activeInHierarchy) {
				temp = opponentsParent.transform.GetChild (i);
				temp.gameObject.SetActive (true);
				temp.position =
					new Vector3 (
						Random.Range (minX, maxX),
						temp.position.y,
						player.transform.position.z + 100 + Random.Range (-20, 50));
				print ("oppX: " + temp.position.x);
				Opponent oppScript = temp.GetComponent<Opponent> ();
				oppScript.lap = player.lap;
				float oppSpd = player.maxSpeed * Random.Range (0.2f, 0.4f);
				oppScript.maxSpeed = oppSpd;
				oppScript.speed.z = oppSpd;
				oppScript.rankDot.gameObject.SetActive (false);
				oppScript.healthBar.parent.gameObject.SetActive (false);
				oppScript.pointer.gameObject.SetActive (false);
				print ("oppScriptoppScript");
				yield return new WaitForSeconds (0.02f);
				int gap = 1000 + Random.Range (0, 500);
				oppScript.currDistance = player.currDistance + gap;
				oppScript.distance = player.distance + gap;
				yield return new WaitForSeconds (6f);
			}
		}
	}

	/// <summary>
	/// Called when a target is damaged. It freezes that opponent, advances opponentsTakenDown
	/// before the indicator lookup, and restores the camera after 2 seconds. The targetIndicators
	/// array must therefore hold at least 5 textures. The fifth takedown triggers the win sequence,
	/// and any other count spawns the next target.
	/// </summary>
	public IEnumerator focusDamagedOpponent () {
		Quaternion rotationBackUp = this.transform.rotation;
		float yCor = this.transform.position.y;
		opponentsParent.transform.GetChild (opponentsTakenDown).GetComponent<Opponent> ().speedBackUp =
			opponentsParent.transform.GetChild (opponentsTakenDown).GetComponent<Opponent> ().speed.z;
		opponentsParent.transform.GetChild (opponentsTakenDown).GetComponent<Opponent> ().speed.z = 0.3f;
		speedFlag = 3;
		player.speedBackUp = player.speed.z;
		opponentsTakenDown++;
		targetIndicator.texture = targetIndicators [opponentsTakenDown - 1];

		yield return new WaitForSeconds (2f);
		this.transform.rotation = rotationBackUp;
		this.transform.position =
			new Vector3 (
				player.transform.position.x,
				yCor,
				player.transform.position.z - 8);
		StartCoroutine (showTakeDownPopUp ());
		player.speed.z = player.speedBackUp;
		speedFlag = 0;
		if (opponentsTakenDown == 5) {
			winFlag = 1;
			animateWinEffect ();
			animateWinEffect ();
			yield return new WaitForSeconds (0.5f);
			animateWinEffect ();
			animateWinEffect ();
			yield return new WaitForSeconds (0.5f);
			animateWinEffect ();
			animateWinEffect ();
			yield return new WaitForSeconds (0.5f);
			animateWinEffect ();
			animateWinEffect ();
			yield return new WaitForSeconds (1.5f);
			player.reached = 4;
			print ("finish");
		}

		yield return new WaitForSeconds (2f);
		if (opponentsTakenDown != 5) {
			StartCoroutine (spawnOneOpponent ());
		}
	}

	/// <summary>
	/// Rank is 1 plus the number of cars further along by distance. Ties do not push a car back.
	/// The player's rank is later overridden in modes 3 and 4, and on finishing.
	/// </summary>
	void setRanks () {
		player.rank = 1;
		for (int i = 0; i < opponentsParent.transform.childCount; i++) {
			Opponent opp = opponentsParent.transform.GetChild (i).GetComponent<Opponent> ();
			if (opp.distance > player.distance) {
				player.rank++;
			}
			opp.rank = 1;
			for (int j = 0; j < opponentsParent.transform.childCount; j++) {
				Opponent opp2 = opponentsParent.transform.GetChild (j).GetComponent<Opponent> ();
				if (opp2.distance > opp.distance) {
					opp.rank++;
				}
			}
			if (player.distance > opp.distance) {
				opp.rank++;
			}
		} // end of for
		// On the first frame, the starting rank is recorded without showing a pop-up.
		if (previousRank == 0) {
			previousRank = player.rank;
			positionPopUpLabel.gameObject.SetActive (false);
		}
		if (player.rank != previousRank && gameType != 3 && gameType != 4) {
			// Started and stopped by name, so a new rank stops the running pop-up before it shows.
			StopCoroutine ("showPositionPopUp");
			StartCoroutine ("showPositionPopUp");
			previousRank = player.rank;
		}

		if (player.lap != previousLap && gameType != 3 && gameType != 4) {
			StopCoroutine (showLapPopUp ());
			StartCoroutine (showLapPopUp ());
			previousLap = player.lap;
		}
		if (gameType == 2 && raceStatus == 1) {
			// In elimination mode, being in last place (totalOpponents + 1) makes both alert
			// images blink. Leaving last place removes the blinking and hides the images.
			if (player.rank == totalOpponents + 1) {
				if (positionAlert.transform.GetComponent<UIBlink> () == null) {
					positionAlert.gameObject.AddComponent<UIBlink> ();
				}
			} else {
				if (positionAlert.transform.GetComponent<UIBlink> () != null) {
					Destroy (positionAlert.transform.GetComponent<UIBlink> ());
					positionAlert.transform.GetComponent<Image> ().enabled = false;
				}
			}
			if (player.rank == totalOpponents + 1) {
				if (positionAlertBg.transform.GetComponent<UIBlink> () == null) {
					positionAlertBg.gameObject.AddComponent<UIBlink> ();
				}
			} else {
				if (positionAlertBg.transform.GetComponent<UIBlink> () != null) {
					Destroy (positionAlertBg.transform.GetComponent<UIBlink> ());
					positionAlertBg.transform.GetComponent<Image> ().enabled = false;
				}
			}
		}
		if (gameType == 1 || gameType == 2) {
			if (player.reached == 2) {
				player.rank = 10;
			}
		}

		if (gameType == 3) {
			player.rank = 2;
			if (targetOpponent != null) {
				targetOpponent.GetComponent<Opponent> ().rank = 1;
			}
			if (player.reached == -4) {
				player.rank = 10;
			}
			if (player.reached == 4) {
				player.rank = 1;
			}
		}
		if (gameType == 4) {
			player.rank = 2;
			if (player.reached == -4) {
				gameTime = 0;
				player.rank = 10;
			}
			if (player.reached == -5) {
				gameTime = 0;
				player.rank = 10;
			}
			if (player.reached == 4) {
				player.rank = 1;
			}
		}
	}

	public IEnumerator showTakeDownPopUp () {
		if (opponentsTakenDown == 5) {
			lapPopUpLabel.text = "All Takedowns Complete";
		} else {
		lapPopUpLabel.text = 
			"Takedowns: " + opponentsTakenDown +
			"\n" + (5 - opponentsTakenDown) + " remaining";
		}
		lapPopUpLabel.gameObject.SetActive (true);
		yield return new WaitForSeconds (3f);
		lapPopUpLabel.gameObject.SetActive (false);
	}

	public IEnumerator showSmashedPopUp () {
		print ("showSmashedPopUp: " + player.isKnockedOut);
		// colors and colorNames are 1-based through targetColor, so targetColor must be between 1
		// and their length.
		lapPopUpLabel.color = colors [targetColor - 1];
		if (player.isKnockedOut == 1) {
			lapPopUpLabel.fontSize = (int)(lapPopUpLabel.fontSize * 1.5f);
			lapPopUpLabel.text = "Busted";
		}
		else if (totalDestroyed == 0) {
			lapPopUpLabel.color = colors [targetColor - 1];
			lapPopUpLabel.text = 
				"Smash " + toBeDestroyed + " " + colorNames [targetColor - 1] + " cars" +
				"\n in " + gameTime + " seconds.";
		} else if (totalDestroyed == toBeDestroyed) {
			lapPopUpLabel.text = "Target\nAccomplished";
		} else {
			lapPopUpLabel.text = 
				"Smashed: " + totalDestroyed +
				"\n" + (toBeDestroyed - totalDestroyed) + " remaining";
		}
		lapPopUpLabel.transform.localScale = Vector3.zero;
		lapPopUpLabel.gameObject.SetActive (true);
		iTween.ScaleTo (lapPopUpLabel.gameObject, iTween.Hash ("scale", lapPopUpLabelScale, "time", 0.7f, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds (3f);
		lapPopUpLabel.gameObject.SetActive (false);
	}

	public IEnumerator showWrongSmashedPopUp () {
		print ("showSmashedPopUp: " + player.isKnockedOut);
		lapPopUpLabel.color = Color.red;
		lapPopUpLabel.text = 
			"Wrong Smash!" +
			"\n" + (toBeDestroyed - totalDestroyed) + " remaining";
		lapPopUpLabel.transform.localScale = Vector3.zero;
		lapPopUpLabel.gameObject.SetActive (true);
		iTween.ScaleTo (lapPopUpLabel.gameObject, iTween.Hash ("scale", lapPopUpLabelScale, "time", 0.7f, "easetype", iTween.EaseType.easeOutElastic));
		yield return new WaitForSeconds (3f);
		lapPopUpLabel.gameObject.SetActive (false);
	}

	IEnumerator showPositionPopUp () {
		positionPopUpLabel.text = "" + player.rank;
		positionPopUpLabel.gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		positionPopUpLabel.gameObject.SetActive (false);
	}

	IEnumerator showLapPopUp () {
		if (player.lap == totalLaps) {
			lapPopUpLabel.text = "Last Lap";
		} else {
			lapPopUpLabel.text = "Lap " + player.lap;
		}
		lapPopUpLabel.gameObject.SetActive (true);
		yield return new WaitForSeconds (3f);
		lapPopUpLabel.gameObject.SetActive (false);
	}

	void setInputs () {
		// On mobile, the touch buttons ramp steering by 0.07 per frame and release it at 0.1 per
		// frame. The ramp can overshoot 1 slightly. Tilt ignores readings under 0.01 and
		// multiplies the rest by 3, with no clamp.
		if (Application.isMobilePlatform) {
			if (control_type == CONTROLS_TYPE.Touch) {
				if (inputRLButtons == 1 && inputHorizontal < 1) {
					inputHorizontal += 0.07f;
				}
				if (inputRLButtons == -1 && inputHorizontal > -1) {
					inputHorizontal -= 0.07f;
				}
				if (inputRLButtons == 0) {
					if (inputHorizontal > 0) {
						inputHorizontal -= 0.1f;
						if (inputHorizontal < 0) {
							inputHorizontal = 0;
						}
					}
					if (inputHorizontal < 0) {
						inputHorizontal += 0.1f;
						if (inputHorizontal > 0) {
							inputHorizontal = 0;
						}
					}
				}
			} else if (control_type == CONTROLS_TYPE.Tilt) {
				if (Input.acceleration.x > 0.01f || Input.acceleration.x < -0.01f) {
					inputHorizontal = Input.acceleration.x * 3;
				} else {
					inputHorizontal = 0;
				}
			}
		} else {
			inputHorizontal = Input.GetAxis ("Horizontal");
			inputVertical = Input.GetAxis ("Vertical");
			if (Input.GetAxis ("Vertical") > 0) {
				inputFlag = 1;
			}
		}
		// Modes 3 and 4 auto-accelerate until the player presses forward on a desktop axis. Mobile
		// never sets inputFlag.
		if (gameType == 3 || gameType == 4) {
			if (inputFlag == 0) {
				inputVertical = 1;
			}
		}
	}

	private void setCamera () {
		// The field of view widens from 40 to 47 as the speed approaches maxSpeed.
		GetComponent<Camera>().fieldOfView = 40 + (player.speed.z / player.maxSpeed) * 7;
	}

	/// <summary>
	/// The world scrolls toward the player instead of moving the car: every road piece and the arch
	/// move back by the player's speed each frame. Speed is therefore in units per frame, not per
	/// second.
	/// </summary>
	void moveRoads () {
		road_111.position =
			new Vector3 (
				road_111.position.x,
				road_111.position.y,
				road_111.position.z - player.speed.z);
		road_222.position =
			new Vector3 (
				road_222.position.x,
				road_222.position.y,
				road_222.position.z - player.speed.z);
		road_333.position = 
			new Vector3 (
				road_333.position.x,
				road_333.position.y,
				road_333.position.z - player.speed.z);
		lapArch.position =
			new Vector3 (
				lapArch.position.x,
				lapArch.position.y,
				lapArch.position.z - player.speed.z);

		// Once the arch has passed 10 units behind the player, it jumps ahead to the next lap
		// boundary measured from the player's distance. nextLapEnd then advances one lap, so
		// consecutive arches sit exactly lapLength apart.
		if (lapArch.position.z <= -10f) {
			lapArch.position = new Vector3 (lapArch.position.x, lapArch.position.y, nextLapEnd - player.distance);
			nextLapEnd += lapLength;
			targetLap++;
		}

		// A piece is recycled once it is more than 200 units past its half length behind the
		// origin. It is rebuilt after the piece that is currently furthest ahead, which keeps the
		// order 333, then 111, then 222 as a rotating chain.
		if (
			road_111.position.z <
			-(200 + road_111.GetComponent<Collider> ().bounds.size.z / 2)) {
			Destroy (road_111.gameObject);
			road_111 =
				Instantiate (
					ThemeHolder.agent.roadPrefabs [roadBlockNumber++],
					new Vector3 (
						road_333.position.x,
						road_333.position.y,
						road_333.position.z + road_333.GetComponent<Collider> ().bounds.size.z),
					Quaternion.identity) as Transform;
			road_111.position =
				new Vector3 (
					road_333.position.x,
					road_333.position.y,
					-0.3f + road_333.position.z + road_333.GetComponent<Collider> ().bounds.size.z);
		}
		// end of if
		if (
			road_222.position.z <
			-(200 + road_222.GetComponent<Collider> ().bounds.size.z / 2)) {
			Destroy (road_222.gameObject);
			road_222 =
				Instantiate (
					ThemeHolder.agent.roadPrefabs [roadBlockNumber++],
					new Vector3 (
						road_111.position.x,
						road_111.position.y,
						road_111.position.z + road_111.GetComponent<Collider> ().bounds.size.z),
					Quaternion.identity) as Transform;
			road_222.position =
				new Vector3 (
					road_111.position.x,
					road_111.position.y,
					-0.3f + road_111.position.z + road_111.GetComponent<Collider> ().bounds.size.z);
		}
		// end of if
		if (
			road_333.position.z <
			-(200 + road_333.GetComponent<Collider> ().bounds.size.z / 2)) {
			Destroy (road_333.gameObject);
			road_333 =
				Instantiate (
					ThemeHolder.agent.roadPrefabs [roadBlockNumber++],
					new Vector3 (
						road_222.position.x,
						road_222.position.y,
						road_222.position.z + road_222.GetComponent<Collider> ().bounds.size.z),
					Quaternion.identity) as Transform;
			road_333.position =
				new Vector3 (
					road_222.position.x,
					road_222.position.y,
					-0.3f + road_222.position.z + road_222.GetComponent<Collider> ().bounds.size.z);
		}
		// end of if
		if (roadBlockNumber == ThemeHolder.agent.roadPrefabs.Length) {
			roadBlockNumber = 0;
		}
	}

	/// <summary>
	/// Any non-zero reached value ends the race once: controls stop and the game-over canvas
	/// replaces the gameplay canvases. The win effects in race modes repeat every frame after that.
	/// </summary>
	void checkWhetherReached () {
		if (player.reached != 0) {
			if (gameType == 1 || gameType == 2) {
				animateWinEffect ();
				animateWinEffect ();
			}
			if (raceStatus == 1) {
				raceStatus = 2;
				inputHorizontal = 0;
				for (int i = 0; i < gamePlayCanvases.Length; i++) {
					gamePlayCanvases [i].gameObject.SetActive (false);
				}
				gameOverCanvas.gameObject.SetActive (true);
			}
		}
	}

	public void knockOutLastOne () {
		knockOutFlag = 1;
		print ("knockOutLastOne...");
		if (SoundBase.Instance != null) {
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot (SoundBase.Instance.checkpoint);
		}
	}

	public void popUpKOLabel () {
		RectTransform rectTransform =
			Instantiate (
				koLabelPrefab,
				new Vector2 (Screen.width / 2f, Screen.height * 0.85f),
				koLabelPrefab.rotation) as RectTransform;
		rectTransform.SetParent (gamePlayCanvases [0]);
		// Scales the label against a 768-pixel reference screen height.
		rectTransform.localScale *= Screen.height / 768f;
		Text ko = rectTransform.transform.GetComponent<Text> ();
		if (player.isKnockedOut == 1) {
			ko.text = "knocked-out";
			ko.color = Color.red;
		} else {
			ko.text = "opponent " + (totalOpponents + 1) + " knocked-out";
			ko.color = Color.green;
		}
	}

	public void ActiveCoinsImage (bool toggle) {

		coinsCanvas.gameObject.SetActive (toggle);
	}
}
