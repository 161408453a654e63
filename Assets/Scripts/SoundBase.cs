using UnityEngine;

/// <summary>
/// One persistent copy holding the game's sound clips and the AudioSource beside it, which plays
/// the music and the one-shot effects.
/// </summary>
public class SoundBase : MonoBehaviour
{
	public static SoundBase Instance;

	public AudioSource audioSource;

	public AudioClip click;
	public AudioClip checkpoint;
	public AudioClip fuelLow;
	public AudioClip menuMusic;
	public AudioClip[] gameplayMusics;
	public AudioClip nitroLaunch;
	public AudioClip nitro;
	public AudioClip purchaseSuccessful;
	public AudioClip badgeHit;
	public AudioClip unlockLevel;
	public AudioClip levelComplete;
	public AudioClip animateBadge;
	public AudioClip whooshSound;
	public AudioClip tickSound;
	public AudioClip bestStar;
	public AudioClip countdown;
	public AudioClip goNow;

	void Awake()
	{
		// The first copy survives scene loads; a copy from a reloaded scene destroys itself, so the
		// music keeps playing across scenes.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
