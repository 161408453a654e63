// Stands in for the Unity engine's legacy animation part: Animation keeps one state per clip name the code touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public enum AnimationBlendMode { Additive = 1 }

	// A clip is only a name and a length (art is a placeholder).
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	// Serializable, so an instantiated copy gets its own states (the engine core deep-copies such data).
	[System.Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length { get { return clip != null ? clip.length : 1f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	// Play and CrossFade switch at once (no blending); an Update moves the playing states' time.
	public class Animation : MonoBehaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public List<AnimationClip> clips = new List<AnimationClip>();
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			if (name == null)
				return null;
			AnimationState s = Find(name);
			if (s == null)
			{
				AnimationClip c = clips.Find(x => x != null && x.name == name);
				if (c == null && clip != null && clip.name == name)
					c = clip;
				s = new AnimationState { name = name, clip = c };
				s.wrapMode = c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
				states.Add(s);
			}
			return s;
		}

		AnimationState Find(string name)
		{
			return states.Find(x => x.name == name);
		}

		public void AddClip(AnimationClip c, string newName)
		{
			if (c == null)
				return;
			if (!clips.Contains(c))
				clips.Add(c);
			if (string.IsNullOrEmpty(c.name))
				c.name = newName;
			AnimationState s = State(newName);
			s.clip = c;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : clips.Find(x => x != null && x.name == name);
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		// Plays the named state and stops the others on its layer; an already playing state keeps its time.
		public bool Play(string name)
		{
			AnimationState s = State(name);
			if (s == null)
				return false;
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer && o.enabled)
				{
					o.enabled = false;
					o.time = 0f;
				}
			if (!s.enabled)
				s.time = s.speed < 0f ? s.length : 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string name) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		void Start()
		{
			if (playAutomatically && clip != null)
				Play(clip.name);
		}

		void Update()
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled)
					continue;
				s.time += s.speed * Time.deltaTime;
				float len = s.length;
				bool past = s.speed >= 0f ? s.time >= len : s.time <= 0f;
				if (!past || len <= 0f)
					continue;
				switch (s.wrapMode)
				{
					case WrapMode.Loop:
						s.time = ((s.time % len) + len) % len;
						break;
					case WrapMode.ClampForever:
						break;
					default:
						s.enabled = false;
						s.time = 0f;
						break;
				}
			}
		}
	}
}
