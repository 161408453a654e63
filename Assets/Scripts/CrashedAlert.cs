using System.Collections;
using UnityEngine;
using System.Collections.Generic;
///It is used when Player Hits Opponent or Crashed on side rail.
/// It stops the game and displays this panel.
public class CrashedAlert : MonoBehaviour
{

	public GameObject crashAlert;

	void Start ()
	{
		
		crashAlert.gameObject.SetActive(false);
	}
	
	void Update ()
	{
		// A side hit to either side (flag 1 or -1) or an opponent hit (flag 1) shows the popup,
		// and this is checked every frame while not paused.
		if (Player.sideHitFlag==1 && GamePlay.agent.isPaused==0)
		{
			StartCoroutine("ShowCrashedAlert");
		}
		if (Player.sideHitFlag==-1 && GamePlay.agent.isPaused==0)
		{
			StartCoroutine("ShowCrashedAlert");
		}
		//If Player Hits Opponents
		if (Player.opponentHitFlag==1 && GamePlay.agent.isPaused==0)
		{
			StartCoroutine("ShowCrashedAlert");
		}
		
		
	}
	IEnumerator DisableSound()
	{
		//Disables Sound.
		yield return new WaitForSeconds (0.25f);
		
			Camera.main.gameObject.GetComponent<AudioListener>().enabled=false;
	}
	
	IEnumerator ShowCrashedAlert()
	{
		//Player health is 0
		GamePlay.agent.health=0;
		iTween.ShakePosition(Camera.main.gameObject,iTween.Hash("amount",new Vector3(.20f,.25f,.15f),"time",.25f));//x,y,z vibration value.  
		
		// Pausing at once stops Update from starting this coroutine again on later frames, even
		// though the hit flag is still set.
		GamePlay.agent.isPaused=1;
		// The one-second wait lets the camera shake play out before the popup appears.
		yield return new WaitForSeconds(1f);
		//For Player or Player Vehicle 
		{
			//Player Sound Stops.
			crashAlert.gameObject.SetActive(true);
			Camera.main.gameObject.GetComponent<AudioListener>().enabled=false;
			GamePlay.player.OffAnimations();
			if(PlayerPrefs.GetInt("adsRemoved")==0)
			{
				JCBridge.LaunchAdInterstitial ();
			}
			
			if(AdsRemover.agent!=null)
			{
				AdsRemover.agent.showRemoveAdsButton();
			}			
		}
	}
	
	public void ResumeGame()
	{
		
		Camera.main.gameObject.GetComponent<AudioListener>().enabled=true;
		crashAlert.gameObject.SetActive(false);
		GamePlay.player.OffAnimations();
		//Changing sideHitFlag to 2 to Stop crash sound.
		if(AdsRemover.agent!=null)
		{
			AdsRemover.agent.hideRemoveAdsButton();
		}
		// Moving the hit flags to 2 or -2 stops Update from triggering the popup again right after
		// resuming.
		if(Player.sideHitFlag==1)
			Player.sideHitFlag=2;
		
		if(Player.sideHitFlag==-1)
			Player.sideHitFlag=-2;
		
		
		if(Player.opponentHitFlag==1)
		{
			Player.opponentHitFlag=2;
			GamePlay.agent.health=3;
		}
		
		//setting up isPaused flag, so that it resumes the game.
		GamePlay.agent.isPaused=0;
		//resetting it to default after false hit.
		GamePlay.agent.health=3;
		// The flags clear to 0 after 0.6 seconds, so a new hit during that time does not reopen
		// the popup.
		StartCoroutine(ResetSideHitFlag ());
		
	}
	IEnumerator ResetSideHitFlag()
	{
		yield return new WaitForSeconds(0.6f);
		Player.sideHitFlag=0;
		Player.opponentHitFlag=0;
	}

	public void RestartGame()
	{
		// The hit flags are static and outlive scene loads, so they are cleared before leaving, or
		// the popup would show at once in the next scene.
		Player.sideHitFlag=0;
		Player.opponentHitFlag=0;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void LevelSelection()
	{
		Player.sideHitFlag=0;
		Player.opponentHitFlag=0;
		// Background audio is unmuted and then stopped, so the next scene does not start with a
		// muted source.
		if(SoundBase.Instance!=null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
		{
			SoundBase.Instance.GetComponent<AudioSource>().mute=false;
			SoundBase.Instance.GetComponent<AudioSource>().Stop();
		}
		
		Application.LoadLevel("LevelSelection");
	}

}
