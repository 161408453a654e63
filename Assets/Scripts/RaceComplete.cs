/*
 * Builds the end-of-race results screen from the finished race and saved progress. Awake publishes
 * the instance as agent so other code can call setTimeLabel. Start reads the player's rank and
 * time from GamePlay.player, fills the standings for game type 1, picks a win or disqualified
 * layout, saves rank, unlock and best-time progress in PlayerPrefs, and plays the finish sound.
 * Update then pulses the player's own standings strip, and the button methods leave for level
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RaceComplete : MonoBehaviour {

	public Transform loading,tapToContinue,Big_Canvas_TapToContinue, nextLevel, Big_Canvas_NextLevel;
	public RawImage rwBadge;
	public Texture[] badgeImages;
	public Text levelLabel, headerLabel, positionLabel, timeLabel, bestTimeLabel;
	public Transform rightContent;
	public Image[] imgStrips;
	public RawImage[] rwFlags;
	public Texture[] flagImages;
	public Text[] playerNameLabels, timeLabels;
	/// <summary>
	/// Set in Awake, so it holds the most recently awakened instance.
	/// </summary>
	public static RaceComplete agent;

	/// <summary>
	/// One-based; imgStrips and timeLabels are indexed with playerRank - 1, so it must stay within
	/// their lengths.
	/// </summary>
	int playerRank;

	/// <summary>
	/// Pulse phase for the player's strip: 0 moves toward a teal colour, 1 toward dark grey, and
	/// Update switches between them.
	/// </summary>
	int fadeFlag;

	public Transform watchVideoButton;
	public Transform wineffect;




	void Awake()
	{
		agent = this;
	}

	// Use this for initialization
	void Start () {

		loading.gameObject.SetActive (false);
		levelLabel.text = "Level " + PlayerPrefs.GetInt ("SelectedLevel");

		if(PlayerPrefs.GetInt("GameType")==1)
		{	
			// The player's row uses the saved flag choice, which is one-based, hence the -1; other
			// rows take their position in Monitor.playerNames. The modulo wraps larger indexes, so
			// 20 becomes 4.
			for (int i = 0; i < 16; i++) {
				int index = 0;

				if (RankPalletsManager.agent.namesAsPerPositions[i].CompareTo (GamePlay.player.name) == 0)
				{
					index = PlayerPrefs.GetInt ("SelectedFlag") - 1;

				} else {
					index = Monitor.playerNames.IndexOf (RankPalletsManager.agent.namesAsPerPositions [i]);
				}

				playerNameLabels [i].text = RankPalletsManager.agent.namesAsPerPositions[i];
				rwFlags [i].texture = flagImages [index%16];
			}
		}
		else{
			// Outside game type 1 the standings, position and time panels are hidden, and the
			// badge is centred on screen at 1.5 times its scale.
			imgStrips [0].transform.parent.gameObject.SetActive (false);
			rightContent.position = new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, rightContent.position.z);
			positionLabel.transform.parent.gameObject.SetActive (false);
			timeLabel.transform.parent.gameObject.SetActive (false);
			rwBadge.transform.position = new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, rwBadge.transform.position.z);
			rwBadge.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);

		}



		playerRank = GamePlay.player.rank;

		// A player in the ENDED state is ranked 16, the last row, and setTimeLabel then shows
		// "Fuel Low!" on that row.
		if (GamePlay.player.reached == (int)Player.PlayerState.ENDED) {
			playerRank = 16;
			setTimeLabel (playerRank, 0);
		}




		int levelid= PlayerPrefs.GetInt("SelectedLevel");
		// Ranks 1 to 3 count as a win, and the badge comes from badgeImages[rank - 1].
		if (playerRank <= 3) {
			watchVideoButton.gameObject.SetActive (false);
			tapToContinue.gameObject.SetActive (false);
			Big_Canvas_TapToContinue.gameObject.SetActive (false);
			nextLevel.gameObject.SetActive (true);
			Big_Canvas_NextLevel.gameObject.SetActive (true);
			rwBadge.texture = badgeImages [playerRank - 1];
			headerLabel.text = "You Won!";

			wineffect.gameObject.SetActive(true);
		
			if (PlayerPrefs.GetInt("GameType") == 1) {
				int levelRank = PlayerPrefs.GetInt ("LevelRank_" + levelid);
				int nextLevelRank=PlayerPrefs.GetInt ("LevelRank_" + (levelid+1));

				// A stored 0 means unlocked but not yet placed, and a lower rank is better, so a
				// stored 3 is replaced by a 2 but not by a 4.
				if (levelRank == 0 || levelRank > playerRank)
				{
					PlayerPrefs.SetInt ("LevelRank_" + levelid, playerRank);

				}
				// Changing the next level from -1 to 0 unlocks it, and FreshLevelUnlocked records
				// which level that was.
				if (nextLevelRank == -1)
				{
					PlayerPrefs.SetInt ("LevelRank_" + (levelid+1), 0);//-1 means levek locked, 0 means unlocked
					PlayerPrefs.SetInt ("FreshLevelUnlocked", (levelid+1));

				}

				// A stored best time of 0 counts as no record. A new record is saved and turns the
				// best-time label green.
				if(GamePlay.player.timeTaken < PlayerPrefs.GetFloat("BestTime_"+levelid ) || PlayerPrefs.GetFloat("BestTime_"+levelid)==0)
				{
					PlayerPrefs.SetFloat ("BestTime_" + levelid, GamePlay.player.timeTaken);
					bestTimeLabel.color=new Color(0f,128f/255,32f/255);
				}
			}
			else if (PlayerPrefs.GetInt("GameType") == 3) {
				int levelRank = PlayerPrefs.GetInt ("HPLevelRank" + levelid);
				int nextLevelRank = PlayerPrefs.GetInt ("HPLevelRank" + (levelid + 1));

				print ("HPLevelRank " + nextLevelRank);
				if (levelRank == 0 || levelRank > playerRank)
				{
					PlayerPrefs.SetInt ("HPLevelRank" + levelid, playerRank);

				}
				if (nextLevelRank == -1)
				{
					PlayerPrefs.SetInt ("HPLevelRank" + (levelid + 1), 0);//-1 means levek locked, 0 means unlocked
					PlayerPrefs.SetInt ("FreshLevelUnlocked", (levelid + 1));
					print ("Smahsssss");
				}
			}
			else if (PlayerPrefs.GetInt("GameType") == 4) {
				int levelRank = PlayerPrefs.GetInt ("SCLevelRank" + levelid);
				int nextLevelRank = PlayerPrefs.GetInt ("SCLevelRank" + (levelid + 1));

				print ("Smahsssss " + nextLevelRank);
				if (levelRank == 0 || levelRank > playerRank)
				{
					PlayerPrefs.SetInt ("SCLevelRank" + levelid, playerRank);

				}
				if (nextLevelRank == -1)
				{
					PlayerPrefs.SetInt ("SCLevelRank" + (levelid + 1), 0);//-1 means levek locked, 0 means unlocked
					PlayerPrefs.SetInt ("FreshLevelUnlocked", (levelid + 1));
					print ("Smahsssss");
				}
			}
		}
		else {
			tapToContinue.gameObject.SetActive (true);
			Big_Canvas_TapToContinue.gameObject.SetActive (true);
			nextLevel.gameObject.SetActive (false);
			Big_Canvas_NextLevel.gameObject.SetActive (false);
			rwBadge.transform.GetChild (0).gameObject.SetActive (false);

			// The watch-video button appears only when the video handler is nonzero, the next
			// level is still locked (-1) and a rewarded video is loaded.
			if(CSJSDelegate.RewardVideoHandler_Instance!=0)
			{
				int nextLevelWatchVideo = PlayerPrefs.GetInt (LevelSelection.gameTypeLevelName + (levelid + 1));
				print ("Next "+levelid+LevelSelection.gameTypeLevelName+nextLevelWatchVideo);
				if (nextLevelWatchVideo == -1) {
					watchVideoButton.gameObject.SetActive (CSJSDelegate.rewardBasedVideoIsLoaded);
				} else {
					watchVideoButton.gameObject.SetActive (false);
				}
			}else{
				watchVideoButton.gameObject.SetActive (false);

			}
			headerLabel.text = "Disqualified!";

		}
		// With rank 4 and 15 opponents this gives "4/16".
		positionLabel.text = playerRank + "/" + (GamePlay.agent.totalOpponents + 1);
		timeLabel.text = "Time- " + GamePlay.agent.getTimeString (GamePlay.player.timeTaken);
		bestTimeLabel.text = "Best Time- " +
			GamePlay.agent.getTimeString (PlayerPrefs.GetFloat ("BestTime_" + PlayerPrefs.GetInt ("SelectedLevel")));
			
		// Starting grey for the player's strip, which Update then animates.
		imgStrips [playerRank - 1].color = new Color(70f/255,70f/255,70f/255); 

		if (PlayerPrefs.GetInt ("adsRemoved") == 0)
		{
			JCBridge.LaunchAdInterstitial(); 
		}
		
		// Stops any music that is playing so the level-complete clip plays on its own.
		if (SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource> ().isPlaying) {
			SoundBase.Instance.GetComponent<AudioSource> ().mute = false;
			SoundBase.Instance.GetComponent<AudioSource> ().Stop ();
		}
		if (SoundBase.Instance != null)
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.levelComplete);


	}

	// Update is called once per frame
	void Update () {

		// Lerp moves the colour a fraction of the way each frame. The starting red of 70/255 is
		// already at least 49/255, so the first frame switches straight to the darkening phase.
		if (fadeFlag == 0)
		{
			imgStrips [playerRank - 1].color = Color.Lerp (imgStrips [playerRank - 1].color, new Color (50f / 255f, 100f / 255f, 100f / 255f), Time.deltaTime * 5);
			if (imgStrips [playerRank - 1].color.r >= (49f / 255f))
			{
				fadeFlag = 1;

			}
		}

		if(fadeFlag==1)
		{
			// Darkens toward 25/255 until red is at most 26/255, then switches back, so red swings
			// between about 26 and 49.
			imgStrips [playerRank - 1].color = Color.Lerp (imgStrips [playerRank - 1].color, new Color (25f / 255f, 25f / 255f, 25f / 255f), Time.deltaTime * 5);
			if (imgStrips [playerRank - 1].color.r <= (26f / 255f))
			{
				fadeFlag = 0;

			}
			
		}

	}

	/// <summary>
	/// Rank is one-based. The time written here is replaced with "Fuel Low!" when the row is the
	/// player's own and the player ran out.
	/// </summary>
	public void setTimeLabel(int rank,float time)
	{
		timeLabels[rank-1].text = GamePlay.agent.getTimeString (time);
		if(GamePlay.player.reached == (int)Player.PlayerState.ENDED)
		{
			
			if(rank==playerRank) {
				timeLabels [rank - 1].text = "Fuel Low!";
			}
		}
	}

	/// <summary>
	/// Shows the loading overlay, requests the scene, and switches the music to the looping menu
	/// track only if audio is already playing.
	/// </summary>
	public void GoToLevels()
	{
		displayLoading ();
		SceneManager.LoadScene ("LevelSelection");



		if (SoundBase.Instance != null && SoundBase.Instance.GetComponent<AudioSource> ().isPlaying) {
			SoundBase.Instance.GetComponent<AudioSource> ().Stop ();
			SoundBase.Instance.GetComponent<AudioSource> ().mute = false;
			SoundBase.Instance.GetComponent<AudioSource> ().clip = SoundBase.Instance.menuMusic;
			SoundBase.Instance.GetComponent<AudioSource> ().loop = true;
			SoundBase.Instance.GetComponent<AudioSource> ().Play ();
		}

	}

	public void displayLoading()
	{
		loading.gameObject.SetActive (true);
	}

	/// <summary>
	/// Only logs the selected level.
	/// </summary>
	public void WatchVideoAd()
	{
		int level=PlayerPrefs.GetInt("SelectedLevel");
		print("WV_UN_"+level);
	}

	/// <summary>
	/// Hides the video button and returns to level selection.
	/// </summary>
	public void OnRewarded()
	{
		print (".....Unlock Next lvl");
		watchVideoButton.gameObject.SetActive (false);
		SceneManager.LoadScene ("LevelSelection");
	}
}
