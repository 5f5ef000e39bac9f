/*
 * Main menu setup: Awake applies inspector toggles that rewrite saved progress; Start hides the
 * remove-ads button, clears displayShop, starts the looping menu music if nothing is playing and
 * slides the title in.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour 
{
	public Image title;
	public bool deletePrefs;
	public bool unlockAllCars;
	public bool unlockAllLevels;
	public bool inAppsEnabled=true;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
		// Runs first, so the unlock writes below survive the wipe.
		if(deletePrefs)
		{
			PlayerPrefs.DeleteAll();
		}
		if(unlockAllCars)
		{
			PlayerPrefs.SetInt("vehicleStatus1",1);
			PlayerPrefs.SetInt("vehicleStatus2",1);
			PlayerPrefs.SetInt("vehicleStatus3",1);
			PlayerPrefs.SetInt("vehicleStatus4",1);
			PlayerPrefs.SetInt("vehicleStatus5",1);
			PlayerPrefs.SetInt("vehicleStatus6",1);
			PlayerPrefs.SetInt("vehicleStatus7",1);
			PlayerPrefs.SetInt("vehicleStatus8",1);
		}
		if(unlockAllLevels)
		{
			// -1 is nonzero, which the LevelsManager scan counts as unlocked, for levels 1 to 30
			// in all four modes.
			for(int i=1;i<=30;i++)
			{
				PlayerPrefs.SetInt("LevelRank"+i,-1);
				PlayerPrefs.SetInt("CheckpointLevelRank"+i,-1);
				PlayerPrefs.SetInt("HPLevelRank"+i,-1);
				PlayerPrefs.SetInt("SCLevelRank"+i,-1);
			}
		}
		if(inAppsEnabled == false)
		{
			PlayerPrefs.SetInt("inAppsStatus",-1);
		}
		else
		{
			PlayerPrefs.SetInt("inAppsStatus",1);
		}
		
	}
	void Start()
	{
		if(AdsRemover.agent !=null)
		{
			AdsRemover.agent.hideRemoveAdsButton();
		}
		PlayerPrefs.SetInt("displayShop",0);
		animateTitle();
		if(SoundBase.Instance !=null)
		{
			if(!SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
			{
				SoundBase.Instance.GetComponent<AudioSource>().clip = SoundBase.Instance.menuMusic;
				SoundBase.Instance.GetComponent<AudioSource>().loop = true;
				SoundBase.Instance.GetComponent<AudioSource>().Play();
			}
		}
	}
	
	void animateTitle()
	{
		// Places the title at x 0 (the multiplier is 0), then a 3.5 s elastic tween brings it to
		// the screen centre.
		title.transform.position = new Vector2(-Screen.width*0,title.transform.position.y);
		iTween.MoveTo(title.gameObject,iTween.Hash("position",new Vector3(Screen.width/2f,title.transform.position.y),
		                                           "time",3.5f,"easetype",iTween.EaseType.easeOutElastic));
	}
	void Update()
	{

	}

}
