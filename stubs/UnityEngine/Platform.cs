// Stands in for the Unity engine: Input, Screen, Application, PlayerPrefs and SceneManager, set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Input, screen, platform, saved settings and scene loads, all fed or read by the host. Button
	/// presses and mouse events are queued and taken one frame at a time, preferences live in a
	/// dictionary backed by a text file, and scene loads are handed to the host as requests.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> pendingPresses = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>(), held = new HashSet<string>(), up = new HashSet<string>();
		internal static Queue<bool> mouseQueue = new Queue<bool>();
		static bool mouseDown, mouseHeld, mouseUp;
		internal static Vector3 mousePos;
		internal static Vector3 accel;

		internal static void Reset()
		{
			axes.Clear(); pendingPresses.Clear(); down.Clear(); held.Clear(); up.Clear(); mouseQueue.Clear();
			mouseDown = mouseHeld = mouseUp = false; mousePos = Vector3.zero; accel = Vector3.zero;
		}

		// A pressed button is down (and held) for one frame, then up the frame after.
		internal static void BeginFrame()
		{
			up = held; held = new HashSet<string>(pendingPresses); down = new HashSet<string>(pendingPresses);
			pendingPresses.Clear();
			mouseDown = mouseUp = false;
			if (mouseQueue.Count > 0)
			{
				bool press = mouseQueue.Dequeue();
				if (press && !mouseHeld) { mouseDown = true; mouseHeld = true; }
				else if (!press && mouseHeld) { mouseUp = true; mouseHeld = false; }
			}
		}

		static bool IsMouse(string b) { return b == "Fire1" || b == "mouse 0"; }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		public static bool GetButtonDown(string name) { return down.Contains(name) || (IsMouse(name) && mouseDown); }
		public static bool GetButtonUp(string name) { return up.Contains(name) || (IsMouse(name) && mouseUp); }
		/// <summary>
		/// Only button 0 ever reports a press or release here, while Unity also reports buttons 1
		/// and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return b == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && mouseUp; }
		public static Vector3 mousePosition { get { return mousePos; } }
		public static Vector3 acceleration { get { return accel; } }
		/// <summary>
		/// Always 0, unlike Unity, which counts the current touches, so GetTouch below throws for
		/// every index.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 here, whereas Unity's Screen.width and height follow the actual
		/// window or display.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		WP8Player = 18
	}

	public static class Application
	{
		// A desktop editor value: the game takes its mouse and keyboard paths (and the editor Jump key).
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static int loadedLevel { get { return EngineHost.SceneIndex(EngineHost.activeScene); } }
		public static string loadedLevelName { get { return EngineHost.activeScene; } }
		/// <summary>
		/// Prints the URL instead of opening it in the browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	// Saved settings: a dictionary that the host loads from and saves to a plain text file
	// (one "type<TAB>key<TAB>value" line each; type i, f or s; tabs, newlines and backslashes escaped).
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;

		internal static void Clear() { values.Clear(); filePath = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>Writes to the file last given to LoadFile, if any.</summary>
		public static void Save() { if (filePath != null) SaveFile(filePath); }

		/// <summary>Replaces the values with those in the file (none if it does not exist) and remembers the path for Save.</summary>
		public static void LoadFile(string path)
		{
			values.Clear();
			filePath = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
				else values[key] = val;
			}
		}

		public static void SaveFile(string path)
		{
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { EngineHost.RequestLoad(name, mode == LoadSceneMode.Additive); }
		public static void LoadScene(int index) { LoadScene(index, LoadSceneMode.Single); }
		public static void LoadScene(int index, LoadSceneMode mode)
		{
			string name = EngineHost.SceneName(index);
			if (name == null) Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
			else LoadScene(name, mode);
		}
	}
}
