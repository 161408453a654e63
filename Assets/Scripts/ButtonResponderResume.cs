using UnityEngine;

/// <summary>
/// Toggles the pause flag, restoring the listener and unmuting background audio before the click
/// sound is played.
/// </summary>
public class ButtonResponderResume: ButtonListener 
{
	//Controls The animation of PauseAlert Popup
	public Transform pauseAlert;
	public Transform blackBg;
	private Vector3 alertScale;
	private RectTransform rt;
	public AudioListener audioListener;
	///OnStart is called only when an object is enabled.
	public override void OnStart()
	{
		rt=this.transform as RectTransform;
		
	}
	///OnButtonClicked is called when User clicks on ResumeButton
	public override void OnButtonClicked()
	{
		audioListener.enabled=true;
		if(SoundBase.Instance!=null)
		{
			SoundBase.Instance.GetComponent<AudioSource> ().mute = false;
		}
		
		if(SoundBase.Instance!=null)
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot(SoundBase.Instance.click);
		}
		
		// When the game is not paused, this button pauses it, so one button can act as both pause
		// and resume.
		if(GamePlay.agent.isPaused==0)
		{
			blackBg.gameObject.active=true;
			GamePlay.agent.isPaused=1;
		}
		
		else
		{
			blackBg.gameObject.active=false;
			GamePlay.agent.isPaused=0;
			
			if(AdsRemover.agent!=null)
			{
				AdsRemover.agent.hideRemoveAdsButton();
			}
		}
	}
	
}
