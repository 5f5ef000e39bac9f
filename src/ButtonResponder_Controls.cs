/*
 * Feeds on-screen driving buttons into the shared GamePlay input fields. Button 1 sets
 * inputVertical, buttons 2 and 3 set inputRLButtons to +1 and -1, and button 4 spends a nitro.
 * Down sets the value, Hold sets it again every frame, and Exit or click clears it. In tilt mode
 * OnStart hides buttons 2 and 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonResponder_Controls : ButtonListener {
	 
	public int buttonNumber;
	
	// Use this for initialization
	public override void OnStart () {
		
		if(GamePlay.agent.control_type == GamePlay.CONTROLS_TYPE.Tilt)
		{
			switch (buttonNumber) 
			{
			case 1:
				break;
			case 2:
				gameObject.SetActive(false);
				break;
			case 3:
				gameObject.SetActive(false);
				break;
			case 4:
				RectTransform tempRectTransfom = transform.GetComponent<RectTransform>();
				// Places the button lower in proportion to screen height. Example: a 1536-pixel
				// screen gives y = -500, and a 768-pixel screen gives -250.
				tempRectTransfom.anchoredPosition = new Vector2(tempRectTransfom.anchoredPosition.x,-250*Screen.height/768f);

				if(GamePlay.agent.gameType == 4)
				{
					gameObject.SetActive(false);
				}
				
				break;
			}
		}
	}
	
	public override void OnButtonHold()
	{
		
		switch (buttonNumber) 
		{
		case 1:
			GamePlay.agent.inputVertical = 1f;
			GamePlay.agent.inputFlag = 1;
			break;
		case 2:
			GamePlay.agent.inputRLButtons = 1f;
			break;
		case 3:
			GamePlay.agent.inputRLButtons = -1f;
			break;
		default:
			break; 
		}
	}
	
	public override void OnButtonExit()
	{
		
		switch (buttonNumber) 
		{
		case 1:
			GamePlay.agent.inputVertical = 0;
			break;
		case 2:
			// Clears only if the value is still this button's own, so releasing one direction does
			// not cancel input set by the other button.
			if(GamePlay.agent.inputRLButtons == 1)
			{
				GamePlay.agent.inputRLButtons = 0;
			}
			break;
		case 3:
			if(GamePlay.agent.inputRLButtons == -1)
			{
				GamePlay.agent.inputRLButtons = 0;
			}
			
			break;
		default:
			break; 
		}
	}
	
	
	public override void OnButtonDown()
	{
		GamePlay.agent.isRemote = true;
		
		switch (buttonNumber) 
		{
		case 1:
			GamePlay.agent.inputVertical = 1;
			GamePlay.agent.inputFlag = 1;
			break;
		case 2:
			GamePlay.agent.inputRLButtons = 1;
			break;
		case 3:
			GamePlay.agent.inputRLButtons = -1;
			break;
		default:
			break;
		}
	}
	public override void OnButtonClicked()
	{
		respondToButtonClick();
	}
	
	void respondToButtonClick()
	{
		switch (buttonNumber) 
		{
		case 1:
			GamePlay.agent.inputVertical = 0;
			break;
		case 2:
			if(GamePlay.agent.inputRLButtons == 1)
			{
				GamePlay.agent.inputRLButtons = 0;
			}
			break;
		case 3:
			if(GamePlay.agent.inputRLButtons == -1)
			{
				GamePlay.agent.inputRLButtons = 0;
			}
			break;
		case 4:
			assignNitro();
			break;
		default:
			break; 
		}
	}


	public override void OnUpdate()
	{
		// On non-mobile platforms the Jump button also spends a nitro; this runs in OnUpdate,
		// before the base class checks isEnabled.
		if(buttonNumber==4 && !Application.isMobilePlatform)
		{
			if(Input.GetButtonDown("Jump"))
			{
				assignNitro();
			}
		}
	}
	
	public void assignNitro()
	{
		
		if(GamePlay.agent.nitroCount>0)
		{
			GamePlay.agent.nitroCount--;
			
			// A nitro is spent whenever nitroCount is above 0. The boost is 100 for countdown and
			// time-trial levels and 25 for point levels, and other level types leave it unchanged.
			if(GamePlay.agent.gameType == (int)GamePlay.LEVEL_TYPE.COUNTDOWN || GamePlay.agent.gameType == (int)GamePlay.LEVEL_TYPE.TIME_TRIAL_COUNTUP)
			{
				GamePlay.agent.nitro = 100;
			}
			
			if (GamePlay.agent.gameType == (int)GamePlay.LEVEL_TYPE.POINT)
			{
				GamePlay.agent.nitro = 25;
			}
			
			if(SoundBase.Instance!=null)
			{
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.nitroLaunch);
			}
		}
	}
}
