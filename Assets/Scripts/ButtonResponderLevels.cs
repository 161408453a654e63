using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A level button of the swipe picker (LevelsManager): a locked level shows the lock texture, a
/// click opens an unlocked level or pops a label at a locked one, and the button of the level just
/// won scrolls the picker on to the freshly unlocked level.
/// </summary>
public class ButtonResponderLevels : ButtonListener
{
	public int buttonNumber;
	public RawImage mapIcon;

	private int islevelUnlocked;

	public override void OnStart()
	{
		// Read here, after LevelsManager has set buttonNumber and the map texture on the clone.
		// A stored rank of -1 means locked; the level named by FreshLevelUnlocked keeps its locked
		// look until unlockLevel reveals it.
		if (PlayerPrefs.GetInt(rankKey() + buttonNumber) != -1 && PlayerPrefs.GetInt("FreshLevelUnlocked") != buttonNumber)
		{
			islevelUnlocked = 1;
		}
		else
		{
			islevelUnlocked = 0;
			mapIcon.texture = LevelsManager.agent.lockTexture;
		}

		// FreshLevelUnlocked holds one above the level just won (0 when none, which matches no
		// button), so that level's button starts the scroll to the next one.
		int fresh = PlayerPrefs.GetInt("FreshLevelUnlocked");
		if (buttonNumber == fresh - 1)
		{
			StartCoroutine(scrollToFreshLevel());
		}
	}

	/// <summary>
	/// The key of the current mode's level states, as LevelSelection and the results screens use.
	/// </summary>
	private string rankKey()
	{
		switch (PlayerPrefs.GetInt("GameType"))
		{
		case 2:
			return "CheckpointLevelRank";
		case 3:
			return "HPLevelRank";
		case 4:
			return "SCLevelRank";
		default:
			return "LevelRank_";
		}
	}

	/// <summary>
	/// Touches are ignored from the start until unlockLevel, and the scroll waits a second so the
	/// player sees the level just won first.
	/// </summary>
	private IEnumerator scrollToFreshLevel()
	{
		LevelsManager.agent.animationFlag = 1;
		yield return new WaitForSeconds(1.0f);
		LevelsManager.agent.scrollToNextLevel();
	}

	public override void OnButtonClicked()
	{
		if (islevelUnlocked == 1)
		{
			// SelectedLevel must be stored before the scene loads so the loaded scene can read it.
			PlayerPrefs.SetInt("SelectedLevel", buttonNumber);
			LevelsManager.agent.loading();

			print("Button Number=" + buttonNumber);
			// Rally opens the review scene first; the other modes go straight to the race.
			if (PlayerPrefs.GetInt("GameType") == 1)
			{
				SceneManager.LoadScene("LevelReview");
			}
			else
			{
				SceneManager.LoadScene("GamePlay");
			}

			if (SoundBase.Instance != null)
			{
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
			}
		}
		else
		{
			LevelsManager.agent.popUpLabel(new Vector2(transform.position.x, transform.position.y));

			if (SoundBase.Instance != null)
			{
				SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.checkpoint);
			}
		}
	}

	public override void OnUpdate()
	{
		// Clicks are blocked while the picker animates or a purchase is running.
		isEnabled = LevelsManager.agent.animationFlag == 0 && JCBridge.purchaseFlag == 0;
	}

	/// <summary>
	/// Called by LevelsManager when the scroll reaches the fresh level: opens it with a pop and a
	/// sound, and gives the picker back to the player. LevelsManager then sets the map texture.
	/// </summary>
	public void unlockLevel()
	{
		islevelUnlocked = 1;
		mapIcon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		iTween.ScaleTo(mapIcon.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", .3f, "easetype", iTween.EaseType.easeOutBack));
		LevelsManager.agent.animationFlag = 0;

		if (SoundBase.Instance != null)
		{
			SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.unlockLevel);
		}
	}
}
