/*
 * Builds a horizontal strip of level buttons, one per map texture and 600 units apart, and scrolls
 * it by drag with momentum. When the strip slows, it snaps to the nearest level. A helper object
 * carries the iTween animations: while centerFlag is 0 the strip copies the helper's x each frame,
 * and a drag sets the flag to 1 so the finger drives the strip instead. The level nearest the
 * center picks the background theme and decides whether a lock overlay covers it.
 * scrollToNextLevel and unlockFreshLevel animate the strip to a freshly unlocked level and then
 * unlock it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsManager : MonoBehaviour {

    public static LevelsManager agent;
    public Texture lockTexture;
    public RawImage theme;
    public RawImage themeLock;
    public Text heading;
    public Texture[] themeTextures;
    public Texture[] mapTextures;
    public Texture[] badgeTextures;
    public Texture mapBgTexture;
    public Color mapBgColor;
    public RectTransform levelButtonPrefab;
    public RectTransform fadeLabelPrefab;
    public Transform loadingBg;
    RectTransform tempButton;
    RectTransform rectTransform;

    int isTouched = 0;
    int totalLevels;
    int targetTheme;
    int currentTheme;
    int centerFlag = 0;
    public float prevX;
    public float scrollSpeed;

    [HideInInspector]
    public int animationFlag = 0;
    private GameObject dummyObj;

    public Color[] borderColors;

    void Awake()
    {
        int highestLvl = 0;
        // Highest level, 1..30, whose rank key is not -1 (open); 0 if none, which places the strip at
        // +600 until clamped.
        if (PlayerPrefs.GetInt("GameType") == 1)
        {
            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("LevelRank_" + i) != -1)
                    highestLvl = i;
            }
            heading.text = "Select Rally Race Level";
            // borderColors needs four entries, one per game type.
            heading.color = borderColors[0];
        }
        else if (PlayerPrefs.GetInt("GameType") == 2)
        {
            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("CheckpointLevelRank" + i) != -1)
                    highestLvl = i;
            }
            heading.text = "Select Knock-Out Race Level";
            heading.color = borderColors[1];
        }
        else if (PlayerPrefs.GetInt("GameType") == 3)
        {
            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("HPLevelRank" + i) != -1)
                    highestLvl = i;
            }
            heading.text = "Select Cop Pursuit Level";
            heading.color = borderColors[2];
        }
        else if (PlayerPrefs.GetInt("GameType") == 4)
        {
            for (int i = 1; i <= 30; i++)
            {
                if (PlayerPrefs.GetInt("SCLevelRank" + i) != -1)
                    highestLvl = i;
            }
            heading.text = "Select Smash & Crash Level";
            heading.color = borderColors[3];
        }

        agent = this;
        totalLevels = mapTextures.Length;
        rectTransform = transform as RectTransform;

        for(int i = 1; i <= totalLevels; i++) 
        {
            // Buttons are created as children in level order, so child i-1 is level i; level 1
            // sits at x 0 and level 5 at x 2400.
            tempButton = Instantiate(levelButtonPrefab, transform) as RectTransform;
            tempButton.anchoredPosition = new Vector2((i - 1) * 600, 0);
            ButtonResponderLevels button = tempButton.transform.GetComponent<ButtonResponderLevels>();
            button.buttonNumber = i;

            button.mapIcon.texture = mapTextures[i-1];
        }

        if (PlayerPrefs.GetInt("FreshLevelUnlocked") != 0)//if fresh level is unlocked, then try to display the unlocked locked
        {
            // The strip moves left 600 per level so that this level lands at x 0; level 5 gives
            // -2400.
            rectTransform.anchoredPosition = new Vector2(-((PlayerPrefs.GetInt("SelectedLevel") - 1) * 600), rectTransform.anchoredPosition.y);
        }
        else
        {
            rectTransform.anchoredPosition = new Vector2(-((highestLvl - 1) * 600), rectTransform.anchoredPosition.y);
        }
        // Integer division truncates toward zero, so this rounds to the nearest level. For x
        // -2400, -2700/600 gives -4, minus 1 gives -5, and negation gives 5. x -299 still gives 1,
        // and x -300 gives 2.
        targetTheme = ((-1 + ((int)rectTransform.anchoredPosition.x - (300 * 1)) / 600));
        targetTheme *= -1;

    }
    // Use this for initialization
    void Start()
    {
        // iTween animates the helper's x, and Update copies it into the strip whenever centerFlag
        // is 0.
        dummyObj = new GameObject();
        dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x, 0, 0);

        // Starts looping menu music only when nothing is already playing, so audio carried over
        // from another scene keeps going.
        if (SoundBase.Instance != null && !SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
        {
            SoundBase.Instance.GetComponent<AudioSource>().clip =SoundBase.Instance.menuMusic;
            SoundBase.Instance.GetComponent<AudioSource>().loop = true;
            SoundBase.Instance.GetComponent<AudioSource>().Play();
        }

        if(AdsRemover.agent != null)
        {
            AdsRemover.agent.showRemoveAdsButton();
            AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.12f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isTouched = 1;
            prevX = Input.mousePosition.x;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isTouched = 0;
        }
        // While an animation or a purchase is running, drags are ignored and momentum is dropped.
        if (animationFlag == 1 || JCBridge.purchaseFlag == 1)
        {
            isTouched = 0;
            scrollSpeed = 0;
        }
        if (isTouched == 1)
        {
            // During a drag the speed is the finger's movement this frame, and adding it to the
            // strip below makes the strip follow the finger. Any running centering tween is
            // stopped.
            scrollSpeed = Input.mousePosition.x - prevX;
            prevX = Input.mousePosition.x;
            iTween.Stop(dummyObj);

            centerFlag = 1;
        }
    
        if (isTouched == 0)
        {
            // After release the speed decays 5% per frame, so 40 becomes 38 and then 36.1. Once it
            // is below 10 either way, a 0.5 second tween pulls the helper from the strip's x to
            // the nearest level at -600 times (targetTheme - 1).
            scrollSpeed *= 0.95f;
            
            if (scrollSpeed > -10f && scrollSpeed < 10f && scrollSpeed != 0)//if scroll speed is low then center the theme nearest to the window
            {
                dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x, 0, 0);
                // Only the target's x matters, since the strip copies just the helper's x.
                iTween.MoveTo(dummyObj, iTween.Hash("position", new Vector3(-600 * (targetTheme - 1), rectTransform.transform.position.y), "time", .5f, "easetype", iTween.EaseType.easeOutBack));

                scrollSpeed = 0;

                centerFlag = 0;
            }
        }

        if (centerFlag == 0)
        {
            rectTransform.anchoredPosition = new Vector2(dummyObj.transform.position.x, rectTransform.anchoredPosition.y);
        }
        // A release with no movement in the last frame leaves the speed at exactly 0, which the
        // decay branch skips, so this starts the same snap.
        if (isTouched == 0 && scrollSpeed == 0 && centerFlag != 0)
        {
            dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x, 0, 0);
            iTween.MoveTo(dummyObj, iTween.Hash("position", new Vector3(-600 * (targetTheme - 1), rectTransform.transform.position.y), "time", .5f, "easetype", iTween.EaseType.easeOutBack));
            centerFlag = 0;
        }
        // Momentum is added after the helper's x is copied, so during a fling the strip moves by
        // scrollSpeed each frame.
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + scrollSpeed, rectTransform.anchoredPosition.y);

        if (rectTransform.anchoredPosition.x > 0)
        {
            rectTransform.anchoredPosition = new Vector2(0, rectTransform.anchoredPosition.y);
            scrollSpeed = 0;
        }
        // Keeps x between 0 (level 1) and -(totalLevels - 1) * 600, which is -17400 for 30 levels,
        // and stops momentum at either end.
        if (rectTransform.anchoredPosition.x < (-(totalLevels - 1) * 600))
        {
            rectTransform.anchoredPosition = new Vector2(-(totalLevels - 1) * 600, rectTransform.anchoredPosition.y);
            scrollSpeed = 0;
        }
      
        targetTheme = ((-1 + ((int)rectTransform.anchoredPosition.x - (300 * 1)) / 600));
        targetTheme *= -1;

        // currentTheme starts at 0, so the first frame always applies a theme; themeTextures needs
        // one entry per level.
        if (currentTheme != targetTheme)
        {
            currentTheme = targetTheme;
            theme.texture = themeTextures[currentTheme - 1];
            if (PlayerPrefs.GetInt("GameType") == 1)
            {
                // The lock shows when the level's rank is -1, or when it is the fresh level still
                // waiting for its unlock animation.
                if (PlayerPrefs.GetInt("LevelRank_" + currentTheme) == -1 || PlayerPrefs.GetInt("FreshLevelUnlocked") == currentTheme)
                {
                    themeLock.gameObject.SetActive(true);
                }
                else
                {
                    themeLock.gameObject.SetActive(false);
                }
            }
            else if (PlayerPrefs.GetInt("GameType") == 2)
            {
                if (PlayerPrefs.GetInt("CheckpointLevelRank" + currentTheme) == -1 || PlayerPrefs.GetInt("FreshLevelUnlocked") == currentTheme)
                {
                    themeLock.gameObject.SetActive(true);
                }
                else
                {
                    themeLock.gameObject.SetActive(false);
                }
            }
            else if (PlayerPrefs.GetInt("GameType") == 3)
            {
                if (PlayerPrefs.GetInt("HPLevelRank" + currentTheme) == -1 || PlayerPrefs.GetInt("FreshLevelUnlocked") == currentTheme)
                {
                    themeLock.gameObject.SetActive(true);
                }
                else
                {
                    themeLock.gameObject.SetActive(false);
                }

            }
            else if (PlayerPrefs.GetInt("GameType") == 4)
            {
                if (PlayerPrefs.GetInt("SCLevelRank" + currentTheme) == -1 || PlayerPrefs.GetInt("FreshLevelUnlocked") == currentTheme)
                {
                    themeLock.gameObject.SetActive(true);
                }
                else
                {
                    themeLock.gameObject.SetActive(false);
                }

            }

        }
    }
    /// <summary>
    /// Tweens the helper to the fresh level over 1.5 seconds with the lock shown. Setting
    /// centerFlag to 0 makes the strip follow, and unlockFreshLevel runs by name when the tween
    /// ends.
    /// </summary>
    public void scrollToNextLevel()
    {
        print("scrollToNextLevel");
        int lvl = PlayerPrefs.GetInt("FreshLevelUnlocked");
        dummyObj.transform.position = new Vector3(rectTransform.anchoredPosition.x, 0, 0);
        iTween.MoveTo(dummyObj, iTween.Hash("position", new Vector3(-600 * (lvl - 1), rectTransform.transform.position.y), "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "unlockFreshLevel", "oncompletetarget", gameObject));
        themeLock.gameObject.SetActive(true);
        centerFlag = 0;
    }
    void unlockFreshLevel()
    {
        int lv = PlayerPrefs.GetInt("FreshLevelUnlocked");
        // Relies on the buttons being the first children in level order, as Awake creates them.
        ButtonResponderLevels btn = transform.GetChild(lv - 1).GetComponent<ButtonResponderLevels>();
        btn.unlockLevel();
        btn.mapIcon.texture = mapTextures[lv - 1];
        themeLock.gameObject.SetActive(false);
        // Clearing the key to 0 stops the lock check in Update from treating this level as fresh.
        PlayerPrefs.SetInt("FreshLevelUnlocked", 0);
    }
    public void popUpLabel(Vector2 pos)
    {
        tempButton = Instantiate(fadeLabelPrefab, pos, fadeLabelPrefab.rotation) as RectTransform;
        tempButton.SetParent(transform.parent);
        // Parented to the strip's parent so the label does not scroll with the buttons. It is
        // scaled against a 768-pixel reference height, so a height of 1080 gives 1.40625.
        RectTransform fadeLabel = tempButton;
        fadeLabel.localScale *= (Screen.height / 768.0f);
    }
    public void loading()
    {
        loadingBg.gameObject.SetActive(true);
    }
}
