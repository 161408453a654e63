// Race test support: gets to a level's start through the menus and drives the race as a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class RaceTest : HostTest
{
	protected static GamePlay Game => GamePlay.agent;
	protected static Player Car => GamePlay.player;

	// The race's cars other than the player (chase and smash keep some of them hidden).
	protected static List<Opponent> Opponents =>
		Enumerable.Range(0, Game.opponentsParent.transform.childCount)
			.Select(i => Game.opponentsParent.transform.GetChild(i).GetComponent<Opponent>()).ToList();

	static readonly string[] modeButtons = { null, "RallyButton", "KnockOutButton", "PoliceChaseButton", "SmashCrashButton" };
	static readonly string[] rankKeys = { null, "LevelRank_", "CheckpointLevelRank", "HPLevelRank", "SCLevelRank" };

	// Launches and goes the menu path to the level's start: mode button, level button and, for
	// rally, the review's StartButton. The level is opened with the progress the results leave saved
	// (rank 0 for an open level); a locked mode is earned by progress (five more rally levels open
	// smash, five more smash levels open chase), and its congratulation is closed. Chase and smash
	// show their help on levels 1-3; with
	// dismissHelp the help's Resume is clicked and the race is running when this returns.
	protected void StartRace(int gameType, int level = 1, bool dismissHelp = true)
	{
		var prefs = new List<(string, int)>();
		if (level > 1)
			prefs.Add((rankKeys[gameType] + level, 0));
		if (gameType >= 3)
			prefs.AddRange(Enumerable.Range(2, 5).Select(i => (gameType == 3 ? "SCLevelRank" + i : "LevelRank_" + i, 0)));
		if (prefs.Count > 0)
			LaunchSaved(prefs.ToArray());
		else
			Launch();
		if (gameType >= 3)
			Do("click AlertCloseButton");
		Do("click " + modeButtons[gameType], "click Level" + level);
		if (gameType == 1)
			Do("click StartButton");
		Assert.Equal("GamePlay", Scene);
		Assert.Equal(gameType, Game.gameType);
		if (dismissHelp && gameType >= 3 && level <= 3)
		{
			Do("frames 70", "click HelpResumeButton", "frames 80");
			Assert.Equal(1, Game.raceStatus);
		}
	}

	// Runs frames with the throttle held (axis Vertical 1) until done() or maxFrames, clicking the
	// crash alert's resume whenever it shows. With steer, it steers back toward the middle near a
	// rail, or toward aimX() when given (e.g. a target car's x). Returns done().
	protected bool DriveUntil(Func<bool> done, int maxFrames, bool steer = true, Func<float> aimX = null)
	{
		EngineHost.SetAxis("Vertical", 1f);
		GameObject crash = EngineHost.FindAny("CrashPanel");
		for (int f = 0; f < maxFrames && !done(); f++)
		{
			if (crash != null && crash.activeInHierarchy)
				Do("click CrashResumeButton");
			if (steer && Car != null)
			{
				float x = Car.transform.position.x;
				if (aimX != null)
					EngineHost.SetAxis("Horizontal", Mathf.Clamp((aimX() - x) / 2f, -1f, 1f));
				else
					EngineHost.SetAxis("Horizontal", x > 10f ? -0.5f : x < -10f ? 0.5f : 0f);
			}
			EngineHost.Frame(1);
		}
		if (steer)
			EngineHost.SetAxis("Horizontal", 0f);
		return done();
	}

	// Runs frames without touching the input.
	protected static void Frames(int n) => EngineHost.Frame(n);

	// Runs frames until done() or max frames; returns done().
	protected static bool Until(Func<bool> done, int max)
	{
		for (int f = 0; f < max && !done(); f++)
			Frames(1);
		return done();
	}

	// From the results' badge: Next, then the whole tally until its buttons are in place.
	protected static void FinishTally()
	{
		Assert.True(Until(() => RaceCompletedStats.agent.animationFlag == 1 && Active("NextButton"), 300));
		Frames(40);
		HostShell.Click("NextButton");
		Assert.Equal(2, RaceCompletedStats.agent.animationFlag);
		Assert.True(Until(() => RaceCompletedStats.agent.animationFlag == 3, 1200));
		Frames(120);
	}
}
