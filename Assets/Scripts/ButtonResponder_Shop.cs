/*
 * Shop buttons: a click plays the click sound, then buys coin pack 1 to 4 or removes ads for
 * button 5, unless an alert is open or a purchase is running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class ButtonResponder_Shop : ButtonListener 
{
	public int buttonNumber ;
	
	public override void OnStart ()
	{
	}
	
	
	public override void OnButtonHold()
	{
	}
	
	
	
	public override void OnButtonClicked()
	{
		print (GUIEvents.isAlertActived);
		// This alert check sets isEnabled only until the next OnUpdate, which overwrites it from
		// purchaseFlag when that flag is 0 or 1.
		isEnabled = (GUIEvents.isAlertActived==1)?false:true;//1-false,0-true 
		if (isEnabled)
			respondToButtonClick();
	}
	private void respondToButtonClick()
	{
		if( SoundBase.Instance != null )
		{
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		}
		
		
		if( buttonNumber == 1 || buttonNumber == 2 || buttonNumber == 3 || buttonNumber == 4 )
		{
			Shop.agent.buyThisCoinPack(buttonNumber) ;
		}
		
		if (buttonNumber == 5 && AdsRemover.agent != null )
		{
			AdsRemover.agent.removeAds() ;
		}
	}
	
	public override void OnUpdate()
	{
		if ( JCBridge.purchaseFlag == 1 )
		{
			isEnabled  = false;
		}
		if ( JCBridge.purchaseFlag == 0)
		{
			{
				isEnabled = true;
			}
		}
		
	}
	
	
}
