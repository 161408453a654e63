/*
 * Drives the end-of-race results screen. It fades in a backdrop, shows a position badge for ranks
 * 1 to 3, then counts up three score categories one tick at a time before letting the player go
 * back to level selection. Start reads the outcome from GamePlay.player and GamePlay.agent, picks
 * the heading and the first category's points, and stores the per-mode best rank and next-level
 * unlock in PlayerPrefs. Update waits for the fade and then either plays the badge animation or
 * starts the stats coroutine for the current gameType (1 to 4). The shared animationFlag sequences
 * this, and respondToNextButton acts on it. Each stats coroutine builds finalScore and
 * maximumScore, adds finalScore to the TotalCoins pref, keeps a per-level best score and then
 * reveals the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public class RaceCompletedStats : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake. If more than one instance exists, the last one to wake is
	/// the one stored here.
	/// </summary>
	public static RaceCompletedStats agent;

	public RawImage background;
	public Image background222;
	
	public Text headingLabel;
	public Text totalCoinsLabel;
	public Transform badge;
	public Text positionLabel;
	public Text suffixLabel;
	public RawImage smallBadge;
	public Text smallPositionLabel;
	public RawImage thirdIcon;
	public Image coinsBar;
	public Image fuelBarBg;
	public Image fuelBar;
	/// <summary>
	/// Four panels that slide in from the right in order. Every stats coroutine reads indices 0 to
	/// 3: 0 holds the overall score, and 1 to 3 hold the three categories.
	/// </summary>
	public Transform[] statsBoxes;
	/// <summary>
	/// Index 0 is the Next button, which is shown alone after the badge. launchButtons reveals
	/// every entry once the stats finish.
	/// </summary>
	public Transform[] buttons;
	/// <summary>
	/// Anchors for the flying coins. Entries 1, 2 and 3 are where each category's coins start, 0 is
	/// the total score they fly to, and 4 is the total-coins counter that the final coin flies to.
	/// </summary>
	public Transform[] coinIcons;
	public Transform bestStarIcon;
	
	public Transform starPrefab;
	public Transform coinPrefab;

	/// <summary>
	/// Indexed by rank-1 in animate2DStars, so at least three colours are needed.
	/// </summary>
	public Color[] starColors;

	public string[] positionNames;
	/// <summary>
	/// Entries 0 to 2 are the badges for ranks 1 to 3. Entry 3 is shown for a lost rally and for
	/// rank 10 in modes 3 and 4, so at least four textures are needed.
	/// </summary>
	public Texture[] positionIcons;

	/// <summary>
	/// Used in modes 3 and 4 to turn the third (fuel) box into a time box.
	/// </summary>
	public Texture clock;
	public Sprite secondsBar;

    public Text mainScore;
	public Text mainScoreMaximum;

	public Text score_1;
	public Text scoreMaximum_1;

	public Text score_2;
	public Text scoreMaximum_2;

	public Text score_3;

	/// <summary>
	/// Screen state read by Update and respondToNextButton. 0 means the backdrop is still fading, 1
	/// means the badge is shown and waits for Next, 2 means stats are animating (Next is ignored),
	/// and 3 means stats are done (Next loads LevelSelection).
	/// </summary>
	[HideInInspector]
	public int animationFlag;

	/// <summary>
	/// Inspector scale of the badge. It is saved in Start before the badge is shrunk to zero, and
	/// animateBadge tweens back to it.
	/// </summary>
	private Vector3 badgeActualScale;
	/// <summary>
	/// Resting position of buttons[0]. launchButtons puts the button back there, because
	/// respondToNextButton slides it off to the left.
	/// </summary>
	private Vector3 nextButtonPosition;

	/// <summary>
	/// Copied from GamePlay.player.rank in Start and raised to at least 1. Values above 3 mean no
	/// badge and no position points.
	/// </summary>
	private int rank;
	/// <summary>
	/// Sum of the three category scores for this run. Each coroutine adds to it before animating
	/// the count, then writes it to PlayerPrefs.
	/// </summary>
	private int finalScore;
	/// <summary>
	/// Cap shown after the slash on the main score. Each coroutine computes it once before the
	/// first panel appears.
	/// </summary>
	private int maximumScore;
	private int totalCoins;
	private int dummyFlag;

	/// <summary>
	/// Points for first, second and third place, indexed by rank-1. Start may replace entry 0
	/// depending on the outcome, and entry 0 is also the cap shown for the first category in every
	/// mode.
	/// </summary>
	private int[] positionScores;

	/// <summary>
	/// Real-time stamp of the last letter typed by typePositionLabel.
	/// </summary>
	private float lastInterval;

	// Use this for initialization
	void Awake () {
		// Assigned in Awake so the handle exists before Start runs on other objects loaded with
		// this scene.
		agent = this;
	}

	// Use this for initialization
	void Start () {
		positionScores = new int[3];
		// Default podium points: 30, 20 and 10. The outcome checks below may overwrite entry 0.
		positionScores[0] = 30; positionScores[1] = 20; positionScores[2] = 10;
		// Adds the saved best coin counts of levels 1 to 30. PlayerPrefs.GetInt returns 0 for a
		// key that was never saved, so unplayed levels add nothing.
		for(int i = 1; i <= 30; i++) {
			totalCoins += PlayerPrefs.GetInt("BestCoins_" + i);
		}
		// Shows the stored total before this race's score is added. The coroutines refresh it at
		// the end.
		totalCoinsLabel.text = "" + PlayerPrefs.GetInt("TotalCoins");
		// Picks the heading from the outcome. Each check is a separate if on the integer value of
		// the PlayerState enum.
		if(GamePlay.player.reached == (int)Player.PlayerState.ENDED) headingLabel.text = "FUEL LOW";
		if(GamePlay.player.reached == (int)Player.PlayerState.KNOCKED_OUT) headingLabel.text = "Knocked-Out";
		// A win or time-up raises the first-place points from 30 to 50. This also raises the
		// first-category cap and maximumScore, which both read entry 0.
		if(GamePlay.player.reached == (int)Player.PlayerState.WON) {positionScores[0] = 50; headingLabel.text = "Results";}
		if(GamePlay.player.reached == (int)Player.PlayerState.TIME_UP) {positionScores[0] = 50; headingLabel.text = "Time up";}
		// When busted, entry 0 becomes 5 points per toBeDestroyed; for example, 6 gives 30.
		// Entries 1 and 2 keep 20 and 10.
		if(GamePlay.player.reached == (int)Player.PlayerState.BUSTED) {positionScores[0] = 5 * GamePlay.agent.toBeDestroyed; headingLabel.text = "Busted";}
		// Hides buttons, panels and the best-score star so the later tweens can reveal them one at
		// a time.
		for(int i=0; i<buttons.Length; i++) buttons[i].gameObject.SetActive(false);
		for(int i=0; i<statsBoxes.Length; i++) statsBoxes[i].gameObject.SetActive(false);
		bestStarIcon.gameObject.SetActive(false);
		positionLabel.text = "";
		// The scale must be saved before it is zeroed on the next line, or the grow tween would
		// target zero.
		badgeActualScale = badge.localScale;
		badge.localScale = new Vector3(0f, 0f, 0f);
		positionLabel.transform.localScale = new Vector3(0f, 0f, 0f);
		// Makes the backdrop fully transparent so the fade in Update starts from 0.
		background.color = new Color(background.color.r, background.color.g, background.color.b, 0f);
		animationFlag = 0;

		rank = GamePlay.player.rank;
		// setPositionLabel reads the rank field just assigned, so this call must follow the copy.
		setPositionLabel();
		// Cleared on every result, so the key only holds a level number when this run opened a new
		// level.
		PlayerPrefs.SetInt("FreshLevelUnlocked", 0);
		if(rank < 1) rank = 1;
		// Only podium finishes store a rank or unlock the next level.
		if(rank <= 3) {
			// Mode 1 uses LevelRank_ keys, and modes 2 to 4 repeat the same rules with their own
			// key prefix. For example, a stored 3 and a new rank of 2 store 2, while a stored 1
			// and a new rank of 2 leave 1.
			if(GamePlay.agent.gameType == 1) {
				// Stored rank values: -1 means the level is locked, 0 means it is unlocked with no
				// rank yet, and a positive value is the best rank so far. A lower rank replaces a
				// higher one.
				if(PlayerPrefs.GetInt("LevelRank_" + PlayerPrefs.GetInt("SelectedLevel")) == 0 || PlayerPrefs.GetInt("LevelRank_" + PlayerPrefs.GetInt("SelectedLevel")) > rank) {
					PlayerPrefs.SetInt("LevelRank_" + PlayerPrefs.GetInt("SelectedLevel"), rank);
				}
				// The next level opens only if it is still locked (-1). It becomes 0, unlocked and
				// unranked, so replaying an already open level never resets its best rank.
				if(PlayerPrefs.GetInt("LevelRank_" + (PlayerPrefs.GetInt("SelectedLevel") + 1)) == -1) {
					PlayerPrefs.SetInt("LevelRank_" + (PlayerPrefs.GetInt("SelectedLevel") + 1), 0);
					// Records the number of the level just opened, using the same key for all four
					// modes.
					PlayerPrefs.SetInt("FreshLevelUnlocked", PlayerPrefs.GetInt("SelectedLevel") + 1);
				} 
				// Logs the rank reached in this run, not the stored best.
				print("LevelRank_" + PlayerPrefs.GetInt("SelectedLevel") + ": " + rank);
			} else if(GamePlay.agent.gameType == 2) {
				// Same best-rank and unlock rules as mode 1, using CheckpointLevelRank keys
				// without an underscore.
				if(PlayerPrefs.GetInt("CheckpointLevelRank" + PlayerPrefs.GetInt("SelectedLevel")) == 0 || PlayerPrefs.GetInt("CheckpointLevelRank" + PlayerPrefs.GetInt("SelectedLevel")) > rank) {
					PlayerPrefs.SetInt("CheckpointLevelRank" + PlayerPrefs.GetInt("SelectedLevel"), rank);
				}
				if(PlayerPrefs.GetInt("CheckpointLevelRank" + (PlayerPrefs.GetInt("SelectedLevel") + 1)) == -1) {
					PlayerPrefs.SetInt("CheckpointLevelRank" + (PlayerPrefs.GetInt("SelectedLevel") + 1), 0);
					PlayerPrefs.SetInt("FreshLevelUnlocked", PlayerPrefs.GetInt("SelectedLevel") + 1);
				} 
				print("CheckpointLevelRank" + PlayerPrefs.GetInt("SelectedLevel") + ": " + rank);
			} else if(GamePlay.agent.gameType == 3) {
				// Same rules, using HPLevelRank keys.
				if(PlayerPrefs.GetInt("HPLevelRank" + PlayerPrefs.GetInt("SelectedLevel")) == 0 || PlayerPrefs.GetInt("HPLevelRank" + PlayerPrefs.GetInt("SelectedLevel")) > rank) {
					PlayerPrefs.SetInt("HPLevelRank" + PlayerPrefs.GetInt("SelectedLevel"), rank);
				}
				if(PlayerPrefs.GetInt("HPLevelRank" + (PlayerPrefs.GetInt("SelectedLevel") + 1)) == -1) {
					PlayerPrefs.SetInt("HPLevelRank" + (PlayerPrefs.GetInt("SelectedLevel") + 1), 0);
					PlayerPrefs.SetInt("FreshLevelUnlocked", PlayerPrefs.GetInt("SelectedLevel") + 1);
				} 
				print("HPLevelRank" + PlayerPrefs.GetInt("SelectedLevel") + ": " + rank);
			} else if(GamePlay.agent.gameType == 4) {
				// Same rules, using SCLevelRank keys.
				if(PlayerPrefs.GetInt("SCLevelRank" + PlayerPrefs.GetInt("SelectedLevel")) == 0 || PlayerPrefs.GetInt("SCLevelRank" + PlayerPrefs.GetInt("SelectedLevel")) > rank) {
					PlayerPrefs.SetInt("SCLevelRank" + PlayerPrefs.GetInt("SelectedLevel"), rank);
				}
				if(PlayerPrefs.GetInt("SCLevelRank" + (PlayerPrefs.GetInt("SelectedLevel") + 1)) == -1) {
					PlayerPrefs.SetInt("SCLevelRank" + (PlayerPrefs.GetInt("SelectedLevel") + 1), 0);
					PlayerPrefs.SetInt("FreshLevelUnlocked", PlayerPrefs.GetInt("SelectedLevel") + 1);
				} 
				print("SCLevelRank" + PlayerPrefs.GetInt("SelectedLevel") + ": " + rank);
			}
		}

		// Stops and unmutes any track still playing on the shared source, so the level-complete
		// sound plays alone.
		if(SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying) {
			SoundBase.Instance.GetComponent<AudioSource>().mute = false;
			SoundBase.Instance.GetComponent<AudioSource>().Stop();
		}
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.levelComplete);

	}

	// Update is called once per frame
	void Update () {
		// Alpha change per second. 2 finishes the fade in 0.5 s; a win in modes 3 or 4 slows it to
		// 0.5, which takes 2 s.
		float fSpeed = 2f;
		if(GamePlay.agent.gameType == 3 || GamePlay.agent.gameType == 4) {
			if(GamePlay.player.reached == (int)Player.PlayerState.WON) fSpeed = 0.5f;
		}
		// background fades in while background222 fades out at the same rate, so the two
		// cross-fade.
		background.color = new Color(background.color.r, background.color.g, background.color.b, background.color.a + (Time.deltaTime * fSpeed));
		background222.color = new Color(background222.color.r, background222.color.g, background222.color.b, background222.color.a - (Time.deltaTime * fSpeed));
		// Runs only once, because the flag leaves 0 inside this block.
		if(background.color.a >= 1f && animationFlag == 0) {
			animationFlag = 1;
			// Zeroes the vertical input stored on GamePlay.agent when the results take over.
			GamePlay.agent.inputVertical = 0f;
			// Podium ranks get the badge sequence and wait for Next. Other ranks skip the badge
			// and start the stats at once.
			if(rank <= 3) {
				animateBadge();
			} else {
				// Setting 2 directly makes Next do nothing until the stats end. The button
				// position is saved here because launchButton, which normally saves it, is not run
				// on this path.
				animationFlag = 2;
				nextButtonPosition = buttons[0].position;
				if(GamePlay.agent.gameType == 1) {
					StartCoroutine(launchRallyStats());
				} else if(GamePlay.agent.gameType == 2) {
					StartCoroutine(launchKnockOutStats());
				} else if(GamePlay.agent.gameType == 3) {
					StartCoroutine(launchPoliceChaseStats());
				} else if(GamePlay.agent.gameType == 4) {
					StartCoroutine(launchSmashAndCrashStats());
				}
			}
		}
	}

	/// <summary>
	/// Modes 1 and 2 show the rank number and an ordinal suffix. Ranks above 3 match no case, so
	/// suffixLabel keeps the text it had. Modes 3 and 4 show a count instead, with a smaller font
	/// centred horizontally at the same height.
	/// </summary>
	void setPositionLabel() {
		if(GamePlay.agent.gameType == 1 || GamePlay.agent.gameType == 2) {
			positionLabel.text = "" + rank;
			switch(rank) {
				case 1: suffixLabel.text = "st"; break;
				case 2: suffixLabel.text = "nd"; break;
				case 3: suffixLabel.text = "rd"; break;
			}
		} else if(GamePlay.agent.gameType == 3) {
			positionLabel.text = "Takedowns: " + GamePlay.agent.opponentsTakenDown;
			positionLabel.fontSize = 30;
			// Sets x to 0 and keeps the label's current y.
			positionLabel.rectTransform.anchoredPosition = new Vector2(0, positionLabel.rectTransform.anchoredPosition.y);
			suffixLabel.text = "";
		} else if(GamePlay.agent.gameType == 4) {
			positionLabel.text = "Smash Count: " + GamePlay.agent.totalDestroyed;
			positionLabel.fontSize = 30;
			positionLabel.rectTransform.anchoredPosition = new Vector2(0, positionLabel.rectTransform.anchoredPosition.y);
			suffixLabel.text = "";
		}
	}
	/// <summary>
	/// Typewriter effect. Each call adds at most one more letter of positionNames[rank-1], and only
	/// after 0.15 s of real time since lastInterval. realtimeSinceStartup ignores Time.timeScale. A
	/// five-letter name needs at least five calls over about 0.75 s. It needs rank between 1 and
	/// the length of positionNames, and the label must start as a prefix of the name, as Start
	/// leaves it empty.
	/// </summary>
	void typePositionLabel() {
		string sPositionToBe = positionNames[rank-1];
		float fCurrentInterval = Time.realtimeSinceStartup;
		float fInterval = 0.15f;
		if(positionLabel.text.Length < sPositionToBe.Length) {
			if(fCurrentInterval > (lastInterval + fInterval)) {
				lastInterval = fCurrentInterval;
				string sTypedText = sPositionToBe.Substring(0, (positionLabel.text.Length+1));
				if(positionLabel.text != sTypedText) {
					positionLabel.text = sTypedText;
				}
			}
		}
	}
	/// <summary>
	/// Called from Update only when rank is 1 to 3, since every array here is indexed by rank-1. It
	/// sets both badge textures and the small label, starts the star burst, and grows the badge and
	/// position label from zero to badgeActualScale over 2 s with an elastic ease.
	/// </summary>
	void animateBadge() {
		badge.GetComponent<RawImage>().texture = positionIcons[rank-1];
		smallBadge.texture = positionIcons[rank-1];
		smallPositionLabel.text = positionNames[rank-1];
		// Modes 3 and 4 replace the rank name on the small label with their count.
		if(GamePlay.agent.gameType == 3) {
			smallPositionLabel.text = "Takedowns: " + GamePlay.agent.opponentsTakenDown;
		}
		if(GamePlay.agent.gameType == 4) {
			smallPositionLabel.text = "Smash count: " + GamePlay.agent.totalDestroyed;
		}
		// The star burst starts at once and runs while the badge grows.
		StartCoroutine(animate2DStars());
		iTween.ScaleTo(badge.gameObject, iTween.Hash("scale", badgeActualScale, "time", 2.0f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "animate2DStars", "oncompleteta", gameObject));
		iTween.ScaleTo(positionLabel.gameObject, iTween.Hash("scale", badgeActualScale, "time", 2.0f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "animate2DStars", "oncompleteta", gameObject));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.animateBadge);
	}

	/// <summary>
	/// After 0.1 s, spawns 100 stars at the badge, tints them by rank and sends each one to a
	/// random offset of up to 30% of the screen size over 1 s. On a 1920x1080 screen that is up to
	/// ±576 in x and ±324 in y. One second later it reveals the Next button.
	/// </summary>
	IEnumerator animate2DStars() {
		yield return new WaitForSeconds(0.1f);
		for(int i=1; i<=100; i++) {
			Transform starIns = (Transform)Instantiate(starPrefab, badge.position, Quaternion.identity);
			starIns.GetComponent<RawImage>().color = starColors[rank-1];
			// SetParent with one argument keeps the world position, so each star stays at the
			// badge while joining the badge's parent.
			starIns.SetParent(badge.parent);
			Vector3 toPosition = new Vector3(starIns.position.x + UnityEngine.Random.Range(-Screen.width * 0.3f, Screen.width * 0.3f), starIns.position.y + UnityEngine.Random.Range(-Screen.height * 0.3f, Screen.height * 0.3f));
			iTween.MoveTo(starIns.gameObject, iTween.Hash("position", toPosition, "time", 1.0f, "easetype", iTween.EaseType.easeOutSine));
		}
		yield return new WaitForSeconds(1.0f);
		launchButton();
	}

	/// <summary>
	/// Reveals only buttons[0]. It stores the button's resting position, drops it 300 units,
	/// activates it and tweens it back up over 0.5 s. The loop runs once with i = 0, so there is no
	/// delay.
	/// </summary>
	void launchButton() {
		nextButtonPosition = buttons[0].position;
		for(int i=0; i<1; i++) {
			buttons[i].position = new Vector3(buttons[i].position.x, buttons[i].position.y - 300f, buttons[i].position.z);
			buttons[i].gameObject.SetActive(true);
			iTween.MoveTo(buttons[i].gameObject, iTween.Hash("delay", i * 0.25f, "position", new Vector3(buttons[i].position.x, buttons[i].position.y + 300f, buttons[i].position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		}
	}
	/// <summary>
	/// Puts buttons[0] back at its saved position, then applies the same 300-unit drop and rise to
	/// every button, staggered by 0.25 s. With three buttons, the third starts rising at 0.5 s.
	/// </summary>
	void launchButtons() {
		buttons[0].position = nextButtonPosition;
		for(int i=0; i<buttons.Length; i++) {
			// The rise target on the next line is computed from this lowered position, so adding
			// 300 returns the button to where it started.
			buttons[i].position = new Vector3(buttons[i].position.x, buttons[i].position.y - 300f, buttons[i].position.z);
			buttons[i].gameObject.SetActive(true);
			iTween.MoveTo(buttons[i].gameObject, iTween.Hash("delay", i * 0.25f, "position", new Vector3(buttons[i].position.x, buttons[i].position.y + 300f, buttons[i].position.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
		}
	}

	/// <summary>
	/// Called by the Next button. In state 1 it slides the badge, position label and Next button to
	/// x = -Screen.width/2 over 1 s, and the badge tween's completion calls launchStats. In state 3
	/// it leaves for LevelSelection. States 0 and 2 do nothing.
	/// </summary>
	public void respondToNextButton() {
		if(animationFlag == 1) {
			// Only the badge tween carries the oncomplete callback, so launchStats runs once and
			// not three times.
			iTween.MoveTo(badge.gameObject, iTween.Hash("position", new Vector3(-Screen.width/2f, badge.position.y, badge.position.z), "time", 1.0f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "launchStats", "oncompletetarget", gameObject));
			iTween.MoveTo(positionLabel.gameObject, iTween.Hash("position", new Vector3(-Screen.width/2f, positionLabel.transform.position.y, positionLabel.transform.position.z), "time", 1.0f, "easetype", iTween.EaseType.easeInBack));
			iTween.MoveTo(buttons[0].gameObject, iTween.Hash("position", new Vector3(-Screen.width/2f, buttons[0].transform.position.y, buttons[0].transform.position.z), "time", 1.0f, "easetype", iTween.EaseType.easeInBack));
			// Set before the slide ends, so further taps during the 1 s slide are ignored.
			animationFlag = 2;
		} else {
			if(animationFlag == 2) { //stats animating
				//do nothing
			} else {
				if(animationFlag == 3) { //stats have been animated
					// Stops any playing track on the shared source before the scene changes.
					if(SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource>().isPlaying) {
						SoundBase.Instance.GetComponent<AudioSource>().mute = false;
						SoundBase.Instance.GetComponent<AudioSource>().Stop();
					}
					// Hides the remove-ads button that the stats coroutines showed.
					if(AdsRemover.agent != null) {AdsRemover.agent.hideRemoveAdsButton();}
					SceneManager.LoadScene("LevelSelection");
				}
			}
		}
	}
	
	/// <summary>
	/// Public because iTween reaches it by name as the badge tween's oncomplete. It dispatches by
	/// gameType in the same way as Update.
	/// </summary>
	public void launchStats() {
		if(GamePlay.agent.gameType == 1) StartCoroutine(launchRallyStats());
		else if(GamePlay.agent.gameType == 2) StartCoroutine(launchKnockOutStats());
		else if(GamePlay.agent.gameType == 3) StartCoroutine(launchPoliceChaseStats());
		else if(GamePlay.agent.gameType == 4) StartCoroutine(launchSmashAndCrashStats());
	}

	/// <summary>
	/// Rally results. Four panels slide in: total, position points, coins and fuel. Each category
	/// is counted one point per tick with a flying coin. The score is then saved, and the buttons
	/// appear with animationFlag set to 3. launchKnockOutStats follows the same steps with other
	/// labels and keys.
	/// </summary>
	public IEnumerator launchRallyStats() {
		// Shows the remove-ads button on the left and sets its moving text to 18.6% of the screen
		// height.
		if(AdsRemover.agent != null) {AdsRemover.agent.showRemoveAdsButtonLeft(); AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.186f);}
		// Example: after a win, entry 0 is 50. With 40 coins on the level, 0.75 × 40 = 30, and 5
		// is added for fuel, so the cap is 85.
		maximumScore += positionScores[0];
		maximumScore += (int)(GamePlay.agent.totalCoins * 0.75f);
		maximumScore += 5; //for fuel
		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;
		// Only reachable when rank is above 3, through the direct path in Update. It shows the
		// lost badge, for example "5: Race Lost".
		if(rank > 3) {
			smallBadge.texture = positionIcons[3];
			smallPositionLabel.text = "" + rank + ": Race Lost";
		}
		// Each panel starts off-screen at 1.5 screen widths and eases to the screen centre.
		statsBoxes[0].position = new Vector3(Screen.width * 1.5f, statsBoxes[0].position.y, statsBoxes[0].position.z);
		statsBoxes[0].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[0].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[0].position.y, statsBoxes[0].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(0.5f);
		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores[0];
		statsBoxes[1].position = new Vector3(Screen.width * 1.5f, statsBoxes[1].position.y, statsBoxes[1].position.z);
		statsBoxes[1].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[1].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[1].position.y, statsBoxes[1].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		// The waits let each panel finish sliding before its count starts.
		yield return new WaitForSeconds(1f);

		// Position points are counted one per tick. WaitForSeconds cannot resume before the next
		// frame, so at 60 fps, 30 points take about half a second.
		if(rank <= 3) {
			finalScore += positionScores[rank-1];
			for(int i=1; i<=positionScores[rank-1]; i++) {
				score_1.text = "" + i;
				mainScore.text = "" + i;
				Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[1].position, Quaternion.identity);
				coinIns.SetParent(badge.parent);
				iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
				if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
				yield return new WaitForSeconds(0.01f);
			}
			// Sets the exact totals after the loop, which also covers a count of zero where the
			// loop never runs.
			score_1.text = "" + positionScores[rank-1];
			mainScore.text = "" + positionScores[rank-1];
		} else {
			score_1.text = "0";
			mainScore.text = "0";
		}

		score_2.text = "0";
		// The cap is every coin on the level, while the count is only the coins collected.
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0f;
		statsBoxes[2].position = new Vector3(Screen.width * 1.5f, statsBoxes[2].position.y, statsBoxes[2].position.z);
		statsBoxes[2].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[2].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[2].position.y, statsBoxes[2].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		// The whole coin amount is added before the loop, which only animates it. Mid-loop totals
		// are rebuilt from their parts, not read from finalScore.
		finalScore += GamePlay.agent.coinsCollected;
		for(int i=1; i<=GamePlay.agent.coinsCollected; i++) {
			score_2.text = "" + i;
			if(rank <= 3) {
				mainScore.text = "" + (positionScores[rank-1] + i);
			} else {
				mainScore.text = "" + i;
			}
			// Fill is the share collected so far; for example, 12 of 40 coins gives 0.3.
			coinsBar.fillAmount = (float)i / GamePlay.agent.totalCoins;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[2].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / GamePlay.agent.totalCoins;
		score_2.text = "" + GamePlay.agent.coinsCollected;
		mainScore.text = "" + finalScore;

		score_3.text = "0";
		// The bar starts at fuel/100, so fuel is read on a 0 to 100 scale.
		fuelBar.fillAmount = GamePlay.agent.fuel/100f;
		statsBoxes[3].position = new Vector3(Screen.width * 1.5f, statsBoxes[3].position.y, statsBoxes[3].position.z);
		statsBoxes[3].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[3].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[3].position.y, statsBoxes[3].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		// The interstitial is shown only when adsRemoved is 0, and it opens before the fuel points
		// are counted.
		if(PlayerPrefs.GetInt("adsRemoved") == 0) JCBridge.LaunchAdInterstitial();
		// The cast binds before the division, so fuel 73.6 becomes 73/10 = 7 points.
		finalScore += (int)GamePlay.agent.fuel/10;
		for(int i=1; i<=(int)GamePlay.agent.fuel/10; i++) {
			score_3.text = "" + i;
			if(rank <= 3) {
				mainScore.text = "" + (positionScores[rank-1] + GamePlay.agent.coinsCollected + i);
			} else {
				mainScore.text = "" + (GamePlay.agent.coinsCollected + i);
			}
			// Drains 0.1 per point. With fuel 73.6 the bar starts at 0.736, reads (7 - 3)/10 = 0.4
			// after the third tick, and reaches 0 on the last.
			fuelBar.fillAmount = ((int)GamePlay.agent.fuel/10 - i)/10f;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[3].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.15f);
		}
		score_3.text = "" + (int)(GamePlay.agent.fuel/10f);
		mainScore.text = "" + finalScore;

		// Every run adds its whole score to TotalCoins. MaximumScore for the level is overwritten
		// each time, using the same key in all four modes.
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + finalScore);
		PlayerPrefs.SetInt("MaximumScore" + PlayerPrefs.GetInt("SelectedLevel"), maximumScore);
		// The best score changes only when strictly beaten, and only then is the best star shown.
		if(PlayerPrefs.GetInt("FinalScore" + PlayerPrefs.GetInt("SelectedLevel")) < finalScore) {
			PlayerPrefs.SetInt("FinalScore" + PlayerPrefs.GetInt("SelectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive(true);
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.bestStar);
		}

		yield return new WaitForSeconds(0.25f);

		// A single coin flies to the total counter, which is refreshed only when something was
		// earned.
		if(finalScore > 0) {
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[0].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[4].position.x, coinIcons[4].position.y, coinIcons[4].position.z), "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = "" + PlayerPrefs.GetInt("TotalCoins");
		}

		// The flag is set to 3 as the buttons start rising, so Next can leave the screen from here
		// on.
		launchButtons();
		animationFlag = 3;
	}
	
	/// <summary>
	/// Knock-out results. The steps, timing and scoring match the rally coroutine. The differences
	/// are the small label text and the CheckpointFinalScore best-score key.
	/// </summary>
	public IEnumerator launchKnockOutStats() {
		if(AdsRemover.agent != null) {AdsRemover.agent.showRemoveAdsButtonLeft(); AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.186f);}
		maximumScore += positionScores[0];
		maximumScore += (int)(GamePlay.agent.totalCoins * 0.75f);
		maximumScore += 5; //for fuel
		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;
		// rank is at least 1 after Start, so these two branches cover every value.
		if(rank > 1) {
			smallPositionLabel.text = "you got knocked-out at\nposition-" + rank;
		} else if(rank == 1) {
			smallPositionLabel.text = "you have knocked-out\nall the opponents";
		}
		statsBoxes[0].position = new Vector3(Screen.width * 1.5f, statsBoxes[0].position.y, statsBoxes[0].position.z);
		statsBoxes[0].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[0].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[0].position.y, statsBoxes[0].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(0.5f);
		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores[0];
		statsBoxes[1].position = new Vector3(Screen.width * 1.5f, statsBoxes[1].position.y, statsBoxes[1].position.z);
		statsBoxes[1].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[1].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[1].position.y, statsBoxes[1].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		// Only podium ranks earn position points; otherwise this category shows 0.
		if(rank <= 3) {
			finalScore += positionScores[rank-1];
			for(int i=1; i<=positionScores[rank-1]; i++) {
				score_1.text = "" + i;
				mainScore.text = "" + i;
				Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[1].position, Quaternion.identity);
				coinIns.SetParent(badge.parent);
				iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
				if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
				yield return new WaitForSeconds(0.01f);
			}
			score_1.text = "" + positionScores[rank-1];
			mainScore.text = "" + positionScores[rank-1];
		} else {
			score_1.text = "0";
			mainScore.text = "0";
		}

		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0f;
		statsBoxes[2].position = new Vector3(Screen.width * 1.5f, statsBoxes[2].position.y, statsBoxes[2].position.z);
		statsBoxes[2].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[2].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[2].position.y, statsBoxes[2].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		finalScore += GamePlay.agent.coinsCollected;
		for(int i=1; i<=GamePlay.agent.coinsCollected; i++) {
			score_2.text = "" + i;
			if(rank <= 3) {
				mainScore.text = "" + (positionScores[rank-1] + i);
			} else {
				mainScore.text = "" + i;
			}
			coinsBar.fillAmount = (float)i / GamePlay.agent.totalCoins;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[2].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / GamePlay.agent.totalCoins;
		score_2.text = "" + GamePlay.agent.coinsCollected;
		mainScore.text = "" + finalScore;

		score_3.text = "0";
		fuelBar.fillAmount = GamePlay.agent.fuel/100f;
		statsBoxes[3].position = new Vector3(Screen.width * 1.5f, statsBoxes[3].position.y, statsBoxes[3].position.z);
		statsBoxes[3].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[3].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[3].position.y, statsBoxes[3].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(1f);

		// The interstitial rule is the same as in the rally: adsRemoved must be 0, and the ad
		// opens before the fuel count.
		if(PlayerPrefs.GetInt("adsRemoved") == 0) JCBridge.LaunchAdInterstitial();
		finalScore += (int)GamePlay.agent.fuel/10;
		for(int i=1; i<=(int)GamePlay.agent.fuel/10; i++) {
			score_3.text = "" + i;
			if(rank <= 3) {
				mainScore.text = "" + (positionScores[rank-1] + GamePlay.agent.coinsCollected + i);
			} else {
				mainScore.text = "" + (GamePlay.agent.coinsCollected + i);
			}
			fuelBar.fillAmount = ((int)GamePlay.agent.fuel/10 - i)/10f;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[3].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.15f);
		}
		score_3.text = "" + (int)(GamePlay.agent.fuel/10f);
		mainScore.text = "" + finalScore;

		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + finalScore);
		PlayerPrefs.SetInt("MaximumScore" + PlayerPrefs.GetInt("SelectedLevel"), maximumScore);
		// Best score is kept per level under CheckpointFinalScore keys.
		if(PlayerPrefs.GetInt("CheckpointFinalScore" + PlayerPrefs.GetInt("SelectedLevel")) < finalScore) {
			PlayerPrefs.SetInt("CheckpointFinalScore" + PlayerPrefs.GetInt("SelectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive(true);
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.bestStar);
		}

		yield return new WaitForSeconds(0.25f);

		if(finalScore > 0) {
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[0].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[4].position.x, coinIcons[4].position.y, coinIcons[4].position.z), "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = "" + PlayerPrefs.GetInt("TotalCoins");
		}

		launchButtons();
		animationFlag = 3;
	}
	
	/// <summary>
	/// Police-chase results. The first category is 10 points per takedown, the second is coins, and
	/// the third is whole seconds of gameTime, with the fuel box turned into a time box. The best
	/// score is kept under HpFinalScore keys.
	/// </summary>
	public IEnumerator launchPoliceChaseStats() {
		if(AdsRemover.agent != null) {AdsRemover.agent.showRemoveAdsButtonLeft(); AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.186f);}
		maximumScore += positionScores[0];
		// Counts every coin and adds 20 for the time box. For example, 50 + 40 + 20 = 110.
		maximumScore += (int)(GamePlay.agent.totalCoins * 1f);
		maximumScore += 20; //for fuel
		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;
		smallPositionLabel.text = "Take Downs: " + GamePlay.agent.opponentsTakenDown;
		// Only rank 10 and rank 1 change the small badge here. Other ranks keep the texture set
		// earlier, if any.
		if(rank == 10) smallBadge.texture = positionIcons[3];
		if(rank == 1) smallBadge.texture = positionIcons[0];
		statsBoxes[0].position = new Vector3(Screen.width * 1.5f, statsBoxes[0].position.y, statsBoxes[0].position.z);
		statsBoxes[0].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[0].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[0].position.y, statsBoxes[0].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(0.5f);
		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores[0];
		statsBoxes[1].position = new Vector3(Screen.width * 1.5f, statsBoxes[1].position.y, statsBoxes[1].position.z);
		statsBoxes[1].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[1].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[1].position.y, statsBoxes[1].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		// Example: 4 takedowns give 40 points. The cap beside it still shows positionScores[0].
		finalScore += GamePlay.agent.opponentsTakenDown * 10;
		for(int i=1; i<= (GamePlay.agent.opponentsTakenDown * 10); i++) {
			score_1.text = "" + i;
			mainScore.text = "" + i;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[1].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.01f);
		}
		score_1.text = "" + (GamePlay.agent.opponentsTakenDown * 10);
		mainScore.text = "" + (GamePlay.agent.opponentsTakenDown * 10);

		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0f;
		statsBoxes[2].position = new Vector3(Screen.width * 1.5f, statsBoxes[2].position.y, statsBoxes[2].position.z);
		statsBoxes[2].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[2].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[2].position.y, statsBoxes[2].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		finalScore += GamePlay.agent.coinsCollected;
		for(int i=1; i<=GamePlay.agent.coinsCollected; i++) {
			score_2.text = "" + i;
			// The running total is rebuilt as takedown points plus i.
			mainScore.text = "" + (GamePlay.agent.opponentsTakenDown * 10 + i);
			coinsBar.fillAmount = (float)i / GamePlay.agent.totalCoins;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[2].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / GamePlay.agent.totalCoins;
		score_2.text = "" + GamePlay.agent.coinsCollected;
		mainScore.text = "" + finalScore;

		score_3.text = "0";
		// 180 is treated as a full bar.
		fuelBar.fillAmount = GamePlay.agent.gameTime/180f;
		// Swaps the third box's icon, bar sprite and colour from fuel to time before it slides in.
		thirdIcon.texture = clock;
		fuelBar.sprite = secondsBar;
		fuelBar.color = Color.gray;
		statsBoxes[3].position = new Vector3(Screen.width * 1.5f, statsBoxes[3].position.y, statsBoxes[3].position.z);
		statsBoxes[3].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[3].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[3].position.y, statsBoxes[3].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(1f);

		if(PlayerPrefs.GetInt("adsRemoved") == 0) JCBridge.LaunchAdInterstitial();
		// gameTime is truncated, so 95.7 gives 95 points. The bar starts near 95/180 ≈ 0.53 and
		// drains by 1/180 per tick, one tick every 0.02 s.
		finalScore += (int)GamePlay.agent.gameTime;
		for(int i=1; i<=(int)GamePlay.agent.gameTime; i++) {
			score_3.text = "" + i;
			mainScore.text = "" + (GamePlay.agent.opponentsTakenDown * 10 + GamePlay.agent.coinsCollected + i);
			fuelBar.fillAmount = ((int)GamePlay.agent.gameTime - i)/180f;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[3].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.02f);
		}
		score_3.text = "" + (int)(GamePlay.agent.gameTime);
		mainScore.text = "" + finalScore;

		//save score
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + finalScore);
		PlayerPrefs.SetInt("MaximumScore" + PlayerPrefs.GetInt("SelectedLevel"), maximumScore);
		// Best score is kept per level under HpFinalScore keys.
		if(PlayerPrefs.GetInt("HpFinalScore" + PlayerPrefs.GetInt("SelectedLevel")) < finalScore) {
			PlayerPrefs.SetInt("HpFinalScore" + PlayerPrefs.GetInt("SelectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive(true);
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.bestStar);
		}

		yield return new WaitForSeconds(0.25f);

		if(finalScore > 0) {
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[0].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[4].position.x, coinIcons[4].position.y, coinIcons[4].position.z), "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = "" + PlayerPrefs.GetInt("TotalCoins");
		}

		launchButtons();
		animationFlag = 3;
	}

	/// <summary>
	/// Smash-and-crash results. This runs the same sequence as the police chase, but the first
	/// category is 5 points per destroyed object and the best score uses ScFinalScore keys.
	/// </summary>
	public IEnumerator launchSmashAndCrashStats() {
		if(AdsRemover.agent != null) {AdsRemover.agent.showRemoveAdsButtonLeft(); AdsRemover.agent.setMovingTextYPosition(Screen.height * 0.186f);}
		maximumScore += positionScores[0];
		// Same cap formula as the police chase: entry 0, plus every coin, plus 20.
		maximumScore += (int)(GamePlay.agent.totalCoins * 1f);
		maximumScore += 20; //for fuel
		mainScore.text = "0";
		mainScoreMaximum.text = "/" + maximumScore;
		smallPositionLabel.text = "Smash Count: " + GamePlay.agent.totalDestroyed;
		// Same badge rule as the police chase: only ranks 10 and 1 change the small badge.
		if(rank == 10) smallBadge.texture = positionIcons[3];
		if(rank == 1) smallBadge.texture = positionIcons[0];
		statsBoxes[0].position = new Vector3(Screen.width * 1.5f, statsBoxes[0].position.y, statsBoxes[0].position.z);
		statsBoxes[0].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[0].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[0].position.y, statsBoxes[0].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(0.5f);
		score_1.text = "0";
		scoreMaximum_1.text = "/" + positionScores[0];
		statsBoxes[1].position = new Vector3(Screen.width * 1.5f, statsBoxes[1].position.y, statsBoxes[1].position.z);
		statsBoxes[1].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[1].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[1].position.y, statsBoxes[1].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		// Example: 7 destroyed gives 35 points, counted one tick at a time.
		finalScore += GamePlay.agent.totalDestroyed * 5;
		for(int i=1; i<= (GamePlay.agent.totalDestroyed * 5); i++) {
			score_1.text = "" + i;
			mainScore.text = "" + i;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[1].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.01f);
		}
		score_1.text = "" + (GamePlay.agent.totalDestroyed * 5);
		mainScore.text = "" + (GamePlay.agent.totalDestroyed * 5);

		score_2.text = "0";
		scoreMaximum_2.text = "/" + GamePlay.agent.totalCoins;
		coinsBar.fillAmount = 0f;
		statsBoxes[2].position = new Vector3(Screen.width * 1.5f, statsBoxes[2].position.y, statsBoxes[2].position.z);
		statsBoxes[2].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[2].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[2].position.y, statsBoxes[2].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);

		yield return new WaitForSeconds(1f);

		finalScore += GamePlay.agent.coinsCollected;
		for(int i=1; i<=GamePlay.agent.coinsCollected; i++) {
			score_2.text = "" + i;
			// The running total is rebuilt as smash points plus i.
			mainScore.text = "" + (GamePlay.agent.totalDestroyed * 5 + i);
			coinsBar.fillAmount = (float)i / GamePlay.agent.totalCoins;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[2].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.05f);
		}
		coinsBar.fillAmount = (float)GamePlay.agent.coinsCollected / GamePlay.agent.totalCoins;
		score_2.text = "" + GamePlay.agent.coinsCollected;
		mainScore.text = "" + finalScore;

		score_3.text = "0";
		// Time box setup matches the police chase: bar full at 180, clock icon, seconds sprite in
		// grey.
		fuelBar.fillAmount = GamePlay.agent.gameTime/180f;
		thirdIcon.texture = clock;
		fuelBar.sprite = secondsBar;
		fuelBar.color = Color.gray;
		statsBoxes[3].position = new Vector3(Screen.width * 1.5f, statsBoxes[3].position.y, statsBoxes[3].position.z);
		statsBoxes[3].gameObject.SetActive(true);
		iTween.MoveTo(statsBoxes[3].gameObject, iTween.Hash("position", new Vector3(Screen.width/2f, statsBoxes[3].position.y, statsBoxes[3].position.z), "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));
		if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.whooshSound);
		yield return new WaitForSeconds(1f);

		if(PlayerPrefs.GetInt("adsRemoved") == 0) JCBridge.LaunchAdInterstitial();
		// gameTime is truncated before it is counted. The bar drains by 1/180 per tick, so it ends
		// at 0.
		finalScore += (int)GamePlay.agent.gameTime;
		for(int i=1; i<=(int)GamePlay.agent.gameTime; i++) {
			score_3.text = "" + i;
			mainScore.text = "" + (GamePlay.agent.totalDestroyed * 5 + GamePlay.agent.coinsCollected + i);
			fuelBar.fillAmount = ((int)GamePlay.agent.gameTime - i)/180f;
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[3].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[0].position.x, coinIcons[0].position.y, coinIcons[0].position.z), "time", 0.1f, "easetype", iTween.EaseType.easeInSine));
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.tickSound);
			yield return new WaitForSeconds(0.02f);
		}
		score_3.text = "" + (int)(GamePlay.agent.gameTime);
		mainScore.text = "" + finalScore;

		//save score
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + finalScore);
		PlayerPrefs.SetInt("MaximumScore" + PlayerPrefs.GetInt("SelectedLevel"), maximumScore);
		// Best score is kept per level under ScFinalScore keys, replaced only when strictly
		// beaten.
		if(PlayerPrefs.GetInt("ScFinalScore" + PlayerPrefs.GetInt("SelectedLevel")) < finalScore) {
			PlayerPrefs.SetInt("ScFinalScore" + PlayerPrefs.GetInt("SelectedLevel"), finalScore);
			bestStarIcon.gameObject.SetActive(true);
			if(SoundBase.Instance != null) SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.bestStar);
		}

		yield return new WaitForSeconds(0.25f);

		// As in the other modes, the closing coin and the label refresh happen only for a positive
		// score.
		if(finalScore > 0) {
			Transform coinIns = (Transform)Instantiate(coinPrefab, coinIcons[0].position, Quaternion.identity);
			coinIns.SetParent(badge.parent);
			iTween.MoveTo(coinIns.gameObject, iTween.Hash("position", new Vector3(coinIcons[4].position.x, coinIcons[4].position.y, coinIcons[4].position.z), "time", 0.35f, "easetype", iTween.EaseType.easeInBack));
			totalCoinsLabel.text = "" + PlayerPrefs.GetInt("TotalCoins");
		}

		// Reveals every button and sets state 3, so Next now loads LevelSelection.
		launchButtons();
		animationFlag = 3;
	}
}
