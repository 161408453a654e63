/*
 * Lets the player pick a flag: button 0 shows the chosen flag and toggles a selector panel, and
 * each other button stores its own number under "SelectedFlag" and asks button 0, through the
 * static agent, to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonResponderFlag : ButtonListener {
	public Transform flagSelector;
	public Texture[] flagImages;
	public static ButtonResponderFlag agent;
	public int buttonNumber;

	public override void OnAwake () {
		if(buttonNumber == 0) {

			agent = this;

			// PlayerPrefs.GetInt returns 0 for a missing key, so a first run defaults to flag 2.
			if(PlayerPrefs.GetInt("SelectedFlag")==0) {
                PlayerPrefs.SetInt("SelectedFlag", 2);
            }	 			 
		}		 
	}

	public override void OnStart () {

		if(buttonNumber == 0) {
			flagSelector.gameObject.SetActive(false);
			setFlag();
		}
	}

	public override void OnUpdate () {
	}

	public override void OnButtonClicked () {
        print(GUIEvents.isAlertActived);
		// Clicks do nothing while an alert is showing.
		bool isEnabled = (GUIEvents.isAlertActived == 0) ? true : false;

        if(isEnabled) {
            if (buttonNumber == 0) {
                launchFlagSelector();
            } else {
                PlayerPrefs.SetInt("SelectedFlag", buttonNumber);
                agent.setFlag();
            }
		}
	}

	public void launchFlagSelector() {
		if(flagSelector.gameObject.activeSelf==false) {
			flagSelector.gameObject.SetActive(true);
			flagSelector.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		} else {
			flagSelector.gameObject.SetActive(false);
		}
	}

	public void setFlag() {
		flagSelector.gameObject.SetActive(false);
		if(PlayerPrefs.GetInt("SelectedFlag")!=0) {
    		// Flag numbers start at 1: "SelectedFlag" 2 shows flagImages[1].
    		rawImageComponent.texture = flagImages[PlayerPrefs.GetInt("SelectedFlag") - 1];
    	}
    	// All three button states get the same texture, so pressing or leaving the button keeps
    	// showing the flag.
    	buttonUp = rawImageComponent.texture;
    	buttonClicked = buttonUp;
		buttonExit = buttonUp;
	}
}
