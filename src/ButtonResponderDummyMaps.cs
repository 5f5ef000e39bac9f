/*
 * Stores the button number as the selected level in PlayerPrefs and loads the GamePlay scene;
 * numbers above 8 are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonResponderDummyMaps : ButtonListener {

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
		if(buttonNumber>8)
		{
			return;
		}

		PlayerPrefs.SetInt("selectedLevel",buttonNumber);

		SceneManager.LoadScene ("GamePlay");
	}

	public override void OnUpdate()
	{

	}
}
