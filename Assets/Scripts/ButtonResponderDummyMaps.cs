/*
 * Starts gameplay for a numbered level button by storing buttonNumber as the SelectedLevel
 * preference and loading the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonResponderDummyMaps : ButtonListener 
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
		// Numbers above 8 are ignored.
		if (buttonNumber > 8)
			return;
		PlayerPrefs.SetInt ("SelectedLevel", buttonNumber);
		SceneManager.LoadScene("GamePlay");
	}
	
	public override void OnUpdate()
	{
		
	}
	
	
}
