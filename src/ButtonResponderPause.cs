/*
 * Pauses a race when the button is pressed. After checking that the race is running, it mutes
 * music and plays a click, then freezes gameplay through the shared GamePlay paused flag. It also
 * shows the dark overlay, pauses iTween animations and shows ads and the remove-ads button. The
 * resume button undoes these steps, and while the game stays paused this button disables itself
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class ButtonResponderPause : ButtonListener {
	public Transform pauseAlert; // 3D object of pause alert
	private Vector3 pauseAlertPosition; 
	public Transform blackBg; // Overlay while paused
	private Vector3 alertScale; // Alert original scale
	private RectTransform rt;

	public AudioClip appear; // Appear Sound

	public AudioListener audioListener;

	public static ButtonResponderPause agent;
	
	public override void OnAwake() 
	{ 
		// Static handle so other scripts can reach the pause button; with several instances the
		// last one to wake is kept.
		agent = this;
	}
	
	public  override void OnStart() {
		blackBg.gameObject.active = false; // Overlay initialy disable until pause

		rt = transform as RectTransform;

		if(GamePlay.agent.gameType == 3){
			// Game types 3 and 4 raise the button by 50 units scaled to a 768-pixel-high
			// reference, e.g. 100 units on a 1536-pixel screen.
			transform.position = transform.position + new Vector3(0,50 * Screen.height /768.0f,0);
		}
		if(GamePlay.agent.gameType == 4){
			transform.position = transform.position + new Vector3(0,50 * Screen.height /768.0f,0);
		}
	}

	IEnumerator disablePause(){
		yield return new WaitForSeconds (0.01f);
		pauseAlert.gameObject.active = false;
	}
	

		public override void OnButtonClicked() 
	{ 
			// Clicks do nothing until the countdown sets raceStatus to 1, and do nothing when
			// raceStatus is 2.
			if (!transform.gameObject.active || GamePlay.agent.raceStatus == 0 || GamePlay.agent.raceStatus == 2)
				return;
		if(SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying){
			SoundBase.Instance.GetComponent<AudioSource>().mute = true;		
		}

		if (SoundBase.Instance != null) {
						SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
				} // Click sound
		pauseGame();
	}

	public void pauseGame(){

		// Only an unpaused game is paused, so a second call cannot relaunch the interstitial.
		if (GamePlay.agent.isPaused == 0) {
						pauseTheGame ();
			if(PlayerPrefs.GetInt("adsRemoved") == 0){
				JCBridge.LaunchAdInterstitial();
				}
				}
	}

	public void pauseTheGame(){
		audioListener.enabled = false;
		blackBg.gameObject.active = true; // Enable overlay
		GamePlay.agent.isPaused = 1; // isPaused check to stop score and all 3D objects movements
		
		if(iTween.Count(gameObject) > 0){
			iTween.Pause(); // If any iTween animation is running then pause it
		}
		if(AdsRemover.agent != null){
			AdsRemover.agent.showRemoveAdsButton();
			AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.12f);
		}
		AppPromoCanvas.ShowAdStatic(AppPromoCanvas.getPauseScreenAdTransform()); // Resume hides it again
		GamePlay.agent.ActiveCoinsImage (false);
	}

	public override void OnUpdate(){
		
		if(GamePlay.agent.isPaused == 1){
			isEnabled = false;
		}
		if(GamePlay.agent.isPaused == 0){
			isEnabled = true;
		}
	}
}
