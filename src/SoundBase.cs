using UnityEngine;

/// <summary>
/// The game's sounds and the one AudioSource that plays music and effects, kept across scenes.
/// Any later copy destroys itself.
/// </summary>
public class SoundBase : MonoBehaviour {

	public static SoundBase Instance;

	public AudioClip click;
	public AudioClip checkpoint;
	public AudioClip coinCollected;
	public AudioClip countdown;
	public AudioClip goNow;
	public AudioClip fuelLow;
	public AudioClip fuelNitroCollected;
	public AudioClip horn;
	public AudioClip levelComplete;
	public AudioClip menuMusic;
	public AudioClip nitroLaunch;
	public AudioClip playerHitsObtacles;
	public AudioClip playerHitsOpponent;
	public AudioClip tickSound;
	public AudioClip whooshSound;
	public AudioClip bestStar;
	public AudioClip animateBadge;
	public AudioClip[] gameplayMusics;

	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
			if (GetComponent<AudioSource> () == null) {
				gameObject.AddComponent<AudioSource> ();
			}
		} else {
			Destroy (gameObject);
		}
	}
}
