/*
 * Mode launch handlers: each plays the click sound, stores gameType 1 to 4 in PlayerPrefs, shows
 * the loading overlay and loads the LevelSelection scene.
 */
using UnityEngine;


public class GUIEvents : MonoBehaviour 
{
	public Transform loading;
	
	public void PlayRally()
	{
		print("PlayRally");
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		// LevelsManager reads this value to pick its rank keys, heading and colour; a value
		// outside 1 to 4 leaves its highest unlocked level at 0.
		PlayerPrefs.SetInt ("gameType",1);
		loading.gameObject.SetActive (true);
		Application.LoadLevel ("LevelSelection");
	}
	
	public void PlayKnockOut()
	{
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		PlayerPrefs.SetInt ("gameType",2);
		loading.gameObject.SetActive (true);
		Application.LoadLevel ("LevelSelection");
	}
	
	public void PlayHP()
	{
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		PlayerPrefs.SetInt ("gameType",3);
		loading.gameObject.SetActive (true);
		Application.LoadLevel ("LevelSelection");
	}
	
	public void PlaySmashAndCrash()
	{
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		PlayerPrefs.SetInt("gameType",4);
		loading.gameObject.SetActive (true);
		Application.LoadLevel ("LevelSelection");
	}
}
