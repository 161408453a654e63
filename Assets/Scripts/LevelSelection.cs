/*
 * Runs a level-select screen for one of four game modes, read from the saved GameType. Awake finds
 * the highest open level in that mode's rank keys and uses it to set a mode flag to -1 once a
 * threshold is passed. It then resets the focus to the last level played, and Start scrolls the
 * strip toward that level. A freshly unlocked level is reached through scrollToNextLevel, which
 * slides the strip and then unlocks the button by a named callback. One RectTransform serves two
 * alerts: a sliding notice that blocks scrolling until dismissed, and a small popup over a pressed
 * button that shrinks away after two seconds.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour
{

    public Text heading;
    public RawImage loadingImage;
    public RawImage nextLevelLoadingImage;
    public Transform scrollRect;
    public Transform loading;
    public Texture[] badgeImages;
    [HideInInspector]
    public int animationFlag = 0;
    public static LevelSelection agent;

    private int MAX_LEVEL;
    public static int gameType;
    public static string gameTypeLevelName;
    public static int focusedLevel;
    public RectTransform alert;
    int inProgress = 0;
    private Vector3 alertActualPos;

    private string smashNCrashDis_Unlocked;
    private string policeCrashDis_Unlocked;

    public static int isAlertInProgress;
    private int alertType;
    void Awake()
    {
        agent = this;

        isAlertInProgress = 0;

        smashNCrashDis_Unlocked = "Crash Mode Unlocked. ";
        policeCrashDis_Unlocked = "Police Chase Unlocked. ";

        // Remembers the alert's layout position so LaunchAlert can slide it back in from off
        // screen.
        alertActualPos = alert.localPosition;
        alert.gameObject.SetActive(false);
        if (PlayerPrefs.GetInt("GameType") == 1)
        {
            // Keeps the highest of levels 1..30 whose rank is not -1. If none is, focusedLevel
            // keeps its previous static value.
            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("LevelRank_" + i) != -1)
                    focusedLevel = i;
            }
            print(focusedLevel);

            // Only a flag that is still 0 is changed; once it is -1 it is not rechecked.
            if (PlayerPrefs.GetInt("PlaySmashAndCrash") == 0)
            {
                if (focusedLevel > GUIEvents._smashNCrashToUnlock)
                    PlayerPrefs.SetInt("PlaySmashAndCrash", -1);
            }

            heading.text = "Select Racing Mode Level";
        }
        else if (PlayerPrefs.GetInt("GameType") == 2)
        {
            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("CheckpointLevelRank" + i) != -1)
                    focusedLevel = i;
            }
            heading.text = "Select Knock-Out Race Level";
        }
        else if (PlayerPrefs.GetInt("GameType") == 3)
        {

            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("HPLevelRank" + i) != -1)
                    focusedLevel = i;
            }
            heading.text = "Select Police Chase Level";
        }
        else if (PlayerPrefs.GetInt("GameType") == 4)
        {

            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("SCLevelRank" + i) != -1)
                    focusedLevel = i;
            }
            heading.text = "Select Crash Mode Level";

            if (PlayerPrefs.GetInt("PlayPoliceCrash") == 0)
            {
                if (focusedLevel > GUIEvents._policeCrashToUnlock)
                    PlayerPrefs.SetInt("PlayPoliceCrash", -1);
            }
        }


        // Key prefix for the mode's per-level rank, joined with a level number. Any other GameType
        // leaves the previous static value.
        gameType = PlayerPrefs.GetInt("GameType");
        if (gameType == 1)
            gameTypeLevelName = "LevelRank_";
        else if (gameType == 2)
            gameTypeLevelName = "CheckpointLevelRank";
        else if (gameType == 3)
            gameTypeLevelName = "HPLevelRank";
        else if (gameType == 4)
            gameTypeLevelName = "SCLevelRank";

        print("gameType : " + gameType + "gameTypeLevelName " + gameTypeLevelName);
        print("HighestLevel " + focusedLevel);

        // Replaces the scanned value. From here focusedLevel is the last level played, or 1 if
        // none was saved, so the scan only fed the flag checks and logs.
        focusedLevel = PlayerPrefs.GetInt("LastLevelPlayed", 1);
    }
    private void LaunchAlert(int type)
    {
        isAlertInProgress = 1;
        alertType = type;
        // Scrolling stays off until DisableAlert finishes.
        agent.setScrollingEnabled(false);

        if (type == 1)
            alert.GetChild(0).GetComponent<Text>().text = smashNCrashDis_Unlocked;
        else
            alert.GetChild(0).GetComponent<Text>().text = policeCrashDis_Unlocked;


        iTween.Stop(alert.gameObject);
        // Starts one screen width left of the origin and eases back to the saved position over 1
        // second.
        alert.localPosition = new Vector3(-Screen.width, alert.localPosition.y, alert.position.z);
        alert.gameObject.SetActive(true);
        iTween.MoveTo(alert.gameObject, iTween.Hash("position", alertActualPos, "time", 1, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
    }
    public void DisableHelpAlert()
    {
        StartCoroutine(DisableAlert(alertType));
    }
    IEnumerator DisableAlert(int type)
    {

        Vector3 final_position = new Vector3(-Screen.width, alert.localPosition.y, alert.localPosition.z);
        iTween.MoveTo(alert.gameObject, iTween.Hash("position", final_position, "time", 1, "easetype", iTween.EaseType.easeInBack, "islocal", true));
        // The wait matches the 1 second slide, so the alert is hidden only after it has left the
        // screen.
        yield return new WaitForSeconds(1);
        alert.gameObject.SetActive(false);

        isAlertInProgress = 0;
        if (isAlertInProgress == 0)
            agent.setScrollingEnabled(true);
    }

    void Start()
    {
        if (AdsRemover.agent != null)
        {
            AdsRemover.agent.hideRemoveAdsButton();
            AdsRemover.agent.showRemoveAdsButton();
        }

        MAX_LEVEL = 30;
        loading.gameObject.SetActive(false);
        int lvl = focusedLevel;

        print("focusLevel " + lvl);
        // focusedLevel is 1-based and must be within the strip's child count; the children are the
        // level buttons in order.
        Transform child = scrollRect.GetChild(lvl - 1);
        // Both branches end up positioning for focusedLevel, since lvl is reassigned to it.
        if (PlayerPrefs.GetInt("FreshLevelUnlocked") != 0)
        {
            lvl = PlayerPrefs.GetInt("FreshLevelUnlocked") - 1;
            lvl = focusedLevel;
            child = scrollRect.GetChild(lvl - 1);

            // Levels 1 to 3 leave the strip at its layout position. Otherwise the strip's x
            // becomes half the screen width minus the button's x, so a width of 1280 and a button
            // at 2000 give -1360.
            if (lvl >= 4)
            {
                scrollRect.position = new Vector3(Screen.width / 2f - child.transform.position.x, scrollRect.position.y, scrollRect.position.z);
            }
        }
        else
        {
            if (lvl >= 4)
            {
                scrollRect.position = new Vector3(Screen.width / 2f - child.transform.position.x, scrollRect.position.y, scrollRect.position.z);
            }
        }
    }
    /// <summary>
    /// Invoked by name as the iTween oncomplete of scrollToNextLevel, so renaming it breaks that
    /// callback.
    /// </summary>
    void unlockFreshLevel()
    {
        int lv = PlayerPrefs.GetInt("FreshLevelUnlocked");
        ButtonResponderLevel btn = scrollRect.GetChild(lv - 1).GetComponent<ButtonResponderLevel>();
        // The coroutine runs on the button itself, so it lasts as long as the button does.
        btn.StartCoroutine(btn.unlockLevel());
        PlayerPrefs.SetInt("SelectedLevel", PlayerPrefs.GetInt("FreshLevelUnlocked"));

        // Clearing the key to 0 keeps Start and scrollToNextLevel from treating this level as
        // fresh again.
        PlayerPrefs.SetInt("FreshLevelUnlocked", 0);

    }

    public void LoadFirstScene()
    {
        // Time.timeScale carries across scene loads, so it is reset here to keep the menu from
        // starting paused or slowed.
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
        if (SoundBase.Instance != null)
        {
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        }
    }
    public void setScrollingEnabled(bool isEnabled)
    {
        transform.GetComponent<ScrollRect>().enabled = isEnabled;
        // Disabling the ScrollRect freezes drags, and animationFlag mirrors that: it is 1 while
        // scrolling is frozen.
        agent.animationFlag = isEnabled ? 0 : 1;
    }
    public void scrollToNextLevel()
    {
        print("scrollToNextLevel");
        int lvl = PlayerPrefs.GetInt("FreshLevelUnlocked");
        // From level 4 on, the strip slides left by the gap between the fresh button and the one
        // before it, then unlocks. Buttons at 800 and 1000 move it 200 left over 1.5 seconds.
        // Lower levels unlock at once.
        if (lvl >= 4)
        {
            Transform before = scrollRect.GetChild(lvl - 2);
            Transform current = scrollRect.GetChild(lvl - 1);
            Vector3 nextPos = new Vector3(scrollRect.position.x - (current.position.x - before.position.x), scrollRect.position.y, scrollRect.position.z);
            iTween.MoveTo(scrollRect.gameObject, iTween.Hash("position", nextPos, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "unlockFreshLevel", "oncompletetarget", gameObject));
        }
        else
        {
            unlockFreshLevel();
        }
    }
    public void displayLoading()
    {
        loading.gameObject.SetActive(true);
    }
    public void PopUpAlert(RectTransform _btn, int levelNumber)
    {
        Vector3 pos = alert.position;
        iTween.Stop(alert.gameObject);
        // Names the level before the pressed one, which is still locked.
        string dispString = "Please Unlock\nLevel " + (levelNumber - 1) + " First.";

        // Parenting to the pressed button keeps the popup with it while the strip scrolls; the
        // popup sits 50 units above the button.
        alert.parent = _btn.transform;
        pos = new Vector3(_btn.position.x, _btn.position.y + 50, _btn.position.z);
        alert.GetChild(0).GetComponent<Text>().text = dispString;
        alert.localScale = Vector3.zero;
        alert.position = pos;
        // Grows from zero to full size in half a second.
        iTween.ScaleTo(alert.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", .5f, "easeType", iTween.EaseType.easeOutBack));
        alert.gameObject.SetActive(true);
        // Both calls use the string form, which StopCoroutine needs to cancel the earlier timer,
        // so each new press restarts the 2 second countdown.
        StopCoroutine("DisableAlert3");
        StartCoroutine("DisableAlert3");

        inProgress = 1;
    }
    IEnumerator DisableAlert3()
    {
        yield return new WaitForSeconds(2);
        print("DisableAlert1*********************");
        inProgress = 0;
        // Shrinks to zero rather than deactivating, so the alert stays active but invisible until
        // the next popup.
        iTween.ScaleTo(alert.gameObject, iTween.Hash("scale", Vector3.zero, "time", .5f, "easeType", iTween.EaseType.easeInBack));

    }
}
