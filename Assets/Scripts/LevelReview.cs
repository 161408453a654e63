/*
 * Fills a pre-race screen with sixteen name and flag slots: fifteen shuffled opponents, plus the
 * local player in the last slot. It also shows the chosen level's image and number. StartGame and
 * GoToLevels each show the loading overlay, load their scene and play a click when the sound
 * object exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class LevelReview : MonoBehaviour
{
    public static LevelReview agent;
    public Transform loading;

    public RawImage rwLevelDisplay;
    public Texture[] levelImages;
    public Text levelNameLabel;
    public Image[] imgStrips;
    public RawImage[] rwFlags;
    public Texture[] flagImages;
 
    public Text[] playerNameLabels;

    int fadeFlag = 0;

    void Awake()
    {
        Monitor.shufflePlayerIndexes();
        List<int> indexes = Monitor.getSelectedPlayersIndexes();
        // Needs at least 15 shuffled indexes. Flags cycle through 16 images by player index, so
        // player index 21 gets flag 5.
        for (int i = 0; i < 15; i++)
        {
            playerNameLabels[i].text = Monitor.playerNames[indexes[i]];
            rwFlags[i].texture = flagImages[(indexes[i] % 16)];
        }

        // Slot 15 is the local player. The saved flag and level numbers are 1-based, hence the -1.
        rwFlags[15].texture = flagImages[PlayerPrefs.GetInt("SelectedFlag") - 1];
        playerNameLabels[15].text = PlayerPrefs.GetString("PlayerName") ?? "";

        imgStrips[15].color = new Color(0.19607843f, 0.39215687f, 0.39215687f);
    }
    void Start()
    {
        agent = this;
        loading.gameObject.SetActive(false);

        rwLevelDisplay.texture = levelImages[PlayerPrefs.GetInt("SelectedLevel") - 1];

        levelNameLabel.text = "Level " + PlayerPrefs.GetInt("SelectedLevel");
    }
    public void StartGame()
    {
        displayLoading();

        Application.LoadLevel("GamePlay");


        if (SoundBase.Instance != null)
        {
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        }
    }
    public void GoToLevels()
    {
        displayLoading();
        Application.LoadLevel("LevelSelection");

        if (SoundBase.Instance != null)
        {
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        }
    }
    public void displayLoading()
    {
        loading.gameObject.SetActive(true);
    }

}
