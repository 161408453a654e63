// Stands in for iTween, the tweening library: a small working replacement written from the game's own calls
// (MoveTo, ScaleTo, ShakePosition, Stop, Pause, Count, Hash, EaseType). A tween is an iTween component on the
// tweened object; it runs over `time` after `delay` and sends `oncomplete` when it ends.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>The easings the game names.
	/// easeOutExpo is the default when no easetype is given.</summary>
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInSine, easeOutSine,
		easeOutExpo,
		easeInBack, easeOutBack,
		easeOutElastic,
		easeSpring
	}

	enum Kind { Move, Scale, Shake }

	// Every tween made and not yet ended, for Pause() with no object.
	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	EaseType ease = EaseType.easeOutExpo;
	float time = 1f, delay, elapsed;
	bool isLocal, begun, paused, ended;
	Vector3 from, to, amount;

	// ------------------------------------------------------------------ the game's calls

	/// <summary>Key/value pairs into a Hashtable; keys are lower-cased so any letter case works.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: needs an even number of arguments (key, value pairs).");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2)
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	/// <summary>Moves to `position` (a Vector3) and/or `x`, `y`, `z`; `islocal` for local space.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	/// <summary>Scales (local scale) to `scale` (a Vector3) and/or `x`, `y`, `z`.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	/// <summary>Shakes the position by up to `amount` (or `x`, `y`, `z`), fading out, then puts it back.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

	/// <summary>Ends every tween of that object where it is, with no oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	/// <summary>How many tweens the object has (running, delayed or paused).</summary>
	public static int Count(GameObject target)
	{
		int n = 0;
		foreach (iTween tween in target.GetComponents<iTween>())
			if (!tween.ended)
				n++;
		return n;
	}

	/// <summary>Pauses every tween there is.</summary>
	public static void Pause()
	{
		running.RemoveAll(t => t == null || t.ended);
		foreach (iTween tween in running)
			tween.paused = true;
	}

	// ------------------------------------------------------------------ setup

	static void Launch(GameObject target, Hashtable given, Kind kind)
	{
		if (target == null)
			return;
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in given)
			a[e.Key.ToString().ToLowerInvariant()] = e.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = a;
		tween.time = Number(a, "time", 1f);
		tween.delay = Number(a, "delay", 0f);
		tween.isLocal = a["islocal"] is bool local && local;
		if (a["easetype"] is EaseType et)
			tween.ease = et;
		running.RemoveAll(t => t == null || t.ended);
		running.Add(tween);
	}

	static float Number(Hashtable a, string key, float fallback)
	{
		object v = a[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	// Start values are read when the tween begins (after its delay), as a newer tween of the same kind
	// on the object takes over from the older ones.
	void Begin()
	{
		begun = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.kind == kind && other.begun && !other.ended)
				other.Dispose();

		switch (kind)
		{
		case Kind.Move:
			from = isLocal ? transform.localPosition : transform.position;
			to = from;
			if (args["position"] is Vector3 p)
				to = p;
			to = Axes(to);
			break;
		case Kind.Scale:
			from = transform.localScale;
			to = from;
			if (args["scale"] is Vector3 s)
				to = s;
			to = Axes(to);
			break;
		case Kind.Shake:
			from = isLocal ? transform.localPosition : transform.position;
			amount = args["amount"] is Vector3 am ? am : Axes(Vector3.zero);
			break;
		}
	}

	Vector3 Axes(Vector3 v)
	{
		return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
	}

	// ------------------------------------------------------------------ running

	void Update()
	{
		if (ended || paused)
			return;
		float dt = Time.deltaTime;
		if (!begun)
		{
			if (delay > 0f)
			{
				delay -= dt;
				if (delay > 0f)
					return;
			}
			Begin();
		}
		elapsed += dt;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(t);
		if (t >= 1f)
			Complete();
	}

	void Apply(float t)
	{
		if (kind == Kind.Shake)
		{
			Vector3 at = from;
			if (t < 1f)
			{
				float fade = 1f - t;
				at = new Vector3(from.x + UnityEngine.Random.Range(-amount.x, amount.x) * fade,
				                 from.y + UnityEngine.Random.Range(-amount.y, amount.y) * fade,
				                 from.z + UnityEngine.Random.Range(-amount.z, amount.z) * fade);
			}
			SetPosition(at);
			return;
		}
		float k = t >= 1f ? 1f : Ease(ease, t);
		Vector3 v = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
		if (kind == Kind.Scale)
			transform.localScale = v;
		else
			SetPosition(v);
	}

	void SetPosition(Vector3 v)
	{
		if (isLocal)
			transform.localPosition = v;
		else
			transform.position = v;
	}

	void Complete()
	{
		GameObject self = gameObject;
		Dispose();
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		if (receiver == null)
			receiver = self;
		receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		if (ended)
			return;
		ended = true;
		running.Remove(this);
		Destroy(this);
	}

	// ------------------------------------------------------------------ easings: progress 0..1 -> 0..1

	static float Ease(EaseType type, float t)
	{
		const float pi = (float)Math.PI;
		const float back = 1.70158f;
		switch (type)
		{
		case EaseType.easeOutQuad: return t * (2f - t);
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * pi / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(t * pi / 2f);
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
		case EaseType.easeOutBack: { float u = t - 1f; return u * u * ((back + 1f) * u + back) + 1f; }
		case EaseType.easeOutElastic:
			// Overshoots and settles, swinging with a period of 0.3 of the tween.
			if (t <= 0f || t >= 1f) return t;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * pi / 0.3f) + 1f;
		case EaseType.easeSpring:
			// A damped spring: starts at 0, swings past 1 and ends at exactly 1.
			return 1f - Mathf.Cos(4.5f * pi * t) * Mathf.Exp(-6f * t);
		default: return t;
		}
	}
}
