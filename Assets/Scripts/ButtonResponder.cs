/*
 * Maps a numbered button's click to a menu action. It first plays the click sound when a SoundBase
 * instance exists. Depending on buttonNumber, it then switches scenes, restarts the music,
 * advances the race screen or restores purchases. OnUpdate disables buttons 2, 5 and 6 while a
 * purchase or a level-selection animation is running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonResponder : ButtonListener 
{
	public int buttonNumber ;
	
	public override void OnStart ()
	{
	}
	
	public override void OnButtonDown()
	{
	}
		
	public override void OnButtonClicked()
	{
		respondToButtonClick();
	}

	private void respondToButtonClick()
	{
		if( SoundBase.Instance != null )
		{
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		}

		// Numbers outside 1 to 6 only play the click sound.
		switch (buttonNumber){
		case 1:
			RaceCompletedStats.agent.respondToNextButton();
			break;
		case 2:
			SceneManager.LoadScene("MainMenu");
			break;
		case 3:
			
			if( SoundBase.Instance != null )
			{
				SoundBase.Instance.GetComponent<AudioSource>().mute = false;
			}
			
			// Reloads the scene that is currently loaded, after unmuting the shared audio source.
			SceneManager.LoadScene(Application.loadedLevelName);
			break;
		case 4:
			if( SoundBase.Instance != null )
			{
				// Menu music is swapped in only if something is already playing; otherwise the
				// scene loads without starting music.
				if( SoundBase.Instance.GetComponent<AudioSource>().isPlaying )
				{
					SoundBase.Instance.GetComponent<AudioSource>().Stop();
					SoundBase.Instance.GetComponent<AudioSource>().mute = false;
					SoundBase.Instance.GetComponent<AudioSource>().clip = SoundBase.Instance.menuMusic;
					SoundBase.Instance.GetComponent<AudioSource>().loop = true;
					SoundBase.Instance.GetComponent<AudioSource>().Play();
				}
				
			}
			
			SceneManager.LoadScene("LevelSelection") ;
			break;
		case 5:
			SceneManager.LoadScene("LevelSelection") ;
			break;
		case 6:
			PurchaseManager.instance.RestorePurchases();
			break;
		}
	}
	
	public override void OnUpdate()
	{

		// OnUpdate runs before the enabled check, so these flags take effect in the same frame;
		// flag values other than 0 and 1 leave isEnabled unchanged.
		if (buttonNumber == 2 || buttonNumber == 5 || buttonNumber == 6) {
			if ( JCBridge.purchaseFlag == 1 || ( LevelSelection.agent!=null && LevelSelection.agent.animationFlag == 1 ) )
			{
				isEnabled  = false;
			}
			if ( JCBridge.purchaseFlag == 0 )
			{
				if( LevelSelection.agent!=null )
				{
					if( LevelSelection.agent.animationFlag == 0) {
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
