/*
 * Drives one level button on the level selection screen. The PlayerPrefs key built from
 * LevelSelection.gameTypeLevelName plus buttonNumber holds -1 for a locked level; any other value
 * is a rank that indexes LevelSelection.agent.badgeImages. On start the button shows its badge,
 * or, if it is the level just before "FreshLevelUnlocked", runs a coroutine that pops the badge in
 * and then scrolls on. Clicking an unlocked level loads the next scene. Clicking a locked one
 * shows a fading copy of the lock. A rewarded ad can unlock a level by writing rank 0 to its key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonResponderLevel : ButtonListener {

	public Transform lockedSet, unlockedSet;
	public Text headingLabel, scoreLabel,starsLabel;
	public int buttonNumber;
	private RawImage rwIcon;
	public static ButtonResponderLevel instance;
	public Button watchVideoButton;
	private int islevelUnlocked;
	
void Awake()
{
	// Every level button overwrites this static, so it refers to whichever button ran Awake last.
	instance = this;
}
	
	public override void OnStart () {
		watchVideoButton.gameObject.SetActive(false);
		
   		rwIcon = lockedSet.GetComponent<RawImage>();

   		int isFreshLevelPassed = 0;

   		if(PlayerPrefs.GetInt("FreshLevelUnlocked")!=0) {
			// With "FreshLevelUnlocked" at 5, only button 4 takes the animated path.
			if(buttonNumber == PlayerPrefs.GetInt("FreshLevelUnlocked")-1) {
				headingLabel.color = Color.green;
				isFreshLevelPassed = 1;
			}
		}

		if(isFreshLevelPassed == 0) {

   		if(PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber)!=-1) {
				islevelUnlocked = 1;

				watchVideoButton.gameObject.SetActive(false);

   			// The level numbered "FreshLevelUnlocked" is left with its locked icon here.
   			if(PlayerPrefs.GetInt("FreshLevelUnlocked")!=buttonNumber) {
	   			rwIcon.texture = LevelSelection.agent.badgeImages[PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber)];
	   			rwIcon.rectTransform.anchoredPosition = new Vector3(85f,-20f,0);
	   			rwIcon.rectTransform.sizeDelta = new Vector3(100f,100f);
	   			headingLabel.color = Color.green;
			}
	   	}	
	} else {
		// animate it;
		StartCoroutine(animateLevelBadgesAndUnlockLevel());	
	}	
	}

	private IEnumerator animateLevelBadgesAndUnlockLevel() {
		print("Unlockeeeeee");
		watchVideoButton.gameObject.SetActive(false);
		// Scrolling is turned off for the length of the badge animation.
		LevelSelection.agent.setScrollingEnabled(false);
		islevelUnlocked = 1;
		rwIcon.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(1.0f); // wait

		print("LevelRank: "+PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber));
   		if(PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber)!=-1) {
			rwIcon.texture = LevelSelection.agent.badgeImages[PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber)];
	   		rwIcon.rectTransform.anchoredPosition = new Vector3(85f,-20f,0);
	   		rwIcon.rectTransform.sizeDelta = new Vector3(100f,100f);
	   		rwIcon.gameObject.SetActive(true);
	   		// The badge starts at 2.5 times its size and springs to full size in 0.25 s. iTween
	   		// invokes "playBadgeSound" by name on this GameObject when it finishes, so renaming
	   		// that method breaks the callback.
	   		rwIcon.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
			iTween.ScaleTo(rwIcon.gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f), "time",.25f, "easetype", iTween.EaseType.easeSpring, "oncomplete", "playBadgeSound", "oncompletetarget", this.gameObject));
	   	}

	   		yield return new WaitForSeconds(1.0f); // wait
	   	// Runs about one second after the badge appears, once the shake and sound have begun.
	   	LevelSelection.agent.scrollToNextLevel();	
	}

	public override void OnButtonClicked () {

		// Clicks are ignored while the level selection alert is in progress.
		if(LevelSelection.isAlertInProgress == 0) {
			respondToButtonClick();
		}
	}

	private void respondToButtonClick() {
		
			print("LevelRank: "+PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber));
	   		if(PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber)!=-1) {
	   			
					// The level number is saved before the scene loads so that the loaded scene
					// can read it.
					PlayerPrefs.SetInt("SelectedLevel",buttonNumber);
					LevelSelection.agent.displayLoading();
						
					
			   		print("Button Number="+buttonNumber);
			   		// A "GameType" of 1 opens LevelReview; any other value opens GamePlay.
			   		if(PlayerPrefs.GetInt("GameType")==1) {
				   		Application.LoadLevel("LevelReview");	
				   	} else {
				   		Application.LoadLevel("GamePlay");	
				   	}

				   	if(SoundBase.Instance != null) {
						SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
					 }

	   		} else {
	   				print("*****");
	   				// A clone of the lock graphic is placed at the lock's position and world scale
	   				// under this button. It gets a UIFadeOut that scales without rotating, giving
	   				// feedback that the level is locked.
	   				Transform tempObj = Instantiate(lockedSet) as Transform;
	   				tempObj.position = lockedSet.position;
	   				tempObj.localScale = lockedSet.lossyScale;
	   				tempObj.parent = this.transform;
	   				tempObj.gameObject.AddComponent<UIFadeOut>();
	   				tempObj.gameObject.GetComponent<UIFadeOut>().shouldRotate = false;
	   				tempObj.gameObject.GetComponent<UIFadeOut>().shouldScale = true;

	   				if(SoundBase.Instance != null) {
						SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.checkpoint);
					 }
	   		}
	}

	public override void OnUpdate () {
	// The inherited isEnabled follows animationFlag: 1 disables the button, 0 enables it, and
	// other values leave it unchanged.
	if(LevelSelection.agent.animationFlag == 1 && isEnabled == true) {
		isEnabled = false;
	}

	if(LevelSelection.agent.animationFlag == 0 && isEnabled == false) {
		isEnabled = true;
	}
	}

	public void WatchVideoAd() {
		print ("WV_UN_"+buttonNumber);
    	
        // The unlock alert opens only when the previous level is still locked. Otherwise this
        // method only prints.
        if(PlayerPrefs.GetInt(LevelSelection.gameTypeLevelName + "" + (buttonNumber-1))==-1) {
        	print("Unlock Previous....");
        	LevelSelection.agent.PopUpAlert(transform.GetComponent<RectTransform>(), buttonNumber);  
        }
    }

    // Reward Call backs

    public void OnRewaredAdUnlockLevel() {
    	UnlockLevelByReward();
    	print("ButtonNum requsted "+ buttonNumber);
    }

    private void UnlockLevelByReward() {
    	islevelUnlocked = 1;
		watchVideoButton.gameObject.SetActive(false);
		
		// Writing rank 0 marks the level as unlocked and selects badgeImages[0] in the next line.
		PlayerPrefs.SetInt(LevelSelection.gameTypeLevelName + "" + buttonNumber,0);
   		rwIcon.texture = LevelSelection.agent.badgeImages[PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + "" + buttonNumber)];
   		rwIcon.rectTransform.anchoredPosition = new Vector3(85f,-20f,0);
   		rwIcon.rectTransform.sizeDelta = new Vector3(100f,100f);
   		headingLabel.color = Color.green;
   		
    	LevelSelection.focusedLevel++;
    }

    private void playBadgeSound() {
    	print("playBadgeSound");
    	iTween.ShakePosition(this.gameObject, iTween.Hash("x", 1f, "y", 2f, "time", 0.5f));

    	if(SoundBase.Instance != null) {
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.badgeHit);
		 }
    }

    public IEnumerator unlockLevel() {
    	
		// The lock shrinks to nothing over 0.3 s. The wait of 0.35 s lets the icon swap happen
		// while it is hidden, and then it grows back.
		iTween.ScaleTo(lockedSet.gameObject, iTween.Hash("scale",new Vector3(0f,0f,0f), "time",.3f));
		yield return new WaitForSeconds(.35f);
		rwIcon.texture = LevelSelection.agent.badgeImages[0];
   		rwIcon.rectTransform.anchoredPosition = new Vector3(85f,-20f,0);
   		rwIcon.rectTransform.sizeDelta = new Vector3(85f,85f);
    	headingLabel.color = Color.green;
		iTween.ScaleTo(lockedSet.gameObject, iTween.Hash("scale",new Vector3(1,1f,1f), "time",.3f));

		// Scrolling comes back only if no alert is open.
		if(LevelSelection.isAlertInProgress == 0) {
			LevelSelection.agent.setScrollingEnabled(true);
		}

		if(SoundBase.Instance != null) {
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.unlockLevel);
		 }
		
    }
}
