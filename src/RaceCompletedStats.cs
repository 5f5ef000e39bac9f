/*
 * Runs the end-of-race results screen. Start reads the race outcome from GamePlay, records best
 * ranks and next-level entries in PlayerPrefs, hides the panels and starts a three-second timer,
 * and Update then fades the background in. Once the background is opaque, a top-three finish gets
 * an animated badge with a star burst, while any other rank goes straight to the score tally. The
 * tally is one of four coroutines chosen by GamePlay.agent.gameType; each slides four stat boxes
 * in, counts points up with flying coin sprites, saves the totals and brings up the buttons. The
 * animationFlag field sequences all of this.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class RaceCompletedStats : MonoBehaviour
{
	/// <summary>
	/// Points to the most recently awakened instance so other scripts can reach this screen; Awake
	/// assigns it and nothing here clears it.
	/// </summary>
	public static RaceCompletedStats agent;
	public RawImage background;
	public Image background222;
	public Text headingLabel, totalCoinsLabel;
	public Transform badge;
	public Text positionLabel;
	public Text suffixLabel;
	public RawImage smallBadge;
	public Text smallPositionLabel;
	public RawImage thirdIcon;
	public Image coinsBar;
	public Image fuelBarBg;
	public Image fuelBar;
	public Transform[] statsBoxes;
	public Transform[] buttons;
	public Transform[] coinIcons;
	public Transform bestStarIcon;
	public Transform starPrefab, coinPrefab;
	public Color[] starColors;
	public string[] positionNames;
	public Texture[] positionIcons;
	public Texture clock;
	public Sprite secondsBar;
	public Text mainScore, mainScoreMaximum;
	public Text score_1, scoreMaximum_1;
	public Text score_2, scoreMaximum_2;
	public Text score_3;
	/// <summary>
	/// Screen phase: 0 while the background fades in, 1 once the podium badge is shown, 2 while the
	/// tally runs or is about to start, 3 after it finishes. respondToNextButton acts only on 1 and
	/// 3, so presses during 0 or 2 are ignored.
	/// </summary>
	[HideInInspector] public int animationFlag;
	/// <summary>
	/// Scale the badge has in the scene, saved in Start before the badge is shrunk to zero, so
	/// animateBadge can grow it back to this size.
	/// </summary>
	Vector3 badgeActualScale;
	/// <summary>
	/// Resting position of buttons[0], captured before any slide so launchButtons can put the
	/// button back after respondToNextButton moved it off to the left.
	/// </summary>
	Vector3 nextButtonPosition;
	/// <summary>
	/// finalScore and maximumScore start at zero and only grow inside the launchStats coroutines;
	/// bestCoinsSum totals the saved per-level coin bests in Start.
	/// </summary>
	int rank, finalScore, maximumScore, bestCoinsSum, dummyFlag;
	/// <summary>
	/// Points for finishing first, second and third, indexed by rank minus one; Start fills the
	/// defaults and may replace the first entry depending on the outcome.
	/// </summary>
	int[] positionScores;
	/// <summary>
	/// Real time of the last character revealed by typePositionLabel.
	/// </summary>
	float lastInterval;

	void Awake()
	{
		// Assigned in Awake so it is set before any Start reads it.
		agent = this;
	}

	void Start()
	{
		// Default prize per podium place is 30, 20, 10. The first entry also feeds maximumScore in
		// every tally coroutine, so the overrides below change the displayed maximum as well.
		positionScores = new int[3];
		positionScores[0] = 30;
		positionScores[1] = 20;
		positionScores[2] = 10;

		// Sums bestCoins_1 through bestCoins_30; PlayerPrefs.GetInt returns 0 for a key that was
		// never saved, so unplayed levels add nothing.
		for (int i = 1; i <= 30; i++)
		{
			bestCoinsSum += PlayerPrefs.GetInt ("bestCoins_" + i);
		}
		totalCoinsLabel.text = string.Empty + PlayerPrefs.GetInt ("totalCoins");

		// GamePlay.player.reached selects the heading; a value not listed here leaves the heading
		// as authored in the scene. Outcomes 4 and -4 raise the first-place prize to 50, and -5
		// makes it five per GamePlay.agent.toBeDestroyed, so 8 gives 40.
		if(GamePlay.player.reached == 2)
		{
			headingLabel.text = "FUEL LOW";
		}
		if(GamePlay.player.reached == 3)
		{
			headingLabel.text = "Knocked-Out";
		}
		if(GamePlay.player.reached == 4)
		{
			positionScores[0] = 50;
			headingLabel.text = "Results";
		}
		if(GamePlay.player.reached == -4)
		{
			positionScores[0] = 50;
			headingLabel.text = "Time up";
		}
		if(GamePlay.player.reached == -5)
		{
			positionScores[0] = 5 * GamePlay.agent.toBeDestroyed;
			headingLabel.text = "Busted";
		}

		// All buttons and stat boxes start hidden; the badge path and the tally coroutines
		// activate each one as it slides in.
		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons [i].gameObject.SetActive (false);
		}

		for (int i = 0; i < statsBoxes.Length; i++) 
		{
			statsBoxes [i].gameObject.SetActive (false);
		}
			
		bestStarIcon.gameObject.SetActive (false);

		positionLabel.text = string.Empty;
		// The real scale is saved before the badge and position label collapse to zero, which is
		// the start point of the elastic grow in animateBadge.
		badgeActualScale = badge.localScale;
		badge.localScale = new Vector3 (0, 0, 0);
		positionLabel.transform.localScale = new Vector3 (0, 0, 0);
		// The background starts fully transparent; Update raises its alpha each frame, and
		// reaching full opacity is what triggers the rest of the screen.
		background.color = new Color(background.color.r, background.color.g, background.color.b, 0f);
		animationFlag = 0;

		// setPositionLabel reads the rank as GamePlay reported it, before the clamp below is
		// applied.
		rank = GamePlay.player.rank;
		setPositionLabel ();

		// Reset on every results screen so only a level opened by this race is flagged; the
		// branches below set it to the next level number.
		PlayerPrefs.SetInt ("freshLevelUnlocked", 0);

		// Ranks below 1 count as first, which keeps rank - 1 a valid index into positionScores,
		// positionNames, positionIcons and starColors.
		if(rank < 1)
		{
			rank = 1;
		}
		// Podium finishes update progress under a key prefix per game type (LevelRank,
		// CheckpointLevelRank, HPLevelRank, SCLevelRank), followed by the selected level number.
		// All four branches follow the rule traced on the first.
		if(rank <= 3)
		{
			if (GamePlay.agent.gameType == 1)
			{
				// A stored -1 or a worse (larger) rank is replaced, so the key keeps the best
				// rank. Stored 3 with rank 2 saves 2; stored 1 with rank 2 keeps 1. A stored 0 is
				// left unchanged.
				if(PlayerPrefs.GetInt("LevelRank" + PlayerPrefs.GetInt("selectedLevel")) == -1 || PlayerPrefs.GetInt("LevelRank" + PlayerPrefs.GetInt("selectedLevel")) > rank)
				{
					PlayerPrefs.SetInt("LevelRank" + PlayerPrefs.GetInt("selectedLevel"), rank);
				}
				// The next level's key reads 0 when it was never written. It is then set to -1,
				// and freshLevelUnlocked records that level's number. If the key already holds -1
				// or a rank, neither is touched, so replays do not flag it again.
				if(PlayerPrefs.GetInt("LevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1)) == 0)
				{
					PlayerPrefs.SetInt("LevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1), -1);
					PlayerPrefs.SetInt ("freshLevelUnlocked", PlayerPrefs.GetInt ("selectedLevel") + 1);
				}
				print ("LevelRank" + PlayerPrefs.GetInt ("selectedLevel") + ": " + rank);
			}
			else if (GamePlay.agent.gameType == 2)
			{
				if(PlayerPrefs.GetInt("CheckpointLevelRank" + PlayerPrefs.GetInt("selectedLevel")) == -1 || PlayerPrefs.GetInt("CheckpointLevelRank" + PlayerPrefs.GetInt("selectedLevel")) > rank)
				{
					PlayerPrefs.SetInt("CheckpointLevelRank" + PlayerPrefs.GetInt("selectedLevel"), rank);
				}
				if(PlayerPrefs.GetInt("CheckpointLevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1)) == 0)
				{
					PlayerPrefs.SetInt("CheckpointLevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1), -1);
					PlayerPrefs.SetInt ("freshLevelUnlocked", PlayerPrefs.GetInt ("selectedLevel") + 1);
				}
				print ("CheckpointLevelRank" + PlayerPrefs.GetInt ("selectedLevel") + ": " + rank);
			}
			else if (GamePlay.agent.gameType == 3)
			{
				if(PlayerPrefs.GetInt("HPLevelRank" + PlayerPrefs.GetInt("selectedLevel")) == -1 || PlayerPrefs.GetInt("HPLevelRank" + PlayerPrefs.GetInt("selectedLevel")) > rank)
				{
					PlayerPrefs.SetInt("HPLevelRank" + PlayerPrefs.GetInt("selectedLevel"), rank);
				}
				if(PlayerPrefs.GetInt("HPLevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1)) == 0)
				{
					PlayerPrefs.SetInt("HPLevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1), -1);
					PlayerPrefs.SetInt ("freshLevelUnlocked", PlayerPrefs.GetInt ("selectedLevel") + 1);
				}
				print ("HPLevelRank" + PlayerPrefs.GetInt ("selectedLevel") + ": " + rank);
			}
			else if (GamePlay.agent.gameType == 4)
			{
				if(PlayerPrefs.GetInt("SCLevelRank" + PlayerPrefs.GetInt("selectedLevel")) == -1 || PlayerPrefs.GetInt("SCLevelRank" + PlayerPrefs.GetInt("selectedLevel")) > rank)
				{
					PlayerPrefs.SetInt("SCLevelRank" + PlayerPrefs.GetInt("selectedLevel"), rank);
				}
				if(PlayerPrefs.GetInt("SCLevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1)) == 0)
				{
					PlayerPrefs.SetInt("SCLevelRank" + (PlayerPrefs.GetInt("selectedLevel") + 1), -1);
					PlayerPrefs.SetInt ("freshLevelUnlocked", PlayerPrefs.GetInt ("selectedLevel") + 1);
				}
				print ("SCLevelRank" + PlayerPrefs.GetInt ("selectedLevel") + ": " + rank);
			}
		}

		// Any track playing on the shared SoundBase source is unmuted and stopped before the
		// level-complete one-shot plays on that same source.
		if (SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource> ().isPlaying) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().mute = false;
			SoundBase.Instance.GetComponent<AudioSource> ().Stop ();
		}

		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.levelComplete);
		}

		// Starts a three-second timer that presses the next button on the player's behalf.
		StartCoroutine (NextLevelScreen ());
	}

	/// <summary>
	/// After three seconds of scaled time, calls respondToNextButton once. The call has an effect
	/// only if animationFlag is 1 at that moment (the badge slides out and the tally starts) or 3
	/// (the scene changes); in phase 0 or 2 it does nothing.
	/// </summary>
	IEnumerator NextLevelScreen()
	{
		print ("NextLevelScreen");
		yield return new WaitForSeconds (3);
		respondToNextButton ();
	}

	void Update()
	{
		// Fade rate in alpha per second. The default of 2 takes half a second from zero; a
		// finished race (reached 4) in game types 3 and 4 uses 0.5, so the fade takes two seconds.
		float alphaChangeValue = 2f;

		if(GamePlay.agent.gameType == 3 || GamePlay.agent.gameType == 4)
		{
			if(GamePlay.player.reached == 4)
			{
				alphaChangeValue = 0.5f;
			}
		}

		// background fades in while background222 fades out by the same amount each frame; the
		// flag check below limits the transition to the first frame the alpha reaches 1.
		background.color = new Color(background.color.r, background.color.g, background.color.b, background.color.a + (Time.deltaTime * alphaChangeValue));
		background222.color = new Color(background222.color.r, background222.color.g, background222.color.b, background222.color.a - (Time.deltaTime * alphaChangeValue));
		if (background.color.a >= 1.0f && animationFlag == 0) 
		{
			animationFlag = 1;	
			GamePlay.agent.inputVertical = 0;
			// Podium finishes show the badge and wait for respondToNextButton to start the tally.
			// Other ranks jump to phase 2 and start the tally right here.
			if(rank <= 3)
			{
				animateBadge ();
			}
			else
			{
				animationFlag = 2;
				// launchButton never runs on this path, so the button's resting position must be
				// captured here for launchButtons to restore later.
				nextButtonPosition = buttons [0].position;
				if (GamePlay.agent.gameType == 1) 
				{
					StartCoroutine (launchStats_111 ());
				}
				else if (GamePlay.agent.gameType == 2) 
				{
					StartCoroutine (launchStats_222 ());
				}
				else if (GamePlay.agent.gameType == 3) 
				{
					StartCoroutine (launchStats_333 ());
				}
				else if (GamePlay.agent.gameType == 4) 
				{
					StartCoroutine (launchStats_444 ());
				}
			}
		}
	}

	/// <summary>
	/// Sets the large position label. Race modes 1 and 2 show the rank number with an English
	/// ordinal suffix. Modes 3 and 4 show a takedown or smash count in a 30-point font, centred
	/// horizontally, with the suffix cleared.
	/// </summary>
	void setPositionLabel()
	{
		if (GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) 
		{
			positionLabel.text = string.Empty + rank;
			// Only ranks 1 to 3 get a suffix; any other rank leaves suffixLabel with the text it
			// already had.
			switch(rank)
			{
			case 1:
				suffixLabel.text = "st";
				break;
			case 2:
				suffixLabel.text = "nd";
				break;
			case 3:
				suffixLabel.text = "rd";
				break;
			}
		}
		else if (GamePlay.agent.gameType == 3) 
		{
			positionLabel.text = "Takedowns: " + GamePlay.agent.opponentsTakenDown;
			positionLabel.fontSize = 30;
			// Only the x of the anchored position is zeroed, keeping the authored vertical
			// placement.
			positionLabel.rectTransform.anchoredPosition = new Vector2 (0, positionLabel.rectTransform.anchoredPosition.y);
			suffixLabel.text = string.Empty;
		}
		else if (GamePlay.agent.gameType == 4) 
		{
			positionLabel.text = "Smash Count: " +GamePlay.agent.totalDestroyed;
			positionLabel.fontSize = 30;
			positionLabel.rectTransform.anchoredPosition = new Vector2 (0, positionLabel.rectTransform.anchoredPosition.y);
			suffixLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Typewriter reveal of positionNames[rank - 1]. Each call made at least 0.15 s of real time
	/// after the last reveal extends the label by one character, until it matches the full name.
	/// The next text is a prefix of the name one character longer than the current label. Real time
	/// keeps the pace independent of Time.timeScale.
	/// </summary>
	void typePositionLabel()
	{
		string full_text = positionNames[rank - 1];
		float time = Time.realtimeSinceStartup;
		float interval = 0.15f;
		if (positionLabel.text.Length < full_text.Length)
		{
			if (time > lastInterval + interval) 
			{
				lastInterval = time;
				string newSubstring = full_text.Substring (0, positionLabel.text.Length + 1);
				if (positionLabel.text != newSubstring) {
					positionLabel.text = newSubstring;
				}
			}
		}
	}

	/// <summary>
	/// Points both badges at the podium icon for the rank and sets the small label: the place name
	/// for races, counts for modes 3 and 4. It then starts the star burst and grows the badge and
	/// position label from zero to badgeActualScale over two seconds with an elastic ease.
	/// </summary>
	void animateBadge()
	{
		badge.GetComponent<RawImage> ().texture = positionIcons [rank - 1];
		smallBadge.texture = positionIcons [rank - 1];
		smallPositionLabel.text = positionNames [rank - 1];
		if (GamePlay.agent.gameType == 3)
		{
			smallPositionLabel.text = "Takedowns: " + GamePlay.agent.opponentsTakenDown;
		}
		if (GamePlay.agent.gameType == 4)
		{
			smallPositionLabel.text = "Smash count: " + GamePlay.agent.totalDestroyed;
		}
		StartCoroutine (animate2DStars ());
		iTween.ScaleTo (badge.gameObject, iTween.Hash ("scale", badgeActualScale, "time", 2f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "animate2DStars", "oncompleteta", gameObject));
		iTween.ScaleTo (positionLabel.gameObject, iTween.Hash ("scale", badgeActualScale, "time", 2f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "animate2DStars", "oncompleteta", gameObject));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.animateBadge);
		}
	}

	/// <summary>
	/// Star burst. After 0.1 s it spawns 100 star sprites at the badge, tinted with starColors[rank
	/// - 1]. Each flies in one second to a random point within 30% of the screen width and height
	/// of its start. One second after the spawn, buttons[0] is brought up.
	/// </summary>
	IEnumerator animate2DStars()
	{
		yield return new WaitForSeconds (0.1f);
		for (int i = 1; i <= 100; i++) 
		{
			Transform ts = Instantiate (starPrefab, badge.position, Quaternion.identity);
			ts.GetComponent<RawImage> ().color = starColors [rank - 1];
			// Parented to the badge's parent so the stars sit in the same UI hierarchy as the
			// badge.
			ts.SetParent (badge.parent);
			Vector3 targetPosition = new Vector3 (ts.position.x + Random.Range (-Screen.width * 0.3f, Screen.width * 0.3f), ts.position.y + Random.Range (-Screen.height * 0.3f, Screen.height * 0.3f));
			iTween.MoveTo (ts.gameObject, iTween.Hash ("position", targetPosition, "time", 1f, "easetype", iTween.EaseType.easeOutSine));
		}
		yield return new WaitForSeconds (1);

		launchButton ();
	}

	/// <summary>
	/// Shows only buttons[0]. It records the button's resting position, drops it 300 units and
	/// tweens it back up over half a second, so it rises into place.
	/// </summary>
	void launchButton()
	{
		nextButtonPosition = buttons [0].position;

		for (int i = 0; i < 1; i++)
		{
			buttons [i].position = new Vector3 (buttons [i].position.x, buttons [i].position.y - 300, buttons [i].position.z);
			buttons[i].gameObject.SetActive(true);
			iTween.MoveTo (buttons [i].gameObject, iTween.Hash ("delay", i * 0.25f, "position", new Vector3 (buttons [i].position.x, buttons [i].position.y + 300, buttons [i].position.z), 
				"time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		}
	}

	/// <summary>
	/// Brings in every button once the tally ends. buttons[0] first returns to nextButtonPosition
	/// because respondToNextButton slid it off screen. Each button then rises 300 units into place,
	/// delayed 0.25 s per index, so with four buttons the last starts 0.75 s after the first.
	/// </summary>
	void launchButtons()
	{
		buttons [0].position = nextButtonPosition;

		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons [i].position = new Vector3 (buttons [i].position.x, buttons [i].position.y - 300, buttons [i].position.z);
			buttons[i].gameObject.SetActive(true);
			iTween.MoveTo (buttons [i].gameObject, iTween.Hash ("delay", i * 0.25f, "position", new Vector3 (buttons [i].position.x, buttons [i].position.y + 300, buttons [i].position.z), 
				"time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		}
	}

	/// <summary>
	/// Handler for the next button and the three-second timer. In phase 1 it slides the badge,
	/// position label and buttons[0] to x = -Screen.width / 2 over one second, and launchStats runs
	/// as the badge tween's completion callback on this object. In phase 3 it stops the music,
	/// hides the remove-ads button and loads LevelSelection.
	/// </summary>
	public void respondToNextButton()
	{
		if (animationFlag == 1) 
		{
			iTween.MoveTo (badge.gameObject, iTween.Hash("position", new Vector3 (-Screen.width / 2f, badge.position.y, badge.position.z), "time", 1f, 
				"easetype", iTween.EaseType.easeInBack, "oncomplete", "launchStats", "oncompletetarget", gameObject));
			iTween.MoveTo (positionLabel.gameObject, iTween.Hash ("position", new Vector3 (-Screen.width / 2f, positionLabel.transform.position.y, positionLabel.transform.position.z), "time", 1f, 
				"easetype", iTween.EaseType.easeInBack));
			iTween.MoveTo (buttons [0].gameObject, iTween.Hash ("position", new Vector3 (-Screen.width / 2f, buttons [0].transform.position.y, buttons [0].transform.position.z), "time", 1f, 
				"easetype", iTween.EaseType.easeInBack));

			// Set immediately rather than when the slide ends, so repeated presses during the
			// one-second slide do nothing.
			animationFlag = 2;
		}
		else if (animationFlag == 3)
		{
			if (SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource> ().isPlaying) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().mute = false;
				SoundBase.Instance.GetComponent<AudioSource> ().Stop ();
			}
			if (AdsRemover.agent != null)
			{
				AdsRemover.agent.hideRemoveAdsButton ();
			}
			SceneManager.LoadScene ("LevelSelection");
		}
	}

	/// <summary>
	/// Completion target of the badge slide; picks the tally coroutine for the current game type,
	/// and a type outside 1 to 4 starts none.
	/// </summary>
	public void launchStats()
	{
		if (GamePlay.agent.gameType == 1) 
		{
			StartCoroutine (launchStats_111 ());
		}
		else if (GamePlay.agent.gameType == 2) 
		{
			StartCoroutine (launchStats_222 ());
		}
		else if (GamePlay.agent.gameType == 3) 
		{
			StartCoroutine (launchStats_333 ());
		}
		else if (GamePlay.agent.gameType == 4) 
		{
			StartCoroutine (launchStats_444 ());
		}
	}

	/// <summary>
	/// Tally for game type 1. Points come, in order, from the podium prize, the coins collected and
	/// tenths of remaining fuel. Each source is counted up one point per tick, with a coin sprite
	/// flying from its box icon to the total icon. Each amount is added to finalScore before its
	/// count starts, and the coroutine ends by saving and entering phase 3.
	/// </summary>
	public IEnumerator launchStats_111()
	{
		if (AdsRemover.agent != null) 
		{
			AdsRemover.agent.showRemoveAdsButtonLeft ();
			AdsRemover.agent.setMovingTextYPosition (Screen.height * 0.186f);
		}
		// Maximum = first-place prize + 75% of the level's coins (truncated) + 5. With a prize of
		// 50 and 40 coins this is 50 + 30 + 5 = 85.
		maximumScore += positionScores [0];
		maximumScore += (int)(GamePlay.agent.totalCoins * 0.75f);
		maximumScore += 5;

		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;
		// An off-podium race finish switches the small badge to the fourth icon and text such as
		// "5: Race Lost", so positionIcons needs at least four entries.
		if (rank > 3) 
		{
			smallBadge.texture = positionIcons [3];
			smallPositionLabel.text = string.Empty + rank + ": Race Lost";
		}
		// Each box starts half a screen width beyond the right edge and eases back to the
		// horizontal centre over one second. The 0.5 s and 1 s waits let the next box start while
		// the previous one is still settling.
		statsBoxes [0].position = new Vector3 (Screen.width * 1.5f, statsBoxes [0].position.y, statsBoxes [0].position.z);
		statsBoxes [0].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [0].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [0].position.y, statsBoxes [0].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (0.5f);

		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores [0];
		statsBoxes [1].position = new Vector3 (Screen.width * 1.5f, statsBoxes [1].position.y, statsBoxes [1].position.z);
		statsBoxes [1].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [1].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [1].position.y, statsBoxes [1].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		// Only podium ranks earn the prize, counted one point per 0.01 s wait. Each wait lasts at
		// least one frame, so a 30-point prize takes at least 30 frames.
		if (rank <= 3) 
		{
			finalScore += positionScores [rank - 1];
			for (int i = 1; i <= positionScores[rank - 1]; i++) 
			{
				score_1.text = string.Empty + i;
				mainScore.text = string.Empty + (i);
				Transform coin = Instantiate (coinPrefab, coinIcons [1].position, Quaternion.identity);
				coin.SetParent (badge.parent);
				// Each coin spawns on its box's icon (coinIcons[1] for the prize) and flies to
				// coinIcons[0], the total's icon, in 0.1 s.
				iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
				if (SoundBase.Instance != null) 
				{
					SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
				}
				yield return new WaitForSeconds (0.01f);
			}
			score_1.text = string.Empty + positionScores [rank - 1];
			mainScore.text = string.Empty + (positionScores [rank - 1]);
		}
		else
		{
			score_1.text = "0";
			mainScore.text = "0";
		}

		// The coin box shows collected over the level total. The bar is set to i / totalCoins per
		// tick, so collecting 12 of 40 ends at 0.3.
		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0;
		statsBoxes [2].position = new Vector3 (Screen.width * 1.5f, statsBoxes [2].position.y, statsBoxes [2].position.z);
		statsBoxes [2].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [2].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [2].position.y, statsBoxes [2].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		// During this count the main total shows prize + i for podium ranks and just i otherwise,
		// matching the points banked so far.
		finalScore += GamePlay.agent.coinsCollected;
		for (int i = 1; i <= GamePlay.agent.coinsCollected; i++) 
		{
			score_2.text = string.Empty + i;
			if (rank <= 3) 
			{
				mainScore.text = string.Empty + (positionScores [rank - 1] + i);
			}
			else
			{
				mainScore.text = string.Empty + (i);
			}
			coinsBar.fillAmount = (float)i / (float)GamePlay.agent.totalCoins;
			Transform coin = Instantiate (coinPrefab, coinIcons [2].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.05f);
		}
		// Final values are written after the loop so they are correct even when nothing was
		// collected and the loop never ran.
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / (float)GamePlay.agent.totalCoins;
		score_2.text = string.Empty + GamePlay.agent.coinsCollected;
		mainScore.text = string.Empty + (finalScore);

		score_3.text = "0";
		// The fuel bar starts at fuel out of 100 and drains as the bonus is paid out.
		fuelBar.fillAmount = GamePlay.agent.fuel / 100f;
		statsBoxes [3].position = new Vector3 (Screen.width * 1.5f, statsBoxes [3].position.y, statsBoxes [3].position.z);
		statsBoxes [3].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [3].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [3].position.y, statsBoxes [3].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		// An interstitial is requested just before the fuel count unless the adsRemoved preference
		// is nonzero.
		if (PlayerPrefs.GetInt ("adsRemoved") == 0)
		{
			JCBridge.LaunchAdInterstitial ();
		}
		// The cast binds before the division: fuel 73.6 becomes 73, then 73 / 10 gives 7 points.
		// In the loop the bar is set to (7 - i) / 10, so 0.6 after the first tick and 0 after the
		// last.
		finalScore += (int)GamePlay.agent.fuel / 10;
		for (int i = 1; i <= (int)GamePlay.agent.fuel / 10; i++) 
		{
			score_3.text = string.Empty + i;
			if (rank <= 3) 
			{
				mainScore.text = string.Empty + (positionScores [rank - 1] + GamePlay.agent.coinsCollected + i);
			}
			else
			{
				mainScore.text = string.Empty + (GamePlay.agent.coinsCollected + i);
			}
			fuelBar.fillAmount = ((int)GamePlay.agent.fuel / 10 - i) / 10f;
			Transform coin = Instantiate (coinPrefab, coinIcons [3].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.15f);
		}
		// Uses float division then truncation; for non-negative fuel this equals the count above,
		// so 73.6 / 10 = 7.36 shows 7.
		score_3.text = string.Empty + (int)(GamePlay.agent.fuel / 10f);
		mainScore.text = string.Empty + (finalScore);

		// Persists the results. The whole finalScore is added to the coin balance and the level's
		// maximum is overwritten. The per-level best (0 if never saved) is only raised, and
		// raising it shows the best-star icon and plays its sound.
		PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + finalScore);
		PlayerPrefs.SetInt ("maximumScore" + PlayerPrefs.GetInt ("selectedLevel"), maximumScore);
		if (PlayerPrefs.GetInt ("finalScore" + PlayerPrefs.GetInt ("selectedLevel")) < finalScore) 
		{
			PlayerPrefs.SetInt ("finalScore" + PlayerPrefs.GetInt ("selectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive (true);
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.bestStar);
			}
		}
		yield return new WaitForSeconds (0.25f);
		// Only when something was earned, a single coin flies from the total icon to coinIcons[4]
		// and the balance label refreshes.
		if (finalScore > 0) 
		{
			Transform ts = Instantiate (coinPrefab, coinIcons [0].position, Quaternion.identity) as Transform;
			ts.SetParent (badge.parent);
			iTween.MoveTo (ts.gameObject, iTween.Hash ("position", coinIcons [4].position, "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = string.Empty + PlayerPrefs.GetInt ("totalCoins");
		}

		// Buttons come in, and phase 3 lets the next button leave the scene.
		launchButtons ();
		animationFlag = 3;
	}

	/// <summary>
	/// Same flow and scoring as launchStats_111; it differs in the small label text and saves the
	/// best under checkpointFinalScore plus the level number.
	/// </summary>
	public IEnumerator launchStats_222()
	{
		if (AdsRemover.agent != null) 
		{
			AdsRemover.agent.showRemoveAdsButtonLeft ();
			AdsRemover.agent.setMovingTextYPosition (Screen.height * 0.186f);
		}
		maximumScore += positionScores [0];
		maximumScore += (int)(GamePlay.agent.totalCoins * 0.75f);
		maximumScore += 5;

		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;
		// Rank 1 reports every opponent knocked out; any higher rank names the place where the
		// player was knocked out.
		if (rank > 1) 
		{
			smallPositionLabel.text = "you got knocked-out at\nposition-" + rank;
		}
		else if (rank == 1) 
		{
			smallPositionLabel.text = "you have knocked-out\nall the opponents";
		}
		statsBoxes [0].position = new Vector3 (Screen.width * 1.5f, statsBoxes [0].position.y, statsBoxes [0].position.z);
		statsBoxes [0].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [0].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [0].position.y, statsBoxes [0].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (0.5f);

		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores [0];
		statsBoxes [1].position = new Vector3 (Screen.width * 1.5f, statsBoxes [1].position.y, statsBoxes [1].position.z);
		statsBoxes [1].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [1].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [1].position.y, statsBoxes [1].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		// Prize count matches game type 1: podium ranks only, one point per 0.01 s wait.
		if (rank <= 3) 
		{
			finalScore += positionScores [rank - 1];
			for (int i = 1; i <= positionScores[rank - 1]; i++) 
			{
				score_1.text = string.Empty + i;
				mainScore.text = string.Empty + (i);
				Transform coin = Instantiate (coinPrefab, coinIcons [1].position, Quaternion.identity);
				coin.SetParent (badge.parent);
				iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
				if (SoundBase.Instance != null) 
				{
					SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
				}
				yield return new WaitForSeconds (0.01f);
			}
			score_1.text = string.Empty + positionScores [rank - 1];
			mainScore.text = string.Empty + (positionScores [rank - 1]);
		}
		else
		{
			score_1.text = "0";
			mainScore.text = "0";
		}

		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0;
		statsBoxes [2].position = new Vector3 (Screen.width * 1.5f, statsBoxes [2].position.y, statsBoxes [2].position.z);
		statsBoxes [2].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [2].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [2].position.y, statsBoxes [2].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		finalScore += GamePlay.agent.coinsCollected;
		for (int i = 1; i <= GamePlay.agent.coinsCollected; i++) 
		{
			score_2.text = string.Empty + i;
			if (rank <= 3) 
			{
				mainScore.text = string.Empty + (positionScores [rank - 1] + i);
			}
			else
			{
				mainScore.text = string.Empty + (i);
			}
			coinsBar.fillAmount = (float)i / (float)GamePlay.agent.totalCoins;
			Transform coin = Instantiate (coinPrefab, coinIcons [2].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / (float)GamePlay.agent.totalCoins;
		score_2.text = string.Empty + GamePlay.agent.coinsCollected;
		mainScore.text = string.Empty + (finalScore);

		score_3.text = "0";
		fuelBar.fillAmount = GamePlay.agent.fuel / 100f;
		statsBoxes [3].position = new Vector3 (Screen.width * 1.5f, statsBoxes [3].position.y, statsBoxes [3].position.z);
		statsBoxes [3].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [3].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [3].position.y, statsBoxes [3].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		if (PlayerPrefs.GetInt ("adsRemoved") == 0)
		{
			JCBridge.LaunchAdInterstitial ();
		}
		// Fuel bonus matches type 1: whole fuel units, integer-divided by ten.
		finalScore += (int)GamePlay.agent.fuel / 10;
		for (int i = 1; i <= (int)GamePlay.agent.fuel / 10; i++) 
		{
			score_3.text = string.Empty + i;
			if (rank <= 3) 
			{
				mainScore.text = string.Empty + (positionScores [rank - 1] + GamePlay.agent.coinsCollected + i);
			}
			else
			{
				mainScore.text = string.Empty + (GamePlay.agent.coinsCollected + i);
			}
			fuelBar.fillAmount = ((int)GamePlay.agent.fuel / 10 - i) / 10f;
			Transform coin = Instantiate (coinPrefab, coinIcons [3].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.15f);
		}
		score_3.text = string.Empty + (int)(GamePlay.agent.fuel / 10f);
		mainScore.text = string.Empty + (finalScore);

		PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + finalScore);
		PlayerPrefs.SetInt ("maximumScore" + PlayerPrefs.GetInt ("selectedLevel"), maximumScore);
		// Best score for this mode; only a higher finalScore replaces it.
		if (PlayerPrefs.GetInt ("checkpointFinalScore" + PlayerPrefs.GetInt ("selectedLevel")) < finalScore) 
		{
			PlayerPrefs.SetInt ("checkpointFinalScore" + PlayerPrefs.GetInt ("selectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive (true);
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.bestStar);
			}
		}
		yield return new WaitForSeconds (0.25f);
		if (finalScore > 0) 
		{
			Transform ts = Instantiate (coinPrefab, coinIcons [0].position, Quaternion.identity) as Transform;
			ts.SetParent (badge.parent);
			iTween.MoveTo (ts.gameObject, iTween.Hash ("position", coinIcons [4].position, "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = string.Empty + PlayerPrefs.GetInt ("totalCoins");
		}

		launchButtons ();
		animationFlag = 3;
	}

	/// <summary>
	/// Tally for game type 3. The first box pays 10 points per takedown instead of a podium prize
	/// and the second pays collected coins. The third pays one point per whole second of
	/// GamePlay.agent.gameTime instead of fuel. Best scores go under hpFinalScore plus the level
	/// number.
	/// </summary>
	public IEnumerator launchStats_333()
	{
		if (AdsRemover.agent != null)
		{
			AdsRemover.agent.showRemoveAdsButtonLeft ();
			AdsRemover.agent.setMovingTextYPosition (Screen.height * 0.186f);
		}
		// Maximum = first-place prize + all level coins + 20. With a prize of 50 and 40 coins this
		// is 110.
		maximumScore += positionScores [0];
		maximumScore += GamePlay.agent.totalCoins;
		maximumScore += 20;

		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;

		smallPositionLabel.text = "Take Downs: " + GamePlay.agent.opponentsTakenDown;
		// Only ranks 10 and 1 change the small badge icon here; other ranks keep the texture it
		// already had.
		if (rank == 10) 
		{
			smallBadge.texture = positionIcons [3];
		}
		if (rank == 1) 
		{
			smallBadge.texture = positionIcons [0];
		}

		statsBoxes [0].position = new Vector3 (Screen.width * 1.5f, statsBoxes [0].position.y, statsBoxes [0].position.z);
		statsBoxes [0].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [0].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [0].position.y, statsBoxes [0].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (0.5f);

		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores [0];
		statsBoxes [1].position = new Vector3 (Screen.width * 1.5f, statsBoxes [1].position.y, statsBoxes [1].position.z);
		statsBoxes [1].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [1].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [1].position.y, statsBoxes [1].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);

		// Takedown points: 4 takedowns give 40, counted one per 0.01 s wait.
		finalScore += GamePlay.agent.opponentsTakenDown * 10;
		for (int i = 1; i <= GamePlay.agent.opponentsTakenDown * 10; i++) 
		{
			score_1.text = string.Empty + i;
			mainScore.text = string.Empty + (i);
			Transform coin = Instantiate (coinPrefab, coinIcons [1].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.01f);
		}
		score_1.text = string.Empty + (GamePlay.agent.opponentsTakenDown * 10);
		mainScore.text = string.Empty + (GamePlay.agent.opponentsTakenDown * 10);

		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0;
		statsBoxes [2].position = new Vector3 (Screen.width * 1.5f, statsBoxes [2].position.y, statsBoxes [2].position.z);
		statsBoxes [2].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [2].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [2].position.y, statsBoxes [2].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);

		finalScore += GamePlay.agent.coinsCollected;
		for (int i = 1; i <= GamePlay.agent.coinsCollected; i++) 
		{
			score_2.text = string.Empty + i;
			// Running total = takedown points + coins counted so far.
			mainScore.text = string.Empty + (GamePlay.agent.opponentsTakenDown * 10 + i);
			coinsBar.fillAmount = (float)i / (float)GamePlay.agent.totalCoins;
			Transform coin = Instantiate (coinPrefab, coinIcons [2].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / (float)GamePlay.agent.totalCoins;
		score_2.text = string.Empty + GamePlay.agent.coinsCollected;
		mainScore.text = string.Empty + (finalScore);

		score_3.text = "0";
		// The third box is repurposed as a timer, with a clock icon, the seconds sprite and a gray
		// fill starting at gameTime out of 180.
		fuelBar.fillAmount = GamePlay.agent.gameTime / 180f;
		thirdIcon.texture = clock;
		fuelBar.sprite = secondsBar;
		fuelBar.color = Color.gray;
		statsBoxes [3].position = new Vector3 (Screen.width * 1.5f, statsBoxes [3].position.y, statsBoxes [3].position.z);
		statsBoxes [3].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [3].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [3].position.y, statsBoxes [3].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		if (PlayerPrefs.GetInt ("adsRemoved") == 0)
		{
			JCBridge.LaunchAdInterstitial ();
		}
		// Time bonus: a gameTime of 95.7 pays 95 points, and the bar drains as (95 - i) / 180,
		// reaching 0 on the last tick.
		finalScore += (int)GamePlay.agent.gameTime;
		for (int i = 1; i <= (int)GamePlay.agent.gameTime; i++) 
		{
			score_3.text = string.Empty + i;
			mainScore.text = string.Empty + (GamePlay.agent.opponentsTakenDown * 10 + GamePlay.agent.coinsCollected + i);
			fuelBar.fillAmount = ((int)GamePlay.agent.gameTime - i) / 180f;
			Transform coin = Instantiate (coinPrefab, coinIcons [3].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.02f);
		}
		score_3.text = string.Empty + (int)GamePlay.agent.gameTime;
		mainScore.text = string.Empty + (finalScore);

		PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + finalScore);
		PlayerPrefs.SetInt ("maximumScore" + PlayerPrefs.GetInt ("selectedLevel"), maximumScore);
		// hpFinalScore plus the level number holds this mode's best; only a higher score replaces
		// it.
		if (PlayerPrefs.GetInt ("hpFinalScore" + PlayerPrefs.GetInt ("selectedLevel")) < finalScore) 
		{
			PlayerPrefs.SetInt ("hpFinalScore" + PlayerPrefs.GetInt ("selectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive (true);
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.bestStar);
			}
		}
		yield return new WaitForSeconds (0.25f);
		if (finalScore > 0) 
		{
			Transform ts = Instantiate (coinPrefab, coinIcons [0].position, Quaternion.identity) as Transform;
			ts.SetParent (badge.parent);
			iTween.MoveTo (ts.gameObject, iTween.Hash ("position", coinIcons [4].position, "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = string.Empty + PlayerPrefs.GetInt ("totalCoins");
		}

		launchButtons ();
		animationFlag = 3;
	}

	/// <summary>
	/// Tally for game type 4, built like launchStats_333 but paying 5 points per
	/// GamePlay.agent.totalDestroyed in the first box and saving the best under scFinalScore plus
	/// the level number.
	/// </summary>
	public IEnumerator launchStats_444()
	{
		if (AdsRemover.agent != null) 
		{
			AdsRemover.agent.showRemoveAdsButtonLeft ();
			AdsRemover.agent.setMovingTextYPosition (Screen.height * 0.186f);
		}
		maximumScore += positionScores [0];
		maximumScore += GamePlay.agent.totalCoins;
		maximumScore += 20;

		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;

		smallPositionLabel.text = "Smash Count: " + GamePlay.agent.totalDestroyed;
		if (rank == 10) 
		{
			smallBadge.texture = positionIcons [3];
		}
		if (rank == 1) 
		{
			smallBadge.texture = positionIcons [0];
		}

		statsBoxes [0].position = new Vector3 (Screen.width * 1.5f, statsBoxes [0].position.y, statsBoxes [0].position.z);
		statsBoxes [0].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [0].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [0].position.y, statsBoxes [0].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (0.5f);

		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores [0];
		statsBoxes [1].position = new Vector3 (Screen.width * 1.5f, statsBoxes [1].position.y, statsBoxes [1].position.z);
		statsBoxes [1].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [1].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [1].position.y, statsBoxes [1].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);

		// Smash points: 12 destroyed give 60, counted one per 0.01 s wait.
		finalScore += GamePlay.agent.totalDestroyed * 5;
		for (int i = 1; i <= GamePlay.agent.totalDestroyed * 5; i++) 
		{
			score_1.text = string.Empty + i;
			mainScore.text = string.Empty + (i);
			Transform coin = Instantiate (coinPrefab, coinIcons [1].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.01f);
		}
		score_1.text = string.Empty + (GamePlay.agent.totalDestroyed * 5);
		mainScore.text = string.Empty + (GamePlay.agent.totalDestroyed * 5);

		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0;
		statsBoxes [2].position = new Vector3 (Screen.width * 1.5f, statsBoxes [2].position.y, statsBoxes [2].position.z);
		statsBoxes [2].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [2].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [2].position.y, statsBoxes [2].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);

		finalScore += GamePlay.agent.coinsCollected;
		for (int i = 1; i <= GamePlay.agent.coinsCollected; i++) 
		{
			score_2.text = string.Empty + i;
			// Running total = smash points + coins counted so far.
			mainScore.text = string.Empty + (GamePlay.agent.totalDestroyed * 5 + i);
			coinsBar.fillAmount = (float)i / (float)GamePlay.agent.totalCoins;
			Transform coin = Instantiate (coinPrefab, coinIcons [2].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / (float)GamePlay.agent.totalCoins;
		score_2.text = string.Empty + GamePlay.agent.coinsCollected;
		mainScore.text = string.Empty + (finalScore);

		score_3.text = "0";
		// The third box becomes a timer, as in type 3, starting at gameTime out of 180.
		fuelBar.fillAmount = GamePlay.agent.gameTime / 180f;
		thirdIcon.texture = clock;
		fuelBar.sprite = secondsBar;
		fuelBar.color = Color.gray;
		statsBoxes [3].position = new Vector3 (Screen.width * 1.5f, statsBoxes [3].position.y, statsBoxes [3].position.z);
		statsBoxes [3].gameObject.SetActive (true);
		iTween.MoveTo (statsBoxes [3].gameObject, iTween.Hash ("position", new Vector3 (Screen.width / 2f, statsBoxes [3].position.y, statsBoxes [3].position.z), "time", 1f, 
			"easetype", iTween.EaseType.easeOutBack));
		if (SoundBase.Instance != null) 
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.whooshSound);
		}
		yield return new WaitForSeconds (1);
		if (PlayerPrefs.GetInt ("adsRemoved") == 0)
		{
			JCBridge.LaunchAdInterstitial ();
		}
		// Same time bonus as type 3: one point per whole second of gameTime.
		finalScore += (int)GamePlay.agent.gameTime;
		for (int i = 1; i <= (int)GamePlay.agent.gameTime; i++) 
		{
			score_3.text = string.Empty + i;
			mainScore.text = string.Empty + (GamePlay.agent.totalDestroyed * 5 + GamePlay.agent.coinsCollected + i);
			fuelBar.fillAmount = ((int)GamePlay.agent.gameTime - i) / 180f;
			Transform coin = Instantiate (coinPrefab, coinIcons [3].position, Quaternion.identity);
			coin.SetParent (badge.parent);
			iTween.MoveTo (coin.gameObject, iTween.Hash ("position", coinIcons [0].position, "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.tickSound);
			}
			yield return new WaitForSeconds (0.02f);
		}
		score_3.text = string.Empty + (int)GamePlay.agent.gameTime;
		mainScore.text = string.Empty + (finalScore);

		// Same persistence as the other modes: the balance grows, the level maximum is
		// overwritten, and the best is kept unless beaten.
		PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + finalScore);
		PlayerPrefs.SetInt ("maximumScore" + PlayerPrefs.GetInt ("selectedLevel"), maximumScore);
		if (PlayerPrefs.GetInt ("scFinalScore" + PlayerPrefs.GetInt ("selectedLevel")) < finalScore) 
		{
			PlayerPrefs.SetInt ("scFinalScore" + PlayerPrefs.GetInt ("selectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive (true);
			if (SoundBase.Instance != null) 
			{
				SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.bestStar);
			}
		}
		yield return new WaitForSeconds (0.25f);
		if (finalScore > 0) 
		{
			Transform ts = Instantiate (coinPrefab, coinIcons [0].position, Quaternion.identity) as Transform;
			ts.SetParent (badge.parent);
			iTween.MoveTo (ts.gameObject, iTween.Hash ("position", coinIcons [4].position, "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = string.Empty + PlayerPrefs.GetInt ("totalCoins");
		}

		launchButtons ();
		// Phase 3 is set only after counting and saving, so the next button cannot leave the scene
		// while the tally is still running.
		animationFlag = 3;
	}
}
