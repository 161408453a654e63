// The start: does the engine's part (loads scenes, runs frames, feeds input) and reads commands from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// dotnet run --project host [-- --prefs FILE]
	// Without --prefs, progress lives in memory only and is lost when the host quits.
	public static int Main(string[] args)
	{
		string prefsFile = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefsFile = args[++i];
			else
			{
				Console.WriteLine("usage: dotnet run --project host [-- --prefs FILE]");
				return 2;
			}
		}
		HostShell.Start(prefsFile);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!HostShell.Execute(line))
				break;
		}
		Console.Out.Flush();
		return 0;
	}
}

// The commands, one a line. Tests may call these methods directly.
public static class HostShell
{
	public static string PrefsFile;
	// Frames run after launch and after a `scene` command, so every Start has run before the next command.
	public const int SettleFrames = 3;
	public const int AfterClickFrames = 2;

	// Registers the scenes, loads the prefs file if any, loads MainMenu and runs a few frames.
	public static void Start(string prefsFile)
	{
		PrefsFile = prefsFile;
		// As in the engine, an exception in a game script is printed and the frame goes on.
		EngineHost.ThrowErrors = false;
		HostScenes.RegisterAll();
		if (PrefsFile != null)
			PlayerPrefs.LoadFile(PrefsFile);
		EngineHost.LoadScene("MainMenu");
		EngineHost.Frame(SettleFrames);
		SavePrefs();
	}

	static void SavePrefs()
	{
		if (PrefsFile != null)
			PlayerPrefs.SaveFile(PrefsFile);
	}

