/*
 * Runs the pre-race countdown. The text starts hidden at zero scale, then counts from maxValue
 * down to GO!, popping in with a sound at each step. At the end it sets raceStatus to 1, turns the
 * signal from red to green, shrinks the text away and destroys the signal. Game types 3 and 4
 * never start the countdown.
 */
using UnityEngine;
using System.Collections;

public class CountDown : MonoBehaviour {
	public float interval;
	public int maxValue;

	public Transform signal;

	private Vector3 actualScale;

	private void Awake(){
		if(signal.GetComponent<MeshRenderer>().material){
			signal.GetComponent<MeshRenderer>().material.color = new Color(1f,0f,0f,0.5f);
		}
	}

	private void Start () {

		// An unset interval defaults to half a second per step.
		if(interval == 0) { // Default count speed
			interval = 0.5f;
		}
		if (GamePlay.agent.gameType != 3 && GamePlay.agent.gameType != 4) {
			StartCoroutine(startCountDown()); // Start counter
		}
		actualScale = transform.localScale;
		transform.localScale = Vector3.zero;

	}

	IEnumerator startCountDown() { // Count down coroutine
		// With a camera intro the count waits two seconds for it; without one, each step takes
		// 0.15 s whatever the inspector value was.
		if (GamePlay.agent.animateCamera) {
					yield return new WaitForSeconds (2.0f);
				} else {
						interval = 0.15f;
				}
		// Runs maxValue+1 steps, e.g. maxValue 3 shows 3, 2, 1, GO!.
		for(int i = maxValue;i >= 0;i--) { // Loop from max value to 0
			yield return new WaitForSeconds(interval); // Count interval
			if(i > 0) {
				transform.GetComponent<Gradient>().topColor = new Color32(192,0,0,255);
				transform.GetComponent<Gradient>().bottomColor = new Color32(64,0,0,255);
				transform.GetComponent<UnityEngine.UI.Text>().text = "" + i; // Display the count
				if (SoundBase.Instance != null) {
										SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.countdown);
								} // Play the count
			} else {
				transform.GetComponent<Gradient>().topColor = new Color32(0,192,0,255);
				transform.GetComponent<Gradient>().bottomColor = new Color32(0,64,0,255);
				transform.GetComponent<UnityEngine.UI.Text>().text = "GO!"; // When counter is 0 disply 'GO!'
				if (SoundBase.Instance != null) {
										SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.goNow);
								} // Play 'GO!' sound
			}
			transform.localScale = Vector3.zero;
			// Each pop lasts a fifth of the interval, 0.1 s at the 0.5 s default.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", actualScale, "time", interval/5, "easetype", iTween.EaseType.easeOutBack)); // For animation effect

		}
		// Setting raceStatus to 1 is what lets the pause button respond to clicks.
		GamePlay.agent.raceStatus = 1;
		if(signal.GetComponent<MeshRenderer>().material){
			signal.GetComponent<MeshRenderer>().material.color = new Color(0f,1f,0f,0.5f);
		}
		yield return new WaitForSeconds (interval);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", interval/5, "easetype", iTween.EaseType.easeInSine));

		GamePlay.agent.ActiveCoinsImage (true);
		yield return new WaitForSeconds (interval * 3);
		Destroy(signal.gameObject);
	}
}
