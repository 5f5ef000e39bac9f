/*
 * Handles crashes. Each frame it watches the Player hit flags and, while the game runs, starts a
 * crash sequence that saves coins, may show an interstitial, shakes the camera, pauses gameplay
 * and takes one health. If health runs out, a continue dialog offers to spend coins to restore
 * full health; otherwise the game resumes by itself. Resuming marks the current hit as handled,
 * then clears the flags after 0.6 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class CrashedAlert : MonoBehaviour {
	public GameObject crashAlert;
	public UnityEngine.UI.Text coinsText;
	public GameObject coinsAlert;
	private int requiredScore;
    private bool isButtonPressed = true;

    public UnityEngine.UI.Button[] continueButton;

    /// <summary>
    /// Coins charged per level number to continue after health runs out.
    /// </summary>
    public int coinsForContinue = 10;
    void Start()
    {

        coinsAlert.SetActive(false);
        crashAlert.SetActive(false);
    }
    void Update () {


	

					// Each check needs isPaused 0, and the crash coroutine sets isPaused to 1
					// before its first yield, so one hit starts only one sequence.
					if (Player.sideHitFlag == 1 && GamePlay.agent.isPaused == 0) {
                          
                            StartCoroutine("ShowCrashedAlert"); // Display crashed alert

						}
						if (Player.sideHitFlag == -1 && GamePlay.agent.isPaused == 0) {
								
								StartCoroutine("ShowCrashedAlert"); // Display crashed alert
								
						}
						if (Player.opponentHitFlag == 1 && GamePlay.agent.isPaused == 0) {

								StartCoroutine("ShowCrashedAlert"); // Display crashed alert
						}
		
	}
	IEnumerator DisableSound(){
		yield return new WaitForSeconds (0.25f);
		Camera.main.gameObject.GetComponent<AudioListener> ().enabled = false;
	}

   
    

    IEnumerator ShowCrashedAlert(){
        print("Coins " + GamePlay.agent.gamePlayCoins);
        print("collected " + GamePlay.agent.coinsCollected);
        // totalCoins is overwritten with this run's coin count, which the continue checks below
        // and ContinueGame then read.
        PlayerPrefs.SetInt("totalCoins",GamePlay.agent.gamePlayCoins);
				Debug.Log("CrashedAlert");

				if(PlayerPrefs.GetInt("adsRemoved") == 0){
						JCBridge.LaunchAdInterstitial();
				}
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.25f, 0.15f), "time", 0.25f));
				GamePlay.agent.isPaused = 1; // Stop all 3D object movements and scoring

				yield return new WaitForSeconds (0.3f);
		GamePlay.agent.health--;
		if(GamePlay.agent.health <= 0){
                int selectedLevel = PlayerPrefs.GetInt("selectedLevel");
                // The continue price scales with the level, e.g. 10 coins on level 3 costs 30.
                requiredScore = coinsForContinue*selectedLevel;
                coinsText.text = "" + requiredScore;
                crashAlert.SetActive(true);
		}
		else
		{
			Invoke("ResumeGame", 0.1f); // Resume game
		}


		Camera.main.gameObject.GetComponent<AudioListener> ().enabled = false;
		if(AdsRemover.agent != null){
			AdsRemover.agent.showRemoveAdsButton();
			AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.25f);
		}
        // The continue buttons are enabled only when the saved coins cover the price.
        if (PlayerPrefs.GetInt("totalCoins") >= requiredScore)
        {
            foreach(UnityEngine.UI.Button b in continueButton){
                b.interactable = true;
            }
        }
        else
        {
            foreach(UnityEngine.UI.Button b in continueButton)
            {
                b.interactable = false;
            }
        }
	}

    public void ContinueGame()
    {
        print("prev " + PlayerPrefs.GetInt("totalCoins"));
        // With too few coins nothing changes and the dialog stays open.
        if (PlayerPrefs.GetInt("totalCoins") >= requiredScore)
        {
            PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - requiredScore);
            GamePlay.agent.health = GamePlay.agent.actualHealth;
            GamePlay.agent.gamePlayCoins = PlayerPrefs.GetInt("totalCoins");
            GamePlay.agent.coinsText.text = GamePlay.agent.gamePlayCoins.ToString();
            // Collected coins drop by the price but stop at zero, e.g. 20 collected with a price
            // of 30 gives 0.
            GamePlay.agent.coinsCollected = (GamePlay.agent.coinsCollected - requiredScore) >= 0 ? GamePlay.agent.coinsCollected - requiredScore : 0;
            ResumeGame();
        }
        print("collected " + GamePlay.agent.coinsCollected);
    }

    public void Getcoins()
    {
        SceneManager.LoadScene("Shop");
    }

    public void ResumeGame(){

		Camera.main.gameObject.GetComponent<AudioListener> ().enabled = true;
		crashAlert.SetActive(false);
		if(AdsRemover.agent != null){
			AdsRemover.agent.hideRemoveAdsButton();
		}

				// Hit flags move to 2 or -2 so Update no longer matches them once isPaused is back
				// to 0; ResetSideHitFlag later clears them to 0.
				if (Player.sideHitFlag == 1) {

						Player.sideHitFlag = 2;
				}
				if (Player.sideHitFlag == -1) {
						
						Player.sideHitFlag = -2;
				}
				if (Player.opponentHitFlag == 1) {
						
						Player.opponentHitFlag = 2;
				}
		
		GamePlay.agent.isPaused = 0; // Enable all 3D object movements and scoring
		StartCoroutine(ResetSideHitFlag());
		GamePlay.agent.ActiveCoinsImage (true);
	}

	IEnumerator ResetSideHitFlag(){
		yield return new WaitForSeconds (0.6f);
		Player.sideHitFlag = 0;
		Player.opponentHitFlag = 0;
	}
    
	public void RestartGame(){
		// The flags are static and outlive the scene, so they are cleared before the reload.
		Player.sideHitFlag = 0;
		Player.opponentHitFlag = 0;
		Application.LoadLevel(Application.loadedLevel); // Reload level

	}
    public void LevelSelection()
    {
        Player.sideHitFlag = 0;
        Player.opponentHitFlag = 0;

		if(SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying){
			SoundBase.Instance.GetComponent<AudioSource>().mute = false;		
			SoundBase.Instance.GetComponent<AudioSource> ().Stop ();
		}
        Application.LoadLevel("LevelSelection"); // Load level selection
    }
	
}
