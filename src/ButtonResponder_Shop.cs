/*
 * Shop buttons: a click plays the click sound, buttons 1 to 4 buy the coin pack with that number,
 * and button 5 removes ads. The button is disabled while purchaseFlag is 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonResponder_Shop : ButtonListener {
	
	public int buttonNumber;
	
	// Use this for initialization
	public override void OnStart () {
		
	}
	
	public override void OnButtonHold()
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

		if(buttonNumber>=1 && buttonNumber<=4)
		{
			Shop.agent.buyThisCoinPack(buttonNumber);
		}
		
		if(buttonNumber==5)
		{
			if(AdsRemover.agent!=null)
			{
				AdsRemover.agent.removeAds();
			}
		}
	}


	public override void OnUpdate()
	{
		if (JCBridge.purchaseFlag == 1)
		{
			isEnabled = false;
		}
		
		// Any other purchaseFlag value leaves isEnabled as it was.
		if (JCBridge.purchaseFlag == 0)
		{
			isEnabled = true; 
		}
	}
	
}
