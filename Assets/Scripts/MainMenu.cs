/*
 * Seeds or overrides the saved level, vehicle and in-app PlayerPrefs keys when the menu loads,
 * driven by the inspector flags below. It then sets up the ad buttons, starts the looping menu
 * music and animates the title in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
   public Image title;
   public bool deletePrefs;
   public bool unlockAllCars;
   public bool unlockAllLevels;
   public bool inAppsEnabled=true;
   // Use this for initialization
   void Awake()
   {
      Application.targetFrameRate = 60;
      // Wiping comes before the first-run check, so FirstTimeFlag then reads 0 and the first-run
      // defaults are rewritten on every load.
      if (deletePrefs)
         PlayerPrefs.DeleteAll();

      // GetInt returns 0 for a missing key, so a fresh install enters here: levels 1 to 30 get -1
      // in all three rank families, then level 1 is set to 0.
      if (PlayerPrefs.GetInt("FirstTimeFlag") == 0)
      {
         for (int i = 1; i <= 30; i++)
         {
            PlayerPrefs.SetInt("LevelRank_" + i, -1);
            PlayerPrefs.SetInt("HPLevelRank" + i, -1);
            PlayerPrefs.SetInt("SCLevelRank" + i, -1);
         }
         PlayerPrefs.SetInt("LevelRank_" + 1, 0);
         PlayerPrefs.SetInt("FirstTimeFlag", 1);
         PlayerPrefs.SetInt("HPLevelRank" + 1, 0);
         PlayerPrefs.SetInt("SCLevelRank" + 1, 0);
         print("Fist.....");
      }
      if (unlockAllCars)
      {
         PlayerPrefs.SetInt("VehicleStatus1", 1);
         PlayerPrefs.SetInt("VehicleStatus2", 1);
         PlayerPrefs.SetInt("VehicleStatus3", 1);
         PlayerPrefs.SetInt("VehicleStatus4", 1);
         PlayerPrefs.SetInt("VehicleStatus5", 1);
         PlayerPrefs.SetInt("VehicleStatus6", 1);
         PlayerPrefs.SetInt("VehicleStatus7", 1);
         PlayerPrefs.SetInt("VehicleStatus8", 1);
      }

      // Runs after the first-run block, so its 0 replaces the -1 values; it also writes
      // CheckpointLevelRank keys that the first-run block never sets.
      if (unlockAllLevels)
      {
         for (int i = 1; i <= 30; i++)
         {
            PlayerPrefs.SetInt("LevelRank_" + i, 0);
            PlayerPrefs.SetInt("FirstTimeFlag", 1);
            PlayerPrefs.SetInt("CheckpointLevelRank" + i, 0);
            PlayerPrefs.SetInt("HPLevelRank" + i, 0);
            PlayerPrefs.SetInt("SCLevelRank" + i, 0);
         }
      }
      if (!inAppsEnabled)
      {
         PlayerPrefs.SetInt("InAppsStatus", -1);
      }
      else
          PlayerPrefs.SetInt("InAppsStatus", 1);
   }

   // Use this for initialization
   void Start()
   {
      if (AdsRemover.agent != null)
      {
         AdsRemover.agent.hideRemoveAdsButton();
         AdsRemover.agent.showRemoveAdsButtonLeft();
      }
      if (PlayerPrefs.GetInt("adsRemoved") == 0)
         PlayerPrefs.SetInt("DisplayShop", 0);
      animateTitle();
      if (SoundBase.Instance != null)
         print("isPlaying: " + SoundBase.Instance.GetComponent<AudioSource>().isPlaying);
      // Starting only when nothing is playing means a track already running is not restarted when
      // the menu is entered again.
      if (SoundBase.Instance != null && !SoundBase.Instance.GetComponent<AudioSource>().isPlaying)
      {
         SoundBase.Instance.GetComponent<AudioSource>().clip = SoundBase.Instance.menuMusic;
         SoundBase.Instance.GetComponent<AudioSource>().loop = true;
         SoundBase.Instance.GetComponent<AudioSource>().Play();
      }
   }

   void animateTitle()
   {
      title.transform.position = new Vector2(0, title.transform.position.y);
      // At Screen.width 1024 the title ends at x = 774, after sliding in from x = 0 over 5 seconds
      // with an elastic ease; y is kept.
      iTween.MoveTo(title.gameObject, iTween.Hash("position", new Vector3(Screen.width - 250f, title.transform.position.y), "time", 5f, "easetype", iTween.EaseType.easeOutElastic));
   }
}
