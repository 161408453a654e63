/*
 * Binds on-screen driving controls to the shared GamePlay agent. Buttons 1 to 3 set accelerate and
 * left/right input on press and hold, and clear it on click or exit. Button 4 spends a nitro
 * charge, 5 changes the player texture and 6 jumps on press. OnStart rearranges the layout for
 * tilt control.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonResponder_Controls : ButtonListener 
{
	public int buttonNumber ;
	
	public override void OnStart ()
	{
		// In tilt mode, steering buttons 2 and 3 are hidden. Buttons 4 and 6 move to a y of -240
		// scaled by screen height over 768 (a 1536-pixel-tall screen gives -480) and are hidden in
		// game type 4.
		if (GamePlay.agent.control_type == GamePlay.CONTROLS_TYPE.Tilt){
			switch(buttonNumber){
			case 1:
				break;
			case 5:
				break;
			default:
				return;
			case 2:
					this.gameObject.SetActive (false);
				break;
			case 3:
					this.gameObject.SetActive(false);
				break;
			case 4:
				RectTransform r4=GetComponent<RectTransform>();
				r4.anchoredPosition = new Vector2(r4.anchoredPosition.x,-240 * Screen.height / 768f);
				if (GamePlay.agent.gameType==4)
				this.gameObject.SetActive (false);
				break;
			case 6:
				RectTransform r6=GetComponent<RectTransform>();
				r6.anchoredPosition = new Vector2(r6.anchoredPosition.x,-240 * Screen.height / 768f);
				if (GamePlay.agent.gameType==4)
					this.gameObject.SetActive (false);
				break;
			}
		}
	}

	public override void OnButtonHold()
	{
		// Reapplied every held frame, so these values stay set for as long as the button is
		// selected.
		switch(buttonNumber){
		case 1:
			GamePlay.agent.inputVertical=1;
			GamePlay.agent.inputFlag=1;
			GamePlay.agent.isAccelerate = true;
			break;
		case 2:
			GamePlay.agent.inputRLButtons=1;
					break;
		case 3:
			GamePlay.agent.inputRLButtons=-1;
					break;
		default:
			break;
		}
	}
	
	public override void OnButtonExit()
	{
		switch(buttonNumber){
		case 1:
			GamePlay.agent.inputVertical=0;
			GamePlay.agent.isAccelerate = false;
			break;
		case 2:
			// Steering is cleared only if it still points this button's way, so releasing right
			// after pressing left keeps left (-1) active.
			if (GamePlay.agent.inputRLButtons==1)
			{	
				GamePlay.agent.inputRLButtons=0;
			}
			break;
		case 3:
			if (GamePlay.agent.inputRLButtons==-1)
			{	
				GamePlay.agent.inputRLButtons=0;
			}
			break;
		}
	}
	
	public override void OnButtonDown()
	{
		// Any control press, whatever its number, sets isRemote.
		GamePlay.agent.isRemote = true;
		switch(buttonNumber){
			case 1:
				GamePlay.agent.inputVertical=1;
				GamePlay.agent.inputFlag=1;
				GamePlay.agent.isAccelerate = true;
				break;
			case 2:
				GamePlay.agent.inputRLButtons=1;
				break;
			case 3:
				GamePlay.agent.inputRLButtons=-1;
				break;
			case 6:
				GamePlay.player.jump ();
				break;
		}
	}
	
	public override void OnButtonClicked()
	{
		respondToButtonClick();
	}
	
	private void respondToButtonClick()
	{
		switch(buttonNumber){
			case 1:
				GamePlay.agent.inputVertical=0;
				GamePlay.agent.isAccelerate = false;
			break;
		case 2:
				if (GamePlay.agent.inputRLButtons==1)
				{	
					GamePlay.agent.inputRLButtons=0;
				}
				break;
			case 3:
				if (GamePlay.agent.inputRLButtons==-1)
				{	
					GamePlay.agent.inputRLButtons=0;

				}
				break;
			case 4:
				assignNitro ();
				break;

		case 5:
			GamePlay.player.changeTexture();
			break;
		}
	}
	
	public override void OnUpdate()
	{
		// In the editor, the Jump key fires nitro through the nitro button.
		if (buttonNumber == 4 && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)) {
			if ( Input.GetButtonDown ("Jump") ) {
				assignNitro ();
			}
		}
	}

	public void assignNitro()
	{
		// Spends one charge when any remain. Game types 1 and 2 set nitro to 100 and type 3 sets
		// it to 25, while other types use the charge without setting nitro.
		if ( GamePlay.agent.nitroCount > 0)
		{
			GamePlay.agent.nitroCount--;
			if ( GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2)
			{
				GamePlay.agent.nitro = 100;
			}
			
			if( GamePlay.agent.gameType == 3)
			{
				GamePlay.agent.nitro = 25;
			}
			
			if( SoundBase.Instance != null )
			{
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.nitroLaunch);
				SoundBase.Instance.audioSource.PlayOneShot(SoundBase.Instance.nitro);
			}
		}
	}
}
