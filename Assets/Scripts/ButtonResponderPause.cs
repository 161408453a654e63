/*
 * Pauses a race from the pause button. A click is ignored while the button is inactive or
 * raceStatus is 0 or 2; otherwise it mutes the shared music if it is playing, plays a click, and,
 * if the game is not already paused, runs pauseTheGame. pauseTheGame shows the dark background,
 * sets GamePlay.agent.isPaused to 1 and shows the remove-ads button, and an interstitial ad is
 * launched unless "adsRemoved" is nonzero. OnUpdate disables the button while isPaused is 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///It Controls Pause Button.
public class ButtonResponderPause: ButtonListener {
	//Controls The animation of PauseAlert Popup
	public Transform pauseAlert;
	private Vector3 pauseAlertPosition;
	public Transform blackBg;
	private Vector3 alertScale;
	private RectTransform rt;
	public AudioClip appear;
	public AudioListener audioListener;
	/// <summary>
	/// Static handle to the instance, set in OnAwake.
	/// </summary>
	public static ButtonResponderPause agent;
	
	public override void OnAwake()
	{
		agent=this;
	}
	///OnStart is called only when an object is enabled.
	public override void OnStart()
	{
		blackBg.gameObject.active=false;
		rt=this.transform as RectTransform;
		if(GamePlay.agent.gameType==3)
		{
			// Game types 3 and 4 raise the button by 50 units scaled to a 768-pixel-high
			// reference, e.g. 100 units on a 1536-pixel-high screen.
			transform.position+=new Vector3(0,50*Screen.height/768f,0);
		}
		
		if(GamePlay.agent.gameType==4)
		{
			transform.position+=new Vector3(0,50*Screen.height/768f,0);
		}
	}
	
	IEnumerator disablePause()
	{
		
		yield return new WaitForSeconds(0.01f);
		pauseAlert.gameObject.active=false;
	}
	///OnButtonClicked is called when User clicks on PauseButton
	public override void OnButtonClicked()
	{
		if(!this.transform.gameObject.active || GamePlay.agent.raceStatus==0 || GamePlay.agent.raceStatus==2)return;
		
		if(SoundBase.Instance!=null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
		{
			SoundBase.Instance.GetComponent<AudioSource>().mute=true;
		}
		
		if(SoundBase.Instance!=null)
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot(SoundBase.Instance.click);
		}
		pauseGame();
	}
	public void pauseGame()
	{
		if(GamePlay.agent.isPaused==0)
		{
			pauseTheGame();
			if(PlayerPrefs.GetInt("adsRemoved")==0)
			{
				JCBridge.LaunchAdInterstitial ();
			}
		}
		
	}
	public void pauseTheGame()
	{
		audioListener.enabled=false;
		blackBg.gameObject.active=true;
		
		GamePlay.agent.isPaused=1;
		// The parameterless iTween.Pause is called only when this button has a tween of its own
		// running.
		if(iTween.Count(this.gameObject)>0)
			iTween.Pause ();
		
		if(AdsRemover.agent!=null)
		{
			AdsRemover.agent.showRemoveAdsButton();
		}
		
	}
	
	public override void OnUpdate()
	{
		if(GamePlay.agent.isPaused==1)
			isEnabled=false;
		if(GamePlay.agent.isPaused==0)
			isEnabled=true;
	}
	
}
