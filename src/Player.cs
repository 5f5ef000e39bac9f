/*
 * Drives the player's car each frame on top of the Vehicle base class. OnAwake turns saved speed,
 * handling and brake percentages into maxSpeed, acceleration and GamePlay multipliers, and OnStart
 * adds the engine and optional siren AudioSources. OnUpdate handles audio for pause and race
 * status, then runs manageSpeed and, unless a side hit is active, manageSteering, which ends in
 * manageLimits. OnTriggerEnter reacts to opponents, road objects, coins, fuel, nitro and
 * checkpoints, changing speeds, health and GamePlay counters by game type. State is shared through
 * the static GamePlay.agent and GamePlay.player and the static hit flags. A hidden tempObject is
 * tweened and its pitch copied onto body.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : Vehicle {

	/// <summary>
	/// Suffix for the PlayerPrefs stat keys; cars 7 and 8 are also exempt from the head-on
	/// knock-out in game type 4.
	/// </summary>
	public int number;
	public Transform body;
	public Transform innerCar;
	/// <summary>
	/// These effect prefabs are instantiated at pickups and collisions and, except crashEffect,
	/// parented to the car so they travel with it.
	/// </summary>
	public Transform coinEffectPrefab;
	public Transform fuelEffectPrefab;
	public Transform nitroEffectPrefab;
	public Transform dashEffectPrefab;
	/// <summary>
	/// Each leaves emitter is shown only while its own transform lies more than one unit outside
	/// the track limits.
	/// </summary>
	public ParticleSystem leavesRight;
	public ParticleSystem leavesLeft;
	/// <summary>
	/// Dust is shown only while steering input exceeds 0.5 in either direction.
	/// </summary>
	public ParticleSystem dustRight;
	public ParticleSystem dustLeft;
	public Transform nitroEffect;
	public ParticleSystem speedLineEffect;

	private AudioSource carSound;
	public AudioClip carEffect;

	private AudioSource sirenSound;
	public AudioClip sirenEffect;

	/// <summary>
	/// Created in OnAwake with no renderer; iTween rotates it, and manageSpeed copies its x angle
	/// onto body to pitch the car.
	/// </summary>
	private GameObject tempObject;
	/// <summary>
	/// Remembers which steering tilt tween was last started (1, -1 or 0), so the same tween is not
	/// restarted every frame.
	/// </summary>
	private int horFlag;
	/// <summary>
	/// Pitch tween state: 1 after the launch tilt, 2 once it settles, -1 while braking nose-up, 0
	/// when level.
	/// </summary>
	private int verFlag;
	private float prevX;

	/// <summary>
	/// Static: 0 means no side hit; OnTriggerEnter sets ±1 by the car's side of x = 0, and OnUpdate
	/// acts on ±2 and sets 3. While nonzero, steering is skipped and throttle is zeroed.
	/// </summary>
	public static int sideHitFlag;
	/// <summary>
	/// Static: set to 1 when player health reaches 0 after an opponent hit; OnUpdate restores the
	/// body material when it reads 2.
	/// </summary>
	public static int opponentHitFlag;

	/// <summary>
	/// Makes the FUEL LOW popup and sound fire once; OnAwake resets it.
	/// </summary>
	[HideInInspector]
	public int fuelLowFlag;

	/// <summary>
	/// Steering yaw target in degrees, clamped to ±10; manageSpeed also uses rotY / 2.5 as body
	/// roll.
	/// </summary>
	private float rotY;

	public Transform crashEffect;

	public Transform blades;
	public Material blackMaterial;
	/// <summary>
	/// Body material captured in OnStart and reapplied when a hit state ends.
	/// </summary>
	private Material actualMaterials;

	public override void OnAwake(){
		if (maxSpeed == 0) {
			maxSpeed = 2.0f;
		}
		print ("speedPercent: " + PlayerPrefs.GetInt ("speedPercent"+number));
		print ("handlingPercent: " + PlayerPrefs.GetInt ("handlingPercent"+number));
		print ("brakePercent: " + PlayerPrefs.GetInt ("brakePercent"+number));
		// With the default 35 percent, maxSpeed = 35 / 17.5 = 2.0, and acceleration becomes 2.0 *
		// 0.0013 = 0.0026 per frame; 70 percent would give 4.0.
		int sp = PlayerPrefs.GetInt ("speedPercent"+number, 35);
		maxSpeed = sp/17.5f;
		// Integer percent divided by a float: default handling 35 / 20 = 1.75 and default brake 20
		// / 13.33 ≈ 1.5.
		GamePlay.agent.handlingMultiplier = PlayerPrefs.GetInt ("handlingPercent"+number, 35)/20.0f;
		GamePlay.agent.brakeMultiplier = PlayerPrefs.GetInt ("brakePercent"+number, 20)/13.33f;
		// manageSpeed and OnTriggerEnter rotate this object, so OnAwake must run before either.
		tempObject = new GameObject ();
		tempObject.transform.position = new Vector3 (0, 0, -100);
		acceleration = maxSpeed * 0.0013f;
		GamePlay.player = this;
		// Places the lap arch 45 units ahead of the car's starting z.
		GamePlay.agent.lapArch.position = new Vector3 (GamePlay.agent.lapArch.position.x, GamePlay.agent.lapArch.position.y, transform.position.z + 45);
		horFlag = 0;
		opponentHitFlag = 0;
		leavesRight.gameObject.SetActive (false);
		leavesLeft.gameObject.SetActive (false);
		nitroEffect.gameObject.SetActive (false);
		fuelLowFlag = 0;
	}

	public override void OnStart () {
		//setup the audiosource
		carSound = gameObject.AddComponent<AudioSource>();
		carSound.loop = true;
		carSound.playOnAwake = true;
		carSound.clip = carEffect;
		carSound.volume = 1;
		carSound.pitch = 1;
		if(!carSound.isPlaying){
			carSound.Play();
		}
		carSound.Stop ();

		// The siren exists only in game type 3; elsewhere sirenSound stays null, which is why
		// OnUpdate null-checks it.
		if (GamePlay.agent.gameType == 3) {
			sirenSound = gameObject.AddComponent<AudioSource> ();
			sirenSound.loop = true;
			sirenSound.playOnAwake = true;
			sirenSound.clip = sirenEffect;
			sirenSound.volume = .5f;
			if (!sirenSound.isPlaying) {
				sirenSound.Play ();
			}
		}

		// The blades object is kept only in game type 4.
		if (GamePlay.agent.gameType != 4 && blades != null) {
			Destroy (blades.gameObject);
		}

		// Renderer.material returns this renderer's own material instance; it is stored so hit
		// effects can be undone.
		actualMaterials = body.GetComponent<MeshRenderer> ().material;

		dustRight.gameObject.SetActive (false);
		dustLeft.gameObject.SetActive (false);
	}

	public override void OnUpdate(){
		// Resumes the engine when unpaused and raceStatus is not 2, and pauses it while paused;
		// the siren follows the same rules.
		if (GamePlay.agent.isPaused == 0 && !carSound.isPlaying && GamePlay.agent.raceStatus != 2) {
			carSound.Play ();
		}
		if (GamePlay.agent.isPaused == 1 && carSound.isPlaying) {
			carSound.Pause ();
		}
		if (GamePlay.agent.isPaused == 0 && sirenSound != null && !sirenSound.isPlaying && GamePlay.agent.raceStatus != 2) {
			sirenSound.Play ();
		}
		if (GamePlay.agent.isPaused == 1) {
			if (sirenSound != null && sirenSound.isPlaying) {
				sirenSound.Pause ();
			}
			// While paused, nothing below runs, so the car neither moves nor steers.
			return;
		}

		// In raceStatus 2 the sources are disabled rather than paused, and re-enabled when the
		// status changes.
		if (GamePlay.agent.raceStatus == 2 && carSound.enabled == true) {
			carSound.enabled = false;
		}
		else if (GamePlay.agent.raceStatus != 2 && carSound.enabled == false) {
			carSound.enabled = true;
		}
		if (GamePlay.agent.raceStatus == 2 && sirenSound != null && sirenSound.enabled == true) {
			sirenSound.enabled = false;
		}
		else if (GamePlay.agent.raceStatus != 2 && sirenSound != null && sirenSound.enabled == false) {
			sirenSound.enabled = true;
		}

		// Movement starts only once raceStatus is nonzero; steering is locked while a side hit is
		// in progress.
		if (GamePlay.agent.raceStatus != 0) {
			manageSpeed ();
			if (sideHitFlag == 0) {
				manageSteering ();
			}
		}

		// Pitch rises linearly with forward speed: 0.1 at rest, 2.1 at speed 2.0.
		float pitch = 0.1f+speed.z*1;
		carSound.pitch = pitch;

		// Mutes the engine once the race-completed animation has begun.
		if (RaceCompletedStats.agent != null && RaceCompletedStats.agent.animationFlag >= 1) {
			carSound.volume = 0;
		}
			// Restores the body material, marks the hit as handled with 3, then over 0.5 s turns
			// innerCar and slides the car to GamePlay.agent.maxX; finishSideHit is the completion
			// callback.
			if (sideHitFlag == 2) {
			body.GetComponent<MeshRenderer>().material = actualMaterials;
			sideHitFlag = 3;
			print ("X " + GamePlay.agent.maxX);
			iTween.RotateBy (innerCar.gameObject, iTween.Hash("y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "finishSideHit", "oncompletetarget", gameObject));
			iTween.MoveTo (gameObject, iTween.Hash("position", new Vector3 (GamePlay.agent.maxX, transform.position.y, transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		}
			else if (sideHitFlag == -2) {
			body.GetComponent<MeshRenderer>().material = actualMaterials;
			sideHitFlag = 3;
			iTween.RotateBy (innerCar.gameObject, iTween.Hash("y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "finishSideHit", "oncompletetarget", gameObject));
			iTween.MoveTo (gameObject, iTween.Hash("position", new Vector3 (GamePlay.agent.maxX, transform.position.y, transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
			sideHitFlag = 3;
			iTween.RotateBy (innerCar.gameObject, iTween.Hash("y", -1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "finishSideHit", "oncompletetarget", gameObject));
			iTween.MoveTo (gameObject, iTween.Hash("position", new Vector3 (GamePlay.agent.minX, transform.position.y, transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		}

		if (opponentHitFlag == 2) {
			body.GetComponent<MeshRenderer> ().material = actualMaterials;
		}


		}


		void manageSteering(){
			prevX = transform.position.x;
			float time = 0.25f;
			// Ranges from 1 at standstill to 8 at maxSpeed; used as the tilt angle for the
			// tween-based steering branches.
			float maxAngle = 1.0f + 7 * (speed.z/maxSpeed);


		int multi = 1;
		if(multi==1){
			// Yaw is 5 × input × speed: full input at speed 2 gives 10, the clamp limit. Tilt
			// controls halve it, and the Lerp eases toward the target at deltaTime × 10.
			rotY = 5 * (GamePlay.agent.inputHorizontal * speed.z);
			if (GamePlay.agent.control_type == GamePlay.CONTROLS_TYPE.Tilt) {
				rotY = rotY / 2;
			}

			if (rotY > 10)
				rotY = 10;
			if (rotY < -10)
				rotY = -10;
			innerCar.rotation = Quaternion.Lerp(innerCar.rotation, Quaternion.Euler(innerCar.rotation.x,rotY,innerCar.rotation.z), Time.deltaTime*10);
		}
			// Car Steering =============
		if (GamePlay.agent.inputHorizontal > 0) {
				// Moves toward x + handling × input at rate deltaTime × 5 × (speed / maxSpeed). At
				// 60 fps, full speed, full input and handling 1.75, that is about 0.146 units per
				// frame. Vector3.Lerp clamps t to 0..1, so there is no sideways drift when stopped
				// or reversing.
				transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x + GamePlay.agent.handlingMultiplier * GamePlay.agent.inputHorizontal, transform.position.y, transform.position.z), Time.deltaTime*5*(speed.z/maxSpeed));
				if(multi==2 && horFlag!=1){
					iTween.RotateTo(innerCar.gameObject, iTween.Hash("rotation",new Vector3(0f,maxAngle,0f),"time",time,"easetype", iTween.EaseType.easeOutSine));
					horFlag=1;
				}
			} else if (GamePlay.agent.inputHorizontal < 0) {
				transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x + GamePlay.agent.handlingMultiplier * GamePlay.agent.inputHorizontal, transform.position.y, transform.position.z), Time.deltaTime*5*(speed.z/maxSpeed));
				if(multi==2 && horFlag!=-1){
					iTween.RotateTo(innerCar.gameObject, iTween.Hash("rotation",new Vector3(0f,-maxAngle,0f),"time",time,"easetype", iTween.EaseType.easeOutSine));
					horFlag=-1;
				}
			} else {
				if(multi==2 && horFlag!=0){
					iTween.RotateTo(innerCar.gameObject, iTween.Hash("rotation",new Vector3(0f,0f,0f),"time",time*1.5f,"easetype", iTween.EaseType.easeOutBack));
					horFlag=0;
				}

			}
		if(GamePlay.agent.inputHorizontal > 0.5f || GamePlay.agent.inputHorizontal < -0.5f){
			dustRight.gameObject.SetActive (true);
			dustLeft.gameObject.SetActive (true);
		}else{
			dustRight.gameObject.SetActive (false);
			dustLeft.gameObject.SetActive (false);
		}

		// Limits are checked after this frame's lateral move.
		manageLimits();

		}

	/// <summary>
	/// Returns true while x is within one unit outside [minX, maxX].
	/// </summary>
	bool isInLimits(Transform tr){
		if (tr.position.x > GamePlay.agent.maxX + 1 || tr.position.x < GamePlay.agent.minX - 1) {
			return false;
		}
		return true;
	}

	void manageLimits(){
		// In game types 1 and 2, driving off track above a quarter of maxSpeed costs 3 ×
		// acceleration per frame: 0.0078 when maxSpeed is 2.
		if (!isInLimits (transform) && speed.z > maxSpeed * 0.25f) {
			if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) {
				speed.z -= acceleration * 3;
			}
		}
		// Each side is toggled from its own emitter position, so only the side over the edge shows
		// leaves.
		if(!isInLimits(leavesRight.transform))
			{
				leavesRight.gameObject.SetActive (true);
			}
			else
			{
				leavesRight.gameObject.SetActive (false);
			}
		if(!isInLimits(leavesLeft.transform))
			{
				leavesLeft.gameObject.SetActive (true);
			}
			else
			{
				leavesLeft.gameObject.SetActive (false);
			}

		// Leaf particles fly at six times forward speed and are hidden at 0.1 or below.
		leavesRight.startSpeed = speed.z*6;
		leavesLeft.startSpeed = speed.z*6;
		if (speed.z <= 0.1f) {
			leavesRight.gameObject.SetActive (false);
			leavesLeft.gameObject.SetActive (false);
		}
	}


		void manageSpeed(){
		// Zeroing throttle during a side hit sends control to the coasting branch below.
		if (sideHitFlag != 0) {
			GamePlay.agent.inputVertical = 0;
		}
		// Accelerating needs forward input, fuel left and no knock-out.
		if (GamePlay.agent.inputVertical > 0 && GamePlay.agent.fuel > 0 && isKnockedOut == 0) {
			// Nitro adds 6 × acceleration per frame up to 1.5 × maxSpeed, with a hard cap of 5.5.
			// It drains 0.3 nitro every frame the branch runs, even at the cap.
			if (GamePlay.agent.nitro > 0) {
				if (speed.z < maxSpeed * 1.5f) {
					speed.z += acceleration*6;
					if (speed.z > 5.5f) {
						speed.z = 5.5f;
					}
				}
				GamePlay.agent.nitro -= 0.3f;
				nitroEffect.gameObject.SetActive (true);

			} else if (speed.z > maxSpeed) {
				speed.z -= acceleration * 10;
				nitroEffect.gameObject.SetActive (false);
			} else if(speed.z <= maxSpeed) {
				nitroEffect.gameObject.SetActive (false);
				// Stepped curve: 6×, 1×, 0.75× and 0.3× acceleration below 30%, 60%, 90% and
				// above. With maxSpeed 2, the car gains 0.0156 per frame up to 0.6.
				if (GamePlay.agent.gameType != 4) {
					if (speed.z < maxSpeed * 0.3f) {
						speed.z += acceleration * 6;
					} else if (speed.z < maxSpeed * 0.6f) {
						speed.z += acceleration;
					} else if (speed.z < maxSpeed * 0.9f) {
						speed.z += acceleration * 0.75f;
					} else {
						speed.z += acceleration * 0.3f;
					}
				}
				// Game type 4 uses the thresholds 30%, 70% and 100%, with only 0.05× near the top.
				if (GamePlay.agent.gameType == 4) {
					if (speed.z < maxSpeed * 0.3f) {
						speed.z += acceleration * 6;
					} else if (speed.z < maxSpeed * 0.7f) {
						speed.z += acceleration * 1;
					} else if (speed.z < maxSpeed) {
						speed.z += acceleration * 0.05f;
					}
				}
				if (speed.z > maxSpeed) {
					speed.z = maxSpeed;
				}

				if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) {
					// Burns speed × 0.01 fuel per frame in game types 1 and 2: 0.02 at speed 2, so
					// 30 units last 1500 frames.
					GamePlay.agent.fuel -= (speed.z) * 0.01f;
				}
				if (GamePlay.agent.fuel <= 0) {
					GamePlay.agent.fuel = 0;
				}
				if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) {
					// At 30 fuel or less, shows the warning and sound once. Once fuel is above 30
					// again, an active popup label is hidden.
					if (GamePlay.agent.fuel <= 30) {
						if (!GamePlay.agent.popUpLabel.IsActive () && fuelLowFlag == 0) {
							GamePlay.agent.popUpLabel.text = "FUEL LOW!";
							GamePlay.agent.popUpLabel.gameObject.SetActive (true);
							fuelLowFlag = 1;
							if (SoundBase.Instance != null) {
								SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.fuelLow);
							}
						}
					} else if (GamePlay.agent.popUpLabel.IsActive ()) {
						GamePlay.agent.popUpLabel.gameObject.SetActive (false);
					}
				}

				// On launch the nose tilts to -4° over 1 s. Past 30% speed it springs back level,
				// and verFlag keeps each tween from restarting.
				if (verFlag == 0 || verFlag == -1) {
					iTween.RotateTo (tempObject, iTween.Hash ("rotation", new Vector3 (-4f, 0f, 0f), "time", 1.0f, "easetype", iTween.EaseType.easeOutSine));
					verFlag = 1;
				}
				if (verFlag == 1 && speed.z > maxSpeed * 0.3) {
					iTween.RotateTo (tempObject, iTween.Hash ("rotation", new Vector3 (0f, 0f, 0f), "time", 2.5f, "easetype", iTween.EaseType.easeOutElastic));
					verFlag = 2;
				}

			}
		} else if (GamePlay.agent.inputVertical < 0) {
			// Reverse input decelerates at 10 × acceleration until speed passes -maxSpeed / 4,
			// which is -0.5 for maxSpeed 2.
			if (speed.z > -(maxSpeed / 4)) {
				speed.z -= acceleration * 10;
			}
		} else {
			// When coasting in game type 4 with fuel and no knock-out, speed drops only to half of
			// maxSpeed.
			if (GamePlay.agent.gameType == 4 && GamePlay.agent.fuel > 0 && GamePlay.player.isKnockedOut != 1) {
				if (speed.z > maxSpeed * .5f) {
					speed.z -= acceleration * GamePlay.agent.brakeMultiplier;
					if (speed.z < maxSpeed * .5f) {
						speed.z = maxSpeed * .5f;
					}
				}
			}else{
				// Otherwise coasting brakes by acceleration × brakeMultiplier and pitches the nose
				// up 3° once. Crossing zero levels the pitch and clamps speed to 0; negative speed
				// is left as is.
				if (speed.z > 0) {
					speed.z -= acceleration * GamePlay.agent.brakeMultiplier;
					if (verFlag != -1) {
						iTween.RotateTo (tempObject, iTween.Hash ("rotation", new Vector3 (3.0f, 0f, 0f), "time", 1.5f, "easetype", iTween.EaseType.easeOutSine));
						verFlag = -1;
					}
					if (speed.z < 0) {
						if (verFlag != 0) {
							iTween.RotateTo (tempObject, iTween.Hash ("rotation", new Vector3 (0f, 0f, 0f), "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
							verFlag = 0;
						}
						speed.z = 0;
					}
				}
			}
		}
		// Pitch comes from tempObject, yaw is kept, and roll is rotY / 2.5, at most ±4°.
		body.eulerAngles = new Vector3 (tempObject.transform.eulerAngles.x, body.eulerAngles.y, rotY / 2.5f);

		// Speed lines appear above 1.5 and scale with speed.
		if (speed.z > 1.5) {
			speedLineEffect.gameObject.SetActive (true);
			if (!speedLineEffect.isPlaying) { 
				speedLineEffect.Play ();
			}
			speedLineEffect.startSpeed = speed.z * 5;
		} else {
			speedLineEffect.gameObject.SetActive (false);
		}
		// These reached codes record how the run ended: out of fuel while stopped, or knocked out
		// and stopped, with the code depending on game type and remaining time.
		if (speed.z <= 0 && GamePlay.agent.fuel <= 0) {
			reached = 2;
		}
		if (speed.z <= 0 && isKnockedOut == 1 && reached == 0) {
			if (GamePlay.agent.gameType == 3) {
				reached = -4;
			} else if (GamePlay.agent.gameType == 4) {
				if (GamePlay.agent.gameTime <= 0) {
					reached = -4;
				} else {
					reached = -5;
				}
			} else {
				reached = 3;
			}
		}
		// When a knock-out is pending and the player ranks last (totalOpponents + 1), the player
		// is knocked out and the opponent count is decremented. Clearing the flag keeps this from
		// repeating.
		if (GamePlay.agent.knockOutFlag == 1  && rank == GamePlay.agent.totalOpponents+1) {
			isKnockedOut = 1;
			GamePlay.agent.totalOpponents--;
			GamePlay.agent.knockOutFlag = 0;
			GamePlay.agent.popUpKOLabel ();
		}
	}

	/// <summary>
	/// Named as the oncomplete callback of the side-hit rotation tweens.
	/// </summary>
	void finishSideHit(){
	}
	/// <summary>
	/// Waits 0.18 s, then pauses through ButtonResponderPause.
	/// </summary>
	IEnumerator pauseGame()
	{
		yield return new WaitForSeconds(0.18f);
		ButtonResponderPause.agent.pauseGame ();
	}
	void OnTriggerEnter(Collider other){
		Opponent opp = other.transform.GetComponent<Opponent>();
		// Every trigger is ignored once raceStatus is 2 or the race is won.
		if (GamePlay.agent.raceStatus == 2 || GamePlay.agent.winFlag == 1) {
			return;
		}
		if(opp!=null){
			// In game types 1 and 2, each opponent contact costs 1 health, and reaching 0 raises
			// opponentHitFlag.
			if(GamePlay.agent.gameType==1 || GamePlay.agent.gameType == 2){
				GamePlay.agent.health -= 1;
				if(GamePlay.agent.health <= 0){
					opponentHitFlag = 1;
				}
			}

			// Player behind the opponent: in game types 1 and 2 the player drops to 60% of the
			// opponent's speed. The nose jolts 5° and springs back over 2 s. Random.Range(0, 2)
			// yields 0 or 1, so the horn plays half the time.
			if(transform.position.z - other.transform.position.z < 0){
				if(GamePlay.agent.gameType==1 || GamePlay.agent.gameType == 2){
					speed.z = opp.speed.z*0.6f;
					Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x, 1, transform.position.z + GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
					dash.parent = transform;
				}
				tempObject.transform.eulerAngles = new Vector3(5f,0,0);
				verFlag = 100;
				if (verFlag != 0) {
					iTween.RotateTo(tempObject,iTween.Hash("rotation",new Vector3(0f,0f,0f),"time",2.0f,"easetype", iTween.EaseType.easeOutElastic));
					verFlag=0;
				}
				if(SoundBase.Instance!=null && Random.Range(0, 2) == 0){
					SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.horn);
				}
			}else{
				// Player ahead or level: the opponent drops to 60% of the player's speed and is
				// nudged one unit left or right at random.
				if(GamePlay.agent.gameType==1 || GamePlay.agent.gameType == 2){
					opp.speed.z = speed.z*0.6f;
					Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x, 0.5f, transform.position.z - GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
					dash.parent = transform;
				}
				other.transform.position += new Vector3(Random.Range(0,2) == 0?1:-1,0,0);
				tempObject.transform.eulerAngles = new Vector3(-5f,0,0);
				verFlag = 100;
				if (verFlag != 0) {
					iTween.RotateTo(tempObject,iTween.Hash("rotation",new Vector3(0f,0f,0f),"time",2.0f,"easetype", iTween.EaseType.easeOutElastic));
					verFlag=0;
				}
			}

			// Runs after the block above, so speeds may be set twice. Opponent type 1 zeroes
			// player health; any other type loses 20 health.
			if(GamePlay.agent.gameType==3){
				if(opp.type!=1){
				opp.health -= 20;
				}

				if(opp.type==1){
					GamePlay.agent.health =0;
					if(GamePlay.agent.health <= 0){
						opponentHitFlag = 1;
					}
				}

				// A wrecked opponent rolls away from the player's side, and the camera focuses on
				// it.
				if(opp.health <= 0){
					opp.health = 0;
					opp.damageCar();
					if(transform.position.x < other.transform.position.x){
						RollOn ro = other.transform.GetComponent<RollOn>();
						ro.rollRight();
					}else{
						RollOn ro = other.transform.GetComponent<RollOn>();
						ro.rollLeft();
					}
					StartCoroutine(GamePlay.agent.focusDamagedOpponent());

				}else{

					// Side contact pushes the opponent 3 units away at lateral speed 0.3. End
					// contact slows the rear car to 85% of the front car's speed.
					if(!isVertical(transform, opp.transform)){
						if(transform.position.x<opp.transform.position.x){
							Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x + GetComponent<Collider>().bounds.size.x/2, 1, transform.position.z), Quaternion.identity) as Transform;
							dash.parent = transform;
							opp.targetX = opp.transform.position.x+3;
							opp.speed.x = 0.3f;

						}else{
							Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x - GetComponent<Collider>().bounds.size.x/2, 1, transform.position.z), Quaternion.identity) as Transform;
							dash.parent = transform;

							opp.targetX = opp.transform.position.x-3;
							opp.speed.x = -0.3f;
						}

					}else{
					if(transform.position.z < opp.transform.position.z){
						speed.z = opp.speed.z*0.85f;
						Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x , 0.5f, transform.position.z + GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
						dash.parent = transform;

					}else{
						opp.speed.z = speed.z*0.85f;
						Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x , 0.5f, transform.position.z - GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
						dash.parent = transform;

					}
				}
				}
			}

			// In game type 4, side contact pushes the opponent 2 units at lateral speed 0.25.
			if(GamePlay.agent.gameType==4){
				if(!isVertical(transform, opp.transform)){
					int colFactor = 0;
					if(transform.position.x<opp.transform.position.x){
						Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x + GetComponent<Collider>().bounds.size.x/2, 1, transform.position.z), Quaternion.identity) as Transform;
						dash.parent = transform;
						if(colFactor==0){
							opp.targetX = opp.transform.position.x+2;
							opp.speed.x = 0.25f;
						}

					}else{
						Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x - GetComponent<Collider>().bounds.size.x/2, 1, transform.position.z), Quaternion.identity) as Transform;
						dash.parent = transform;
						if(colFactor==0){
							opp.targetX = opp.transform.position.x-2;
							opp.speed.x = -0.25f;
						}
					}
				}else{
					// Rear-ending an opponent with health left knocks the player out, unless the
					// car is number 7 or 8. Otherwise the opponent drops to half the player's
					// speed.
					if(transform.position.z < opp.transform.position.z
						&& opp.health != 0
						&& number != 7  && number != 8
					){
						speed.z = opp.speed.z;
					GamePlay.agent.shakeCamera();
						isKnockedOut = 1;
						StartCoroutine(GamePlay.agent.showSmashedPopUp());
						Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x , 0.5f, transform.position.z + GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
						dash.parent = transform;

					}else{

						opp.speed.z = speed.z*0.5f;
						Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x , 0.5f, transform.position.z - GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
						dash.parent = transform;
					}
				}
			}



			if(SoundBase.Instance!=null){
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.playerHitsOpponent);
			}
		}

		// The side comes from the sign of x, and at exactly 0 neither branch runs. The flag check
		// stops repeated triggers on the same side from halving speed again.
		if (other.tag == "RoadObject") {
			if(transform.position.x > 0 && sideHitFlag != 1)
			{
				if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2 || GamePlay.agent.gameType == 3) {
					speed.z = speed.z*0.5f;
					// The crash effect is left unparented, so it stays where the hit happened.
					Transform crash = Instantiate (crashEffect, new Vector3 (transform.position.x, 1f, transform.position.z + GetComponent<Collider>().bounds.size.z/3), Quaternion.identity);
					sideHitFlag = 1;
					Debug.Log ("RightSide");
				}
			}
			if(transform.position.x < 0 && sideHitFlag != -1)
			{
				if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2 || GamePlay.agent.gameType == 3) {
					speed.z = speed.z*0.5f;
					Transform crash = Instantiate (crashEffect, new Vector3 (transform.position.x, 1f, transform.position.z + GetComponent<Collider>().bounds.size.z/3), Quaternion.identity);
					sideHitFlag = -1;
					Debug.Log ("LeftSide");
				}
			}

			// In game type 4, any road object stops the car and knocks it out.
			if(GamePlay.agent.gameType==4){
				speed.z = 0f;
				GamePlay.agent.shakeCamera();
				isKnockedOut = 1;
				StartCoroutine(GamePlay.agent.showSmashedPopUp());
				Transform dash = Instantiate(dashEffectPrefab, new Vector3(transform.position.x , 0.5f, transform.position.z + GetComponent<Collider>().bounds.size.z/2), Quaternion.identity) as Transform;
				dash.parent = transform;
			}

			if(SoundBase.Instance!=null){
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.playerHitsObtacles);
			}
		}

		// A coin counts toward both counters before the HUD text is refreshed.
		if (other.tag == "Coin") {
			Transform coinEff = Instantiate (coinEffectPrefab, other.transform.position, Quaternion.identity) as Transform;
			coinEff.parent = transform;
			Destroy (other.gameObject);
			GamePlay.agent.coinsCollected++;
			GamePlay.agent.gamePlayCoins++;
			GamePlay.agent.coinsText.text = GamePlay.agent.gamePlayCoins.ToString();
			if(SoundBase.Instance!=null){
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.coinCollected);
			}
		}
		// Adds 10 fuel, capped at 105 (100 becomes 105). The pickup is deactivated, not destroyed.
		if (other.tag == "Fuel") {
			Transform fuelEff = Instantiate (fuelEffectPrefab, other.transform.position, Quaternion.identity) as Transform;
			fuelEff.parent = transform;
			other.gameObject.SetActive(false);
			GamePlay.agent.fuel += 10;
			if (GamePlay.agent.fuel > 105) {
				GamePlay.agent.fuel = 105;
			}
			if(SoundBase.Instance!=null){
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.fuelNitroCollected);
			}
		}
		if (other.tag == "Nitro") {
			Transform nitroEff = Instantiate (nitroEffectPrefab, other.transform.position, Quaternion.identity) as Transform;
			nitroEff.parent = transform;
				Destroy (other.gameObject);
			// This raises nitroCount, a different field from the nitro value that manageSpeed
			// burns.
			GamePlay.agent.nitroCount++;
			if(SoundBase.Instance!=null){
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.fuelNitroCollected);
			}
		}
		if (other.tag == "Checkpoint") {
			// Disabling the collider makes each checkpoint trigger only once; its first child
			// turns green.
			other.transform.GetComponent<BoxCollider> ().enabled = false;
			MeshRenderer mr = other.transform.GetChild (0).GetComponent<MeshRenderer> ();
			mr.material.color = Color.green;
			GamePlay.agent.knockOutLastOne ();
		}

	}


		/// <summary>
		/// Returns true when the z gap exceeds 80% of the summed half lengths, meaning front or
		/// rear contact. For two cars 4 long, the threshold is 3.2: a gap of 3.5 is end contact,
		/// and 2 is side contact.
		/// </summary>
		bool isVertical(Transform plr, Transform opp){
			float plrSX = plr.GetComponent<Collider> ().bounds.size.x;
			float plrLength = plr.GetComponent<Collider> ().bounds.size.z;
			float oppSX = opp.GetComponent<Collider> ().bounds.size.x;
			float oppLength = opp.GetComponent<Collider> ().bounds.size.z;
			float zGap = plr.position.z - opp.position.z;
			if (zGap < 0) {
				zGap = -zGap;
			}
			float halfLengthSum = plrLength / 2 + oppLength / 2;
			if (zGap > halfLengthSum * 0.8f) {
			return true;
		} else {
			return false;
		}
	}

}
