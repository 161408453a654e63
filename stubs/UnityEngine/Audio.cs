// Stands in for the Unity engine's audio part: no sound is made, AudioSource only keeps its state.

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples;
		public int frequency = 44100;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.frequency = frequency;
			return c;
		}
	}

	// isPlaying follows Play/Stop; a clip that does not loop ends after its length.
	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		float played;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			played = 0f;
		}

		public void Stop()
		{
			playing = false;
			played = 0f;
		}

		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }

		// No sound is made.
		public void PlayOneShot(AudioClip c, float volumeScale) { }

		void Awake()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		void Update()
		{
			if (!playing)
				return;
			played += Time.deltaTime;
			if (clip != null && played >= clip.length)
			{
				if (loop)
					played = clip.length > 0f ? played % clip.length : 0f;
				else
					Stop();
			}
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
