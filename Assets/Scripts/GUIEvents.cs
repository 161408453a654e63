/*
 * Drives the main menu and level selection buttons: it saves the chosen mode in the "GameType"
 * pref before loading LevelSelection, and keeps two extra modes locked until enough levels are
 * finished or they are bought. Start counts finished levels from saved ranks, builds the alert
 * texts and calls CheckUnlockGameMode, which updates the lock icons and shows a congratulation
 * popup the first time a threshold is met. Clicking a locked mode opens a popup through
 * PopUpAlert. Its buy button leads to UnlockGameMode, which raises JCBridge.purchaseFlag. Update
 * shows a purchase backdrop while that flag is set, and when JCBridge.inAppResponse comes back
 * nonzero it unlocks the matching mode and clears both fields.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

///This class is used to controll dynamies of MainMenu and LevelSelection Screen.
///It takes care of locking and unlocking of games.
///And It plays UI clicknsounds, loading screens.
public class GUIEvents : MonoBehaviour 
{
	//loading screen instance.
	public Transform loading;
	//player name filed instance
	public InputField playerNameField;
	//lock symbol refrence of UI Element
	public RectTransform levelLockAlert;
	private Vector3 actualScale;
	public RectTransform policeCrashButton;
	public RectTransform smashNCrashButton;
	public RectTransform driftButton;
	private string smashNCrashDisToUnlock;
	private string policeCrashDisTounlock;
	private string smashNCrashDis_Unlocked;
	private string policeCrashDis_Unlocked;
	private string drift_dis;
	public int smashNCrashToUnlock=5;
	public int policeCrashToUnlock=5;
	/// <summary>
	/// Marks which popup is open: 1 from PlaySmashAndCrash, 2 from PlayHP, 3 from PlayDrift, 0 for
	/// none. A Play method does not reopen a popup whose number already matches.
	/// </summary>
	private int inProgress=0;
	private int prevProgress=0;
	private int pref_PlaySmashAndCrash;
	private int pref_PlayPoliceCrash;
	public bool unlockLevels;
	public Transform purchaseBg;
	/// <summary>
	/// Mode id handed to JCBridge.inAppRequest by UnlockGameMode: 3 from PlayHP, 2 from
	/// PlaySmashAndCrash, 4 from PlayDrift.
	/// </summary>
	int targetMode;
	public static int _smashNCrashToUnlock;
	public static int _policeCrashToUnlock;
	public static int  isAlertActived;
	///Awake method is used to set Defaults unlocks and entering of playername.
	void Awake()
	{
		isAlertActived=0;
		_smashNCrashToUnlock=smashNCrashToUnlock;
		_policeCrashToUnlock=policeCrashToUnlock;
		// Restores a saved name, except the "You" placeholder that PlayRally stores when the field
		// is left empty.
		if(PlayerPrefs.GetString("PlayerName").Length>0 && PlayerPrefs.GetString("PlayerName").CompareTo("You")!=0 && playerNameField!=null)
		{
			playerNameField.text=PlayerPrefs.GetString("PlayerName");
		}
		// Runs on the first launch only: both unlock prefs start at 0, and oneTimeFlag stops later
		// launches from resetting them.
		if(PlayerPrefs.GetInt("oneTimeFlag")==0)
		{
			PlayerPrefs.SetInt("PlaySmashAndCrash",0);
			PlayerPrefs.SetInt("PlayPoliceCrash",0);
			PlayerPrefs.SetInt("oneTimeFlag",1);
		}
		
		// On mobile the inspector switch that unlocks everything is ignored.
		if(Application.isMobilePlatform)
		{
			unlockLevels=false;
		}
	}
	
	///Start counts completed levels, sets the alert texts and checks locking and unlocking of buttons.
	void Start()
	{
		// A positive saved pref means the mode was already unlocked, so the count jumps straight
		// to the threshold. Otherwise each index from 2 to 30 whose stored LevelRank_ value is not
		// -1 adds one.
		pref_PlaySmashAndCrash=PlayerPrefs.GetInt("PlaySmashAndCrash")<=0?0:smashNCrashToUnlock;
		if(pref_PlaySmashAndCrash==0)
		{
			for(int i=2;i<=30;i++)
			{
				
				if(PlayerPrefs.GetInt("LevelRank_"+i)!=-1)
				{
					pref_PlaySmashAndCrash++;
					
				}
			}
		}
		
		// Same count for the police mode, read from the SCLevelRank keys.
		pref_PlayPoliceCrash=PlayerPrefs.GetInt("PlayPoliceCrash")<=0?0:policeCrashToUnlock;
		if(pref_PlayPoliceCrash==0)
		{
			for(int i=2;i<=30;i++)
			{
				
				if(PlayerPrefs.GetInt("SCLevelRank"+i)!=-1)
				{
					pref_PlayPoliceCrash++;
					
				}
			}
		}
		
		if(unlockLevels)
		{
			pref_PlaySmashAndCrash=smashNCrashToUnlock;
		}
		
		
		
		// Example with a threshold of 5: a count of 3 gives "Complete 2 more Racing Mode Levels",
		// and a count of 4 gives "1 more ... Level".
		string smlevel=smashNCrashToUnlock-pref_PlaySmashAndCrash>1?"Levels":"Level";
		string pclevel=	policeCrashToUnlock-pref_PlayPoliceCrash>1?"Levels":"Level";
		
		smashNCrashDisToUnlock="Complete "+(smashNCrashToUnlock-pref_PlaySmashAndCrash)+" more Racing Mode \n"+smlevel+" To Unlock (OR) Buy";
		policeCrashDisTounlock="Complete "+(policeCrashToUnlock-pref_PlayPoliceCrash)+" more Crash Mode \n"+pclevel+" To Unlock (OR) Buy";
		smashNCrashDis_Unlocked="Congrats !\n Crash Mode Unlocked. ";
		policeCrashDis_Unlocked="Congrats !\n Police Chase Unlocked. ";
		drift_dis="Stay tuned... Drift Mode \nCooming Soon !";
		CheckUnlockGameMode();
	}
	
	
	
	
	private void CheckUnlockGameMode()
	{
		if(policeCrashButton!=null)
		{
			// Child 0 of each mode button stays shown while that mode's count is below its
			// threshold and is hidden once the threshold is met.
			smashNCrashButton.transform.GetChild(0).gameObject.SetActive(pref_PlaySmashAndCrash>=smashNCrashToUnlock?false:true);
			policeCrashButton.transform.GetChild(0).gameObject.SetActive(pref_PlayPoliceCrash>=policeCrashToUnlock?false:true);
		}
		
		if(levelLockAlert!=null)
		{
			
			// First hides the alert. Then at most one congratulation popup is shown, crash mode
			// first, and its pref is saved as 1 so the popup appears only once.
			levelLockAlert.parent.GetComponent<RawImage>().enabled=false;
			levelLockAlert.transform.GetChild(levelLockAlert.transform.childCount-1).gameObject.SetActive(false);
			levelLockAlert.gameObject.SetActive(false);
			
			if(pref_PlaySmashAndCrash>=smashNCrashToUnlock && PlayerPrefs.GetInt("PlaySmashAndCrash")<=0)
			{
				StopCoroutine("DisableAlert1");
				levelLockAlert.parent.GetComponent<RawImage>().enabled=true;
				levelLockAlert.transform.GetChild(levelLockAlert.transform.childCount-1).gameObject.SetActive(true);
				isAlertActived=1;
				PlayerPrefs.SetInt("PlaySmashAndCrash",1);
				PopUpAlert(1);
				
			}
			else if(pref_PlayPoliceCrash>=policeCrashToUnlock && PlayerPrefs.GetInt("PlayPoliceCrash")<=0)
			{
				PlayerPrefs.SetInt("PlayPoliceCrash",1);
				levelLockAlert.parent.GetComponent<RawImage>().enabled=true;
				levelLockAlert.transform.GetChild(levelLockAlert.transform.childCount-1).gameObject.SetActive(true);
				StopCoroutine("DisableAlert1");
				isAlertActived=1;
				PopUpAlert(2);
			}
			
		}
	}
	
	
	void Update()
	{
		if(purchaseBg==null){
			return;
		}
		// A purchaseFlag of 1 shows the backdrop and 0 hides it.
		if(JCBridge.purchaseFlag==1)
		{
			purchaseBg.gameObject.SetActive(true);
		}
		
		
		if(JCBridge.purchaseFlag==0)
		{
			purchaseBg.gameObject.SetActive(false);
		}
		// A nonzero response is handled once: -1 only logs, 2 raises the crash-mode count to its
		// threshold and 3 does the same for the police mode. CheckUnlockGameMode then shows the
		// congratulation if the saved pref is not yet positive.
		if(JCBridge.inAppResponse!=0)
		{
			if(JCBridge.inAppResponse==-1)
			{
				print("purchase unsuccesful...");
			}
			else if(JCBridge.inAppResponse==2)
			{
				pref_PlaySmashAndCrash=smashNCrashToUnlock;
				
				CheckUnlockGameMode();
			}
			else if(JCBridge.inAppResponse==3)
			{
				pref_PlayPoliceCrash=policeCrashToUnlock;
				CheckUnlockGameMode();
			}
			
			
			
			// Clearing both fields keeps the same response from being handled again on the next
			// frame.
			JCBridge.purchaseFlag=0;
			JCBridge.inAppResponse=0;
		}
	}
	public void PlayRally()
	{
		print("PlayRally");
		SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		if(playerNameField.text.Length==0)
		{
			PlayerPrefs.SetString("PlayerName","You");
		}
		else
			PlayerPrefs.SetString("PlayerName",playerNameField.text);
		
		print("PlayerName: "+PlayerPrefs.GetString("PlayerName"));
		
		// The saved GameType is 1 here, 2 in PlayKnockOut, 3 in PlayHP and 4 in PlaySmashAndCrash.
		PlayerPrefs.SetInt("GameType",1);
		
		loading.gameObject.SetActive(true);
		Application.LoadLevel("LevelSelection");
	}
	
	public void GoToHelp()
	{
		SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		if(AdsRemover.agent!=null)
		{
			AdsRemover.agent.hideRemoveAdsButton();
		}
		
		loading.gameObject.SetActive(true);
		Application.LoadLevel("Help");
	}
	
	public void GoToMainMenu()
	{
		if(SoundBase.Instance!=null)
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		}
		
		loading.gameObject.SetActive(true);
		Application.LoadLevel("MainMenu");
	}
	
	public void PlayKnockOut()
	{
		
		SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		PlayerPrefs.SetInt("GameType",2);
		
		loading.gameObject.SetActive(true);
		Application.LoadLevel("LevelSelection");
		
	}
	
	public void PlayHP()
	{
		
		// If unlocked, starts the police mode as GameType 3. If locked, shows the popup with its
		// buy button and restarts DisableAlert1 so the popup shrinks 3 seconds later, unless
		// inProgress shows it is already open.
		if(pref_PlayPoliceCrash>=policeCrashToUnlock)
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
			PlayerPrefs.SetInt("GameType",3);
			
			loading.gameObject.SetActive(true);
			Application.LoadLevel("LevelSelection");
		}
		else
		{
			if(inProgress!=2)
			{
				StopCoroutine("DisableAlert1");
				
				StartCoroutine("DisableAlert1");
				PopUpAlert(-2);
				inProgress=2;
			}
			targetMode=3;
		}
		
	}
	
	public void PlaySmashAndCrash()
	{
		
		if(pref_PlaySmashAndCrash>=smashNCrashToUnlock)
		{
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
			PlayerPrefs.SetInt("GameType",4);
			
			loading.gameObject.SetActive(true);
			Application.LoadLevel("LevelSelection");
		}
		else
		{
			if(inProgress!=1)
			{
				inProgress=1;
				StopCoroutine("DisableAlert1");
				
				StartCoroutine("DisableAlert1");
				PopUpAlert(-1);
			}
			targetMode=2;
		}
		
	}
	public void PlayDrift()
	{
		
		// Drift never starts a game; this only shows the notice popup.
		if(inProgress!=3)
		{
			inProgress=3;
			StopCoroutine("DisableAlert1");
			
			StartCoroutine("DisableAlert1");
			PopUpAlert(3);
		}
		targetMode=4;
	}
	/// <summary>
	/// Closes the alert at once, without DisableAlert1's delay, and clears both alert flags.
	/// </summary>
	public void DisableUnlockAlert()
	{
		levelLockAlert.parent.GetComponent<RawImage>().enabled=false;
		iTween.ScaleTo(levelLockAlert.gameObject,iTween.Hash("scale",Vector3.zero,
		                                                    "time",.5f,
		                                                    "easeType",iTween.EaseType.easeInBack));
		
		inProgress=0;
		isAlertActived=0;
	}
	
	
	
	
	IEnumerator DisableAlert1()
	{
		// Hides the alert's last child, which CheckUnlockGameMode shows only for congratulations,
		// then waits 3 seconds and shrinks the alert.
		levelLockAlert.transform.GetChild(levelLockAlert.transform.childCount-1).gameObject.SetActive(false);
		yield return new WaitForSeconds(3f);
		print("DisableAlert1");
		iTween.ScaleTo(levelLockAlert.gameObject,iTween.Hash("scale",Vector3.zero,
		                                                    "time",.5f,
		                                                    "easeType",iTween.EaseType.easeInBack));
		inProgress=0;
	}
	
	/// <summary>
	/// A negative alertType shows the locked text with a buy button, a positive alertType shows the unlocked
	/// text, and 3 shows the drift notice. The sign also decides whether the buy button is visible.
	/// </summary>
	void PopUpAlert(int alertType)
	{
		Vector3 alertPos=levelLockAlert.position;
		// Stops any running shrink or grow on the alert so it does not fight the new pop-up
		// animation.
		iTween.Stop(levelLockAlert.gameObject);
		
		
		
		string toSetText="";
		
		if(alertType==-1 || alertType==1)
		{
			// Places the alert above the button by the button's height plus 40. For example, a
			// button at y 300 with height 80 puts the alert at y 420.
			alertPos=new Vector3(smashNCrashButton.position.x,smashNCrashButton.position.y+smashNCrashButton.sizeDelta.y+40,smashNCrashButton.position.z);
			inProgress=1;
			toSetText=alertType==-1?smashNCrashDisToUnlock:smashNCrashDis_Unlocked;
			
		}
		else if(alertType==-2 || alertType==2)
		{
			toSetText=alertType==-2?policeCrashDisTounlock:policeCrashDis_Unlocked;
			
			
			
			alertPos=new Vector3(policeCrashButton.position.x,policeCrashButton.position.y+policeCrashButton.sizeDelta.y+40,policeCrashButton.position.z);
			inProgress=2;
		}
		else if(alertType==3)
		{
			toSetText=drift_dis;
			alertPos=new Vector3(driftButton.position.x+50,driftButton.position.y+driftButton.sizeDelta.y+40,driftButton.position.z);
		}
		

		// Negative types show the buy button's image and its child; positive types and the drift
		// notice hide them.
		levelLockAlert.GetComponentInChildren<Button>().GetComponent<Image>().enabled=alertType<0?true:false;
		levelLockAlert.GetComponentInChildren<Button>().transform.GetChild(0).gameObject.SetActive(alertType<0?true:false);
		levelLockAlert.GetChild(0).GetComponent<Text>().text=toSetText;
		
		levelLockAlert.localScale=Vector3.zero;
		levelLockAlert.position=alertPos; 
		
		iTween.ScaleTo(levelLockAlert.gameObject,iTween.Hash("scale",new Vector3(1,1,1),"time",.5f,"easeType",iTween.EaseType.easeOutBack));
		levelLockAlert.gameObject.SetActive(true);
		
	}
	
	public void UnlockGameMode(int modeNum)
	{
		// The chosen mode is given to the bridge and purchaseFlag is raised before the buy call.
		// Update reads the result from JCBridge.inAppResponse.
		JCBridge.inAppRequest=targetMode;
		
		print("Unlockmode "+PlayerPrefs.GetInt("GameType"));
		JCBridge.purchaseFlag=1;
		
		JCBridge.BuyInAppNumber(modeNum);
		print("purchaseFlag ");
	}
	
	
	
	
	
	
}
