// Test support: each test starts as a fresh launch of the game through the host's own start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
	static Dictionary<FieldInfo, object> launchStatics;
	readonly TextWriter consoleBefore = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	// A fresh process as far as the game can tell: engine, prefs, store and the game's statics as at launch.
	protected HostTest()
	{
		Console.SetOut(output);
		EngineHost.Reset();
		EngineHost.ThrowErrors = true;
		BillingService.Reset();
		RestoreGameStatics();
	}

	public void Dispose()
	{
		Console.SetOut(consoleBefore);
	}

	static void RestoreGameStatics()
	{
		if (launchStatics == null)
		{
			launchStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GamePlay).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						launchStatics[f] = Copy(f.GetValue(null));
			}
		}
		foreach (var kv in launchStatics)
			kv.Key.SetValue(null, Copy(kv.Value));
	}

	static object Copy(object v)
	{
		return v is Array a ? a.Clone() : v;
	}

	// Launches the host as the start does (scenes registered, MainMenu loaded and settled).
	protected void Launch()
	{
		HostShell.Start(null);
	}

	// A later launch of the same install: the saved prefs kept (or lost, as after a reinstall), the
	// engine and the game's statics as at a process start; the store keeps what the player owns.
	protected void Restart(bool keepPrefs = true)
	{
		string file = Path.GetTempFileName();
		try
		{
			PlayerPrefs.SaveFile(file);
			EngineHost.Reset();
			EngineHost.ThrowErrors = true;
			RestoreGameStatics();
			if (keepPrefs)
				PlayerPrefs.LoadFile(file);
		}
		finally
		{
			File.Delete(file);
		}
		Launch();
	}

	// A first launch, then the given progress saved (as races and results leave it), then a later launch.
	protected void LaunchSaved(params (string key, int value)[] prefs)
	{
		Launch();
		foreach (var p in prefs)
			PlayerPrefs.SetInt(p.key, p.value);
		Restart();
	}

	// Runs host commands and fails on any host error or game exception printed so far.
	protected void Do(params string[] commands)
	{
		Run(commands);
		Assert.DoesNotContain("error:", Printed);
		Assert.DoesNotContain("Exception in", Printed);
	}

	// The name of the texture on an object's RawImage.
	protected static string TextureOf(string name) => Obj(name).GetComponent<RawImage>().texture?.name;

	protected void Run(params string[] commands)
	{
		foreach (string c in commands)
			HostShell.Execute(c);
	}

	protected static string Scene => Application.loadedLevelName;

	// The host's `show` lines as name -> text (first of each name).
	protected static Dictionary<string, string> Labels()
	{
		var d = new Dictionary<string, string>();
		foreach (string line in HostShell.Show().Skip(1))
		{
			int i = line.IndexOf(": ");
			string k = line.Substring(0, i);
			if (!d.ContainsKey(k))
				d[k] = line.Substring(i + 2);
		}
		return d;
	}

	protected static GameObject Obj(string name) => HostShell.FindActive(name) ?? EngineHost.FindAny(name);

	protected static bool Active(string name) => HostShell.FindActive(name) != null;

	protected string Printed => output.ToString();

	protected int Count(string text)
	{
		string s = Printed;
		int n = 0;
		for (int i = s.IndexOf(text); i >= 0; i = s.IndexOf(text, i + text.Length))
			n++;
		return n;
	}
}
