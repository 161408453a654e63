// Stands in for the Unity engine: MonoBehaviour, coroutines, yield instructions, Time, Debug.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = EngineHost.CallWith(this, methodName, value, true);
			if (r is IEnumerator e) return StartCoroutine(e, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineHost.coroutines.ToArray())
				if (c.owner == this && c.routine == routine) c.Stop();
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.coroutines.ToArray())
				if (c.owner == this && c.methodName == methodName) c.Stop();
		}

		// ---- invokes (scaled time; they run even while the behaviour is disabled) ----
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.InvokeTimer { owner = this, method = methodName, at = Time.timeD + time, repeat = repeatRate });
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	// A running coroutine: resumes after Update once its wait is over.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		int waitFrame;
		double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; this.routine = routine; this.methodName = methodName;
		}

		internal void Stop() { done = true; EngineHost.coroutines.Remove(this); }

		internal bool Ready()
		{
			return !done && Time.frameCount > waitFrame && Time.timeD >= resumeTime - 1e-6;
		}

		internal void Step()
		{
			if (done) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return; }
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e)
			{
				Stop();
				EngineHost.Report(e, owner.GetType().Name + "." + (methodName ?? "coroutine"));
				return;
			}
			if (!more)
			{
				Stop();
				return;
			}
			object y = routine.Current;
			waitFrame = Time.frameCount; resumeTime = 0;
			// Only WaitForSeconds delays the resume by time. Any other yielded value, including a
			// Coroutine, resumes on a later frame, unlike Unity, which waits for a yielded
			// coroutine to finish.
			if (y is WaitForSeconds ws) resumeTime = Time.timeD + ws.seconds;
		}
	}

	public static class Time
	{
		internal static double timeD, realD;
		internal static float _timeScale = 1f;
		internal const float frameStep = 1f / 60f;
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
		/// <summary>
		/// Each frame advances by a fixed 1/60 second scaled by timeScale, unlike Unity, where
		/// deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return frameStep * _timeScale; } }
		public static float unscaledDeltaTime { get { return frameStep; } }
		public static float time { get { return (float)timeD; } }
		public static float realtimeSinceStartup { get { return (float)realD; } }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}
}
