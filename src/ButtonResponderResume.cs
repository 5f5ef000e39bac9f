/*
 * Resumes a paused race: re-enables audio, hides the ad and unmutes music, then clears the
 * overlay, restores the coins image, hides the remove-ads button and resumes iTween animations.
 */
using UnityEngine;

public class ButtonResponderResume : ButtonListener {
	public Transform pauseAlert; // 3D object of pause alert
	public Transform blackBg; // Overlay object
		
	private Vector3 alertScale; // Pause alert object original scale

	private RectTransform rt;

	public AudioListener audioListener;

	public override void OnStart() 
	{
		rt = transform as RectTransform;
	}
	
	public override void OnButtonClicked() 
	{ 
		audioListener.enabled = true;
		AppPromoCanvas.HideAdStatic ();
		if(SoundBase.Instance != null){
			SoundBase.Instance.GetComponent<AudioSource>().mute = false;		
		}

		if (SoundBase.Instance != null) {
						SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
				} // Click sound
		// The button acts as a toggle: pressed while not paused, it pauses again by showing the
		// overlay and setting the flag.
		if (GamePlay.agent.isPaused == 0) {
			blackBg.gameObject.active = true;
			GamePlay.agent.isPaused = 1;
				} else {
			blackBg.gameObject.active = false;
						GamePlay.agent.isPaused = 0;
			GamePlay.agent.ActiveCoinsImage (true); // Pausing hid the coins counter

			if(AdsRemover.agent != null){
				AdsRemover.agent.hideRemoveAdsButton();
			}
						if(iTween.Count(gameObject) > 0){
			iTween.Resume();
			}
		}
	}
}
