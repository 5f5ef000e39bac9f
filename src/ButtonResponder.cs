/*
 * Maps a numbered button to a menu or scene action on click, playing the click sound first. For
 * buttons 2, 5 and 6 it disables the button while a purchase or a level-manager animation is in
 * progress.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class ButtonResponder : ButtonListener {

	public int buttonNumber;
	
	// Use this for initialization
	public override void OnStart () {

	}

	public override void OnButtonDown()
	{

	}

	public override void OnButtonClicked()
	{
		respondToButtonClick();
	}

	void respondToButtonClick()
	{
		if(SoundBase.Instance!=null)
		{
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		}

//		1-		next level
//		2-		main menu
//		3-		restart level
//		4-		level selection [when is mobile oriented]
//		5-		level selection [when is desktop oriented]
//		6-		level selection [inside of the main menu]

		switch (buttonNumber) 
		{
		case 1:
		{
			RaceCompletedStats.agent.respondToNextButton();

		}
			break;
			
		case 2:
			
			SceneManager.LoadScene ("MainMenu");
			
			break;
			
		case 3:
		{
			if(SoundBase.Instance!=null)
			{
				SoundBase.Instance.GetComponent<AudioSource>().mute = false;
			}
			// Reloads the scene that is currently loaded, unmuting the sound source first.
			SceneManager.LoadScene (Application.loadedLevelName);
		}
			break;
			
		case 4:
		{
			if(SoundBase.Instance!=null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
			{
				SoundBase.Instance.GetComponent<AudioSource>().mute = false;
				SoundBase.Instance.GetComponent<AudioSource>().Stop();
			}

			SceneManager.LoadScene ("LevelSelection");
			
			break;
		}
		case 5 :
			
			SceneManager.LoadScene ("LevelSelection");
			
			break;
			
		case 6 :
			
			break;
			
		default:
			break;
		}
	}

	public override void OnUpdate()
	{
		// Either flag at 1 disables the button. It is re-enabled only when purchaseFlag is 0 and
		// there is either no level manager or its animationFlag is 0; any other value leaves
		// isEnabled unchanged.
		if (buttonNumber == 2 || buttonNumber == 5 || buttonNumber == 6)
		{
			if (JCBridge.purchaseFlag == 1 || (LevelsManager.agent!=null && LevelsManager.agent.animationFlag==1))
			{
				isEnabled = false;
			}
			
			if (JCBridge.purchaseFlag == 0)
			{
				if(LevelsManager.agent!=null)
				{
					if (LevelsManager.agent.animationFlag == 0)
					{
						isEnabled = true;
					}
				}
				else
				{
					isEnabled = true;
				}
			}
		}
	}

}
