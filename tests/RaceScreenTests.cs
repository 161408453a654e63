// Controls, pause, crash alert, help, results, tally and the screen helpers, driven through the
// host's GamePlay scene as a player would, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceScreenTests : RaceTest
{
	const string Ad = "[ads] interstitial shown";

	[Fact]
	public void Controls_AccelerateTiltNitroJumpAndSkin()
	{
		StartRace(1);
		Assert.True(Until(() => Game.raceStatus == 1, 400));
		// Tilt steering is chosen, so the steer buttons are hidden.
		Assert.Equal((false, false), (Active("RightButton"), Active("LeftButton")));

		// The accelerator (a held texture, an Image and no RawImage) held, then held with the phone
		// tilted right, then let go: the car speeds up, moves right, coasts.
		float x = Car.transform.position.x;
		Do("hold AccelerateButton 60");
		Assert.True(Car.speed.z > 1f);
		Assert.NotEqual("0", TextOf("SpeedLabel"));
		Assert.Equal(x, Car.transform.position.x);
		Do("tilt 0.3", "hold AccelerateButton 20", "tilt 0");
		Assert.True(Car.transform.position.x > x + 2f);
		float speed = Car.speed.z;
		Frames(30);
		Assert.True(Car.speed.z < speed);

		Do("click JumpButton", "frames 10");
		Assert.True(Car.transform.position.y > 1f);
		Assert.True(Obj("Rider").GetComponent<Animation>().IsPlaying("JUMP"));
		Frames(80);
		Assert.Equal(0f, Car.transform.position.y);

		Assert.Equal("Suit_1", Car.plrRenderer.material.mainTexture.name);
		Do("click SkinButton");
		Assert.Equal(("Suit_2", "Suit_2"), (Car.plrRenderer.material.mainTexture.name, Car.plrCapRenderer.material.mainTexture.name));

		// A nitro bottle lies on the left of the first pickup group; with one in hand the button burns it.
		Assert.True(DriveUntil(() => Game.nitroCount == 1, 900, aimX: () => -8f));
		Frames(1);
		Assert.Equal("1", TextOf("NitroCountLabel"));
		Do("axis Vertical 0", "click NitroButton", "frames 30");
		Assert.Equal("0", TextOf("NitroCountLabel"));
		Assert.True(Car.speed.z > Car.maxSpeed * 1.4f);
		Assert.True(Camera.main.fieldOfView > 50f);
	}

	[Fact]
	public void Pause_ShowsItsMenuAndAnInterstitial_ResumeGoesOn()
	{
		int closed = 0;
		GoogleMobileAdsHandler.OnInterstitialAdClosed += () => closed++;
		StartRace(1);
		DriveUntil(() => Car.distance > 100, 600);
		Assert.Equal(0, Count(Ad));
		Do("click PauseButton");
		Assert.True(Active("PauseMenu"));
		Assert.Equal(1, Count(Ad));
		var frozen = (TextOf("DistanceLabel"), TextOf("TimeLabel"));
		DriveUntil(() => false, 120);
		Assert.Equal(frozen, (TextOf("DistanceLabel"), TextOf("TimeLabel")));

		Do("click ResumeButton");
		Assert.False(Active("PauseMenu"));
		DriveUntil(() => false, 30);
		Assert.NotEqual(frozen.Item1, TextOf("DistanceLabel"));
		Assert.NotEqual(frozen.Item2, TextOf("TimeLabel"));

		// Paused again before the next ad has loaded: no ad, but its closed event still comes.
		Do("click PauseButton", "click ResumeButton");
		Assert.Equal((1, 2), (Count(Ad), closed));
	}

	[Fact]
	public void CrashAlert_ResumeRestartAndLevelSelection()
	{
		StartRace(1);
		// Into the right rail: the alert, with an interstitial.
		Assert.True(DriveUntil(Crashed, 600, aimX: () => 30f));
		Assert.Equal("Crashed!", TextOf("CrashLabel"));
		Assert.Equal(1, Count(Ad));
		float at = Car.distance;
		Do("click CrashResumeButton");
		Assert.False(Active("CrashPanel"));
		DriveUntil(() => false, 30);
		Assert.True(Car.distance > at + 30);

		Assert.True(DriveUntil(Crashed, 300, aimX: () => -30f));
		Do("click CrashRestartButton");
		Assert.Equal("GamePlay", Scene);
		Assert.Equal((0, 0f), (Game.raceStatus, Car.distance));
		Assert.False(Active("CrashPanel"));

		Assert.True(DriveUntil(Crashed, 600, aimX: () => 30f));
		Do("click CrashLevelsButton");
		Assert.Equal("LevelSelection", Scene);
	}

	[Fact]
	public void HelpPopUp_SmashAndChase_HelpResumeDontShowAgain()
	{
		// Five more rally and five more smash levels open: smash is earned now, chase on the next visit.
		LaunchSaved(Enumerable.Range(2, 5).SelectMany(i => new[] { ("LevelRank_" + i, 0), ("SCLevelRank" + i, 0) }).ToArray());
		Do("click AlertCloseButton", "click SmashCrashButton", "click Level1", "frames 70");
		Assert.True(Active("HelpAlert"));
		Assert.StartsWith("Chase Dash & Bump any car From the", TextOf("HelpText"));
		Assert.Equal("SmashHelp", TextureOf("HelpInstruction"));
		DriveUntil(() => false, 60, steer: false);
		Assert.Equal(0f, Car.distance);

		Do("click HelpResumeButton", "frames 80");
		Assert.False(Active("HelpAlert"));
		DriveUntil(() => false, 30, steer: false);
		Assert.True(Car.distance > 0);

		// The HUD's help button shows it again and holds the race until it is dismissed.
		Do("click HelpButton", "frames 70");
		Assert.True(Active("HelpAlert"));
		float at = Car.distance;
		DriveUntil(() => false, 60, steer: false);
		Assert.Equal(at, Car.distance);
		Do("click DontShowAgainButton", "frames 80");
		Assert.False(Active("HelpAlert"));
		DriveUntil(() => false, 30, steer: false);
		Assert.True(Car.distance > at);

		Do("click PauseButton", "click PauseRestartButton", "frames 70");
		Assert.False(Active("HelpAlert"));
		Assert.Equal(1, Game.raceStatus);

		// Chase keeps its own choice: its first level still shows its help.
		Do("click PauseButton", "click PauseLevelsButton", "click BackButton", "click AlertCloseButton", "click PoliceChaseButton", "click Level1", "frames 70");
		Assert.Equal(3, Game.gameType);
		Assert.True(Active("HelpAlert"));
		Assert.StartsWith("Chase & repeated Dash and Bump into", TextOf("HelpText"));
		Assert.Equal("ChaseHelp", TextureOf("HelpInstruction"));
		Assert.Equal(0, Game.raceStatus);
	}

	// A first top-three finish: the standings and time, the tally, the rank and the
	// next level stored, and both level pickers showing the next level open.
	[Fact]
	public void RallyWin_StandingsBestTimeTallyAndTheNextLevelInBothPickers()
	{
		StartRace(1);
		Assert.True(DriveUntil(() => Car.reached != 0, 6000));
		Assert.Equal((1, 1), (Car.reached, Car.rank));
		Frames(60);
		var l = Labels();
		string time = l["Time_1"];
		Assert.Equal(("You", "You Won!", "1/16"), (l["Name_1"], l["ResultHeaderLabel"], l["ResultPositionLabel"]));
		Assert.Equal("Time- " + time, l["ResultTimeLabel"]);
		Assert.Equal("Best Time- " + time + " [0,0.5,0.13]", l["BestTimeLabel"]);
		var rivals = Enumerable.Range(2, 15).Select(i => l["Name_" + i]).ToList();
		Assert.Equal(15, rivals.Distinct().Count());
		Assert.All(rivals, n => Assert.Contains(n, Monitor.playerNames));
		Assert.True(Active("NextLevelButton"));
		Assert.False(Active("TapToContinue"));
		Assert.Equal((1, 0, 2), (PlayerPrefs.GetInt("LevelRank_1"), PlayerPrefs.GetInt("LevelRank_2"), PlayerPrefs.GetInt("FreshLevelUnlocked")));
		Assert.Equal(time, Game.getTimeString(PlayerPrefs.GetFloat("BestTime_1")));

		// The tally: the badge first, then Next counts position, coins and saved fuel into the score.
		Assert.Equal(("1", "st"), (l["PositionLabel"], l["SuffixLabel"]));
		FinishTally();
		Assert.Equal("First", TextOf("SmallPositionLabel"));
		l = Labels();
		Assert.Equal(("30", "/30"), (l["PositionScore"], l["PositionScoreMaximum"]));
		// Every coin comes back each lap: the maximum is the coins of both laps.
		Assert.Equal(("" + Game.coinsCollected, "/30"), (l["CoinsScore"], l["CoinsScoreMaximum"]));
		Assert.InRange(Game.coinsCollected, 16, 30);
		int score = int.Parse(l["MainScore"]);
		Assert.Equal(new[] { "PositionScore", "CoinsScore", "FuelScore" }.Sum(n => int.Parse(l[n])), score);
		Assert.Equal("/57", l["MainScoreMaximum"]);
		Assert.Equal((score, score, "" + score), (PlayerPrefs.GetInt("TotalCoins"), PlayerPrefs.GetInt("FinalScore1"), l["TotalCoinsLabel"]));
		Assert.True(Active("BestStar"));
		Assert.True(new[] { "MainMenuButton", "RestartButton", "LevelsButton", "BackToLevelsButton" }.All(Active));

		Do("click NextButton");
		Assert.Equal("LevelSelection", Scene);
		Do("frames 180");
		Assert.Equal(("Badge1st", "BadgeUnlocked"), (TextureOf("Level1Lock"), TextureOf("Level2Lock")));
		Assert.Equal("Level 2 [green]", Labels()["Level2Heading"]);
		Do("scene LevelsManager");
		Assert.Equal("Theme2", TextureOf("Theme"));
		Assert.False(Active("ThemeLock"));
		Do("click LevelButton(Clone) 2");
		Assert.Equal("LevelReview", Scene);
	}

	[Fact]
	public void RaceScreenHelpers_HudBarsGradientSignsSirensAnimationsSkinsMapAndTheme()
	{
		StartRace(1, 2);
		// Level 2's map is kept and the others go; its theme gives the sky and the road blocks.
		Assert.True(Active("Map_2"));
		Assert.Null(EngineHost.FindAny("Map_1"));
		Assert.Equal("Sky_Desert", Game.skyMaterial.mainTexture.name);
		Assert.True(Active("Road_Desert_2(Clone)"));
		Assert.True(Obj("Rider").GetComponent<Animation>().IsPlaying("STANDING"));
		Assert.All(Opponents, o => Assert.Equal("OpponentSkin_" + o.GetComponent<OppTextureManager>().number, o.body.GetComponent<MeshRenderer>().material.mainTexture.name));
		Assert.True(Opponents.Select(o => o.GetComponent<OppTextureManager>().number).Distinct().Count() > 1);

		// The countdown's gradient: red numbers, then a green GO (drawn here as the engine would draw the label).
		var shown = new Dictionary<string, Color32>();
		Gradient gradient = Obj("CountDownLabel").GetComponent<Gradient>();
		Assert.True(Until(() => { shown[TextOf("CountDownLabel")] = TopColour(gradient); return Game.raceStatus == 1; }, 400));
		Assert.Equal(new Color32(192, 0, 0, 255), shown["1"]);
		Assert.Equal(new Color32(0, 192, 0, 255), shown["GO!"]);

		// Sirens flash, the arch's fan and balloon turn, the HUD and bars follow the drive, riders ride.
		Transform fan = Obj("ArchFan").transform, balloon = Obj("ArchBalloon").transform;
		Quaternion fanAt = fan.rotation, balloonAt = balloon.rotation;
		Material siren = Opponents[0].GetComponentInChildren<Siren>().GetComponent<MeshRenderer>().material;
		var sirenReds = new List<float>();
		Assert.Equal("1", Fill("FuelFill"));
		DriveUntil(() => { sirenReds.Add(siren.color.r); return Car.distance > 700; }, 900);
		Assert.True(sirenReds.Min() < 0.45f && sirenReds.Max() > 0.95f);
		Assert.NotEqual(fanAt, fan.rotation);
		Assert.NotEqual(balloonAt, balloon.rotation);

		var l = Labels();
		Assert.Equal(((int)Car.distance).ToString("0000") + " Units", l["DistanceLabel"]);
		Assert.Equal(("" + Car.rank, "LAP: 1/2", "/16"), (l["RankLabel"], l["LapLabel"], l["RankTotalLabel"]));
		Assert.Matches(@"^00\.\d\d\.\d0$", l["TimeLabel"]);
		Assert.Equal("180", l["SpeedLabel"]);
		Assert.Equal(("0.9", "1"), (Fill("FuelFill"), Fill("HealthFill")));
		Assert.True(Obj("Rider").GetComponent<Animation>().IsPlaying("RIDING"));
		Assert.True(Opponents.All(o => o.body.GetComponent<Animation>().IsPlaying("RIDING")));

		// Bend boards stand by the road and come toward the car as it drives.
		GameObject board = EngineHost.AllObjects.First(o => o.name == "SignBoard(Clone)");
		float z = board.transform.position.z;
		DriveUntil(() => false, 10);
		Assert.True(board.transform.position.z < z - 15);

		// The damage meter turns red at a crash.
		Assert.Equal(Color.green, Obj("DamageMeter").GetComponent<Image>().color);
		Assert.True(DriveUntil(Crashed, 300, aimX: () => 30f));
		Assert.Equal(("0", Color.red), (Fill("HealthFill"), Obj("DamageMeter").GetComponent<Image>().color));
	}

	[Fact]
	public void KnockOutHud_ThePositionAlertBlinksWhileLast()
	{
		StartRace(2);
		// Last at the start: the position alert blinks until the car overtakes.
		Assert.True(DriveUntil(() => Game.raceStatus == 1, 400));
		Image alert = Obj("PositionAlert").GetComponent<Image>();
		var seen = new HashSet<bool>();
		for (int i = 0; i < 4; i++)
		{
			DriveUntil(() => false, 16);
			seen.Add(alert.enabled);
		}
		Assert.Equal(2, seen.Count);
		Assert.True(DriveUntil(() => Car.rank < 16, 600));
		Frames(20);
		Assert.False(alert.enabled);
	}

	[Fact]
	public void MenuScreenHelpers_ScalingScrollingTextBlinkLabelPersistenceAndFade()
	{
		Launch();
		Assert.Equal("---", TextOf("RecordLabel"));

		Transform line1 = Obj("MovingText1").transform, line2 = Obj("MovingText2").transform;
		Assert.Equal(1000f, line2.position.x - line1.position.x);
		float x = line1.position.x;
		Frames(10);
		Assert.Equal(x - 20f, line1.position.x, 1);
		// Past the left edge a line goes round behind the other.
		Frames(500);
		Assert.Equal(1000f, line1.position.x - line2.position.x, 1);

		var blinks = new HashSet<bool>();
		for (int i = 0; i < 4; i++)
		{
			blinks.Add(Obj("ChooseModeText").GetComponent<Text>().enabled);
			Frames(31);
		}
		Assert.Equal(2, blinks.Count);

		// The persistent services are kept once across scenes.
		Do("click HelpButton", "click BackButton", "click RallyButton");
		Assert.Equal(1, EngineHost.AllObjects.Count(o => o.name == "LiveScript"));
		Assert.Equal(1, EngineHost.AllObjects.Count(o => o.name == "SoundBase"));

		// A locked level's lock fades out, growing, and goes.
		Do("click Level3");
		RawImage fading = Obj("Level3Lock(Clone)").GetComponent<RawImage>();
		float alpha = fading.color.a;
		Frames(30);
		Assert.True(fading.color.a < alpha * 0.6f);
		Assert.True(fading.transform.localScale.x > 1.3f);
		Frames(40);
		Assert.Null(EngineHost.FindAny("Level3Lock(Clone)"));
	}

	[Fact]
	public void PauseIsIgnoredBeforeGo_AndHoldsTheWholeRaceUntilResume()
	{
		StartRace(1);
		Frames(60);
		Do("click PauseButton");
		Assert.False(Active("PauseMenu"));
		Assert.True(Until(() => Game.raceStatus == 1, 400));
		DriveUntil(() => Car.distance > 300, 600);

		// Paused: steering, jump and another pause press change nothing, and no second interstitial.
		Do("click PauseButton");
		var before = Snapshot();
		Do("axis Horizontal 1", "click JumpButton", "click PauseButton", "frames 120");
		Assert.Equal(before, Snapshot());
		Assert.Equal(0f, Car.transform.position.y);
		Assert.Equal(1, Count(Ad));
		Assert.True(Active("PauseMenu"));

		Do("axis Horizontal 0.5", "click ResumeButton", "frames 30");
		var after = Snapshot();
		Assert.All(before.Zip(after), p => Assert.NotEqual(p.First, p.Second));
		// The jump pressed while paused was dropped, not kept for later.
		Assert.Equal(0f, Car.transform.position.y);
	}

	[Fact]
	public void CrashAlert_EitherRailOrAnOpponentHit_OnceUntilItsGraceEnds()
	{
		StartRace(1);
		Assert.True(DriveUntil(Crashed, 600, aimX: () => -30f));
		Assert.Equal((-1, 0), (Player.sideHitFlag, Player.opponentHitFlag));
		Do("click CrashResumeButton");
		// Still against the rail: no new crash for the 0.6 s after resume, then one.
		Assert.False(DriveUntil(() => Game.isPaused == 1, 30, aimX: () => -30f));
		Assert.True(DriveUntil(() => Game.isPaused == 1, 30, aimX: () => -30f));
		Assert.True(DriveUntil(Crashed, 90));
		Do("click CrashResumeButton");
		Assert.Equal("1", Fill("HealthFill"));

		// Running into the back of a car ahead is a crash too (back to the middle first).
		DriveUntil(() => false, 120);
		Opponent ahead = Opponents.Where(o => o.transform.position.z > Car.transform.position.z + 5).OrderBy(o => o.transform.position.z).First();
		Assert.True(DriveUntil(Crashed, 900, aimX: () => ahead.transform.position.x));
		Assert.Equal((0, 1), (Player.sideHitFlag, Player.opponentHitFlag));
		Assert.Equal("0", Fill("HealthFill"));
	}

	[Fact]
	public void RallyReplay_ASlowerTimeKeepsTheBestTime_ABetterRankReplaces()
	{
		Launch();
		PlayerPrefs.SetInt("LevelRank_1", 2);
		PlayerPrefs.SetInt("LevelRank_2", 0);
		PlayerPrefs.SetFloat("BestTime_1", 30f);
		Restart();
		Do("click RallyButton", "click Level1", "click StartButton");
		Assert.True(DriveUntil(() => Car.reached != 0, 6000));
		Assert.Equal(1, Car.rank);
		Frames(60);
		Assert.Equal("Best Time- 00:30:00", Labels()["BestTimeLabel"]);
		Assert.Equal(30f, PlayerPrefs.GetFloat("BestTime_1"));
		Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("LevelRank_1"), PlayerPrefs.GetInt("LevelRank_2"), PlayerPrefs.GetInt("FreshLevelUnlocked")));
		FinishTally();
		Do("click MainMenuButton", "click RallyButton");
		Assert.Equal(("Badge1st", "Level 2 [green]"), (TextureOf("Level1Lock"), Labels()["Level2Heading"]));
	}

	// Knock-out's results are stored by the stats screen alone.
	[Fact]
	public void KnockOutReplay_TheStatsScreenStoresABetterRank_KeepsTheBestScore_AddsToTheCoins()
	{
		LaunchSaved(("CheckpointLevelRank1", 2), ("CheckpointFinalScore1", 999), ("TotalCoins", 100));
		Do("click KnockOutButton", "click Level1");
		Assert.True(DriveUntil(() => Car.reached != 0, 6000));
		Assert.Equal((1, 1), (Car.reached, Car.rank));
		FinishTally();
		int score = int.Parse(TextOf("MainScore"));
		Assert.True(score > 30);
		Assert.Equal((1, 999, 100 + score), (PlayerPrefs.GetInt("CheckpointLevelRank1"), PlayerPrefs.GetInt("CheckpointFinalScore1"), PlayerPrefs.GetInt("TotalCoins")));
		Assert.Equal(("" + (100 + score), "/30"), (TextOf("TotalCoinsLabel"), TextOf("CoinsScoreMaximum")));
		Assert.False(Active("BestStar"));
		Do("click BackToLevelsButton");
		Assert.Equal("Badge1st", TextureOf("Level1Lock"));
	}

	// ---- helpers of this file ----

	static string TextOf(string name) => Obj(name).GetComponent<Text>().text;

	static string Fill(string name) => Obj(name).GetComponent<Image>().fillAmount.ToString("0.##");

	static bool Crashed() => EngineHost.FindAny("CrashPanel")?.activeInHierarchy == true;

	// The label's top colour as its gradient leaves a two-vertex mesh.
	static Color32 TopColour(Gradient g)
	{
		var vh = new VertexHelper();
		vh.AddVert(new Vector3(0, 10, 0), Color.white, Vector2.zero);
		vh.AddVert(new Vector3(0, -10, 0), Color.white, Vector2.zero);
		g.ModifyMesh(vh);
		UIVertex top = new UIVertex();
		vh.PopulateUIVertex(ref top, 0);
		return top.color;
	}

	// What a running race moves: the player's distance and lane, the clock, each rival's distance.
	static List<float> Snapshot() =>
		new[] { Car.distance, Car.transform.position.x, Game.gameTime }.Concat(Opponents.Select(o => o.distance)).ToList();
}