	// Runs one command line; false when the host should stop.
	public static bool Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		Console.WriteLine("> " + line);
		string[] parts = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string cmd = parts[0].ToLowerInvariant();
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		bool keepGoing = true;
		try
		{
			switch (cmd)
			{
				case "frames":
					int n;
					if (!int.TryParse(rest, out n) || n < 0)
						Error("frames needs a count, e.g. frames 60");
					else
						EngineHost.Frame(n);
					break;
				case "click":
				{
					// click NAME [N]: the Nth active object of that name (1 = the first), e.g. one of several clones.
					int nth = 1;
					string name = rest;
					int sp = rest.LastIndexOf(' ');
					if (sp > 0 && int.TryParse(rest.Substring(sp + 1), out nth) && nth >= 1)
						name = rest.Substring(0, sp).Trim();
					else
						nth = 1;
					Click(name, nth);
					break;
				}
				case "hold":
				{
					// hold NAME N: a touch held on a ButtonListener button for N frames, then released.
					int sp = rest.LastIndexOf(' ');
					int frames;
					if (sp <= 0 || !int.TryParse(rest.Substring(sp + 1), out frames) || frames < 1)
						Error("hold needs a button name and a frame count, e.g. hold AccelerateButton 120");
					else
						Hold(rest.Substring(0, sp).Trim(), frames);
					break;
				}
				case "tilt":
					float tx;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out tx))
						Error("tilt needs the phone's sideways tilt, e.g. tilt -1");
					else
						EngineHost.SetAcceleration(new Vector3(tx, 0, 0));
					break;
				case "swipe":
					float dx;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out dx))
						Error("swipe needs a distance in pixels, e.g. swipe -700");
					else
						Swipe(dx);
					break;
				case "axis":
				{
					string[] a = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					float v;
					if (a.Length != 2 || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
						Error("axis needs a name and a value, e.g. axis Horizontal -1");
					else
						EngineHost.SetAxis(a[0], v);
					break;
				}
				case "key":
					if (rest.Length == 0)
						Error("key needs a button name, e.g. key Jump");
					else
						Key(rest);
					break;
				case "type":
				{
					string[] a = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
					if (a.Length == 0)
						Error("type needs an object name and a text");
					else
						Type(a[0], a.Length > 1 ? a[1] : "");
					break;
				}
				case "show":
					foreach (string s in Show())
						Console.WriteLine(s);
					break;
				case "prefs":
					foreach (string s in Prefs())
						Console.WriteLine(s);
					break;
				case "scene":
					if (rest.Length == 0)
						Error("scene needs a scene name");
					else if (!new List<string>(EngineHost.SceneNames).Contains(rest))
						Error("no scene named '" + rest + "' (" + string.Join(", ", EngineHost.SceneNames) + ")");
					else
					{
						EngineHost.LoadScene(rest);
						EngineHost.Frame(SettleFrames);
					}
					break;
				case "quit":
				case "exit":
					keepGoing = false;
					break;
				default:
					Error("unknown command '" + cmd + "' (frames, click, hold, tilt, swipe, axis, key, type, show, prefs, scene, quit)");
					break;
			}
		}
		catch (Exception e)
		{
			Error(e.GetType().Name + ": " + e.Message);
		}
		try
		{
			SavePrefs();
		}
		catch (Exception e)
		{
			Error("saving prefs: " + e.Message);
		}
		Console.Out.Flush();
		return keepGoing;
	}

	public static void Error(string message)
	{
		Console.WriteLine("error: " + message);
	}

	// The nth (1-based) active object with that name in creation order, or null.
	public static GameObject FindActive(string name, int nth = 1)
	{
		foreach (GameObject go in EngineHost.AllObjects)
		{
			if (go != null && go.name == name && go.activeInHierarchy && --nth == 0)
				return go;
		}
		return null;
	}

	// A UI Button runs its onClick and then one frame (a load it asks for happens at that frame's end).
	// A ButtonListener gets a mouse press at its RectTransform position: down, a frame, up, a frame.
	// Both are followed by AfterClickFrames more, so a scene the click loads has run its Start.
	public static bool Click(string name, int nth = 1)
	{
		GameObject go = FindActive(name, nth);
		if (go == null)
		{
			if (nth > 1 && FindActive(name) != null)
				Error("there are fewer than " + nth + " active objects named '" + name + "'");
			else
				Error(EngineHost.FindAny(name) != null ? "'" + name + "' is not active" : "no object named '" + name + "'");
			return false;
		}
		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			button.onClick.Invoke();
			EngineHost.Frame(1 + AfterClickFrames);
			return true;
		}
		if (go.GetComponent<ButtonListener>() != null)
			return Touch(go, 1);
		Error("'" + name + "' is neither a Button nor a ButtonListener");
		return false;
	}

	// A touch held on a ButtonListener for the given frames (it acts on hold), then its release.
	public static bool Hold(string name, int frames)
	{
		GameObject go = FindActive(name);
		if (go == null || go.GetComponent<ButtonListener>() == null)
		{
			Error(go == null ? "no active object named '" + name + "'" : "'" + name + "' is not a ButtonListener");
			return false;
		}
		return Touch(go, frames);
	}

	// Mouse down at the object's RectTransform position, the frames, up, and a settle.
	static bool Touch(GameObject go, int frames)
	{
		RectTransform rt = go.GetComponent<RectTransform>();
		if (rt == null)
		{
			Error("'" + go.name + "' has no RectTransform");
			return false;
		}
		EngineHost.SetMouse(rt.position);
		EngineHost.MouseDown();
		EngineHost.Frame(frames);
		EngineHost.MouseUp();
		EngineHost.Frame(1 + AfterClickFrames);
		return true;
	}

	// A mouse drag across the screen centre by dx pixels over ten frames, then a release and a settle.
	public static void Swipe(float dx)
	{
		float y = Screen.height / 2f;
		float x0 = Screen.width / 2f - dx / 2f;
		EngineHost.SetMouse(new Vector3(x0, y, 0));
		EngineHost.MouseDown();
		EngineHost.Frame(1);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.SetMouse(new Vector3(x0 + dx * i / 10f, y, 0));
			EngineHost.Frame(1);
		}
		EngineHost.MouseUp();
		EngineHost.Frame(1);
	}

	// A button press seen for one frame, and its release the frame after.
	public static void Key(string name)
	{
		EngineHost.PressButton(name);
		EngineHost.Frame(2);
	}

	// Sets an InputField's text, as typing would (the game reads the field's text; it has no end-edit listener).
	public static bool Type(string name, string text)
	{
		GameObject go = FindActive(name);
		InputField field = go != null ? go.GetComponent<InputField>() : null;
		if (field == null)
		{
			Error(go == null ? "no active object named '" + name + "'" : "'" + name + "' has no InputField");
			return false;
		}
		field.text = text;
		EngineHost.Frame(1);
		return true;
	}

	// The active scene's name, then every Text and TextMesh on an active object, as name: text.
	// Objects scaled to zero (closed pop-ups) are left out; a Text whose component is switched off
	// (a blink) is marked (hidden); a Text coloured other than white shows its colour.
	public static List<string> Show()
	{
		List<string> lines = new List<string>();
		lines.Add("scene: " + EngineHost.ActiveSceneName);
		foreach (GameObject go in EngineHost.AllObjects)
		{
			if (go == null || !go.activeInHierarchy || ScaledAway(go.transform))
				continue;
			Text t = go.GetComponent<Text>();
			if (t != null)
				lines.Add(go.name + ": " + OneLine(t.text) + ColourNote(t.color) + (t.enabled ? "" : " (hidden)"));
			TextMesh tm = go.GetComponent<TextMesh>();
			if (tm != null)
				lines.Add(go.name + ": " + OneLine(tm.text));
		}
		return lines;
	}

	// An object scaled to zero on x or y (a closed pop-up) cannot be seen.
	static bool ScaledAway(Transform t)
	{
		Vector3 s = t.lossyScale;
		return s.x == 0 || s.y == 0;
	}

	static string OneLine(string s)
	{
		return (s ?? "").Replace("\r", "").Replace("\n", " / ");
	}

	static string ColourNote(Color c)
	{
		c.a = 1f;
		if (c == Color.white)
			return "";
		if (c == Color.green)
			return " [green]";
		if (c == Color.red)
			return " [red]";
		if (c == Color.yellow)
			return " [yellow]";
		return string.Format(CultureInfo.InvariantCulture, " [{0:0.##},{1:0.##},{2:0.##}]", c.r, c.g, c.b);
	}

	// Every saved key and value as KEY = value (read back from the prefs file format: kind, key, value).
	public static List<string> Prefs()
	{
		string tmp = Path.GetTempFileName();
		try
		{
			PlayerPrefs.SaveFile(tmp);
			List<string> lines = new List<string>();
			foreach (string l in File.ReadAllLines(tmp))
			{
				string[] p = l.Split('\t');
				lines.Add(p.Length == 3 ? p[1] + " = " + p[2] : l);
			}
			return lines;
		}
		finally
		{
			File.Delete(tmp);
		}
	}
}
