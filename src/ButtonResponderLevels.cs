using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A level button on the LevelSelection strip; LevelsManager makes one per level from
/// levelButtonPrefab and sets buttonNumber (the level) and the map icon. A level is open once its
/// rank key for the current game type is non-zero; level 1 is always open.
/// </summary>
public class ButtonResponderLevels : ButtonListener {

	public int buttonNumber;
	public RawImage mapIcon;
	public Button watchVideoButton;

	bool isLocked;
	int scrollFlag;

	public override void OnStart () {
		// Level 1 is always open, so its key is marked reached (-1) when still 0: RaceCompletedStats
		// saves a podium rank only over -1 or a worse rank, and would never keep level 1's.
		if (buttonNumber == 1 && PlayerPrefs.GetInt (rankKey () + 1) == 0) {
			PlayerPrefs.SetInt (rankKey () + 1, -1);
		}
		isLocked = PlayerPrefs.GetInt (rankKey () + buttonNumber) == 0;
		// The level unlocked by the last race stays locked until the strip has scrolled to it and
		// LevelsManager.unlockFreshLevel opens it.
		if (buttonNumber == PlayerPrefs.GetInt ("freshLevelUnlocked")) {
			isLocked = true;
			LevelsManager.agent.animationFlag = 1;
			scrollFlag = 1;
		} else if (buttonNumber == LevelsManager.agent.mapTextures.Length && PlayerPrefs.GetInt ("freshLevelUnlocked") > buttonNumber) {
			// The last level was won: no button is fresh, so the last one starts the scroll, which
			// ends in unlockFreshLevel's "all levels" branch and clears the flag.
			LevelsManager.agent.animationFlag = 1;
			scrollFlag = 1;
		}
		if (isLocked) {
			mapIcon.texture = LevelsManager.agent.lockTexture;
		}
		// A locked level offers a rewarded video only when one is loaded.
		watchVideoButton.gameObject.SetActive (isLocked && CSJSDelegate.RewardVideoHandler_Instance != 0 && CSJSDelegate.rewardBasedVideoIsLoaded);
	}

	public override void OnUpdate () {
		// The scroll waits for the first Update, when LevelsManager has made its tween object.
		if (scrollFlag == 1) {
			scrollFlag = 0;
			LevelsManager.agent.scrollToNextLevel ();
		}
	}

	public override void OnButtonClicked () {
		if (LevelsManager.agent.animationFlag == 1 || JCBridge.purchaseFlag == 1) {
			return;
		}
		if (SoundBase.Instance != null) {
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		}
		if (isLocked) {
			LevelsManager.agent.popUpLabel (rectTransform.position);
			return;
		}
		PlayerPrefs.SetInt ("selectedLevel", buttonNumber);
		LevelsManager.agent.loading ();
		SceneManager.LoadScene ("GamePlay");
	}

	/// <summary>
	/// Opens the freshly unlocked level at the end of the scroll (LevelsManager then puts its map
	/// back on the icon) and lets the strip take input again.
	/// </summary>
	public void unlockLevel () {
		isLocked = false;
		LevelsManager.agent.animationFlag = 0;
	}

	string rankKey () {
		if (PlayerPrefs.GetInt ("gameType") == 2) {
			return "CheckpointLevelRank";
		} else if (PlayerPrefs.GetInt ("gameType") == 3) {
			return "HPLevelRank";
		} else if (PlayerPrefs.GetInt ("gameType") == 4) {
			return "SCLevelRank";
		}
		return "LevelRank";
	}
}
