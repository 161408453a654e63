// Stands in for the Unity engine's audio part: no sound is made, AudioSource only keeps its state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples;
		public int channels = 1;
		public int frequency = 44100;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			return c;
		}
	}

	// isPlaying follows Play/Stop/Pause; a clip that does not loop ends after its length.
	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		bool playing;

		// The clips PlayOneShot was given, oldest first (for tests; no sound is made).
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			time = 0f;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		public void Pause() { playing = false; }

		public void UnPause() { playing = clip != null; }

		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }

		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c != null)
				oneShots.Add(c);
		}

		void Awake()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		void Update()
		{
			if (!playing)
				return;
			time += Time.deltaTime * Mathf.Abs(pitch);
			if (clip != null && time >= clip.length)
			{
				if (loop)
					time = clip.length > 0f ? time % clip.length : 0f;
				else
					Stop();
			}
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
