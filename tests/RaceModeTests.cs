// The four race modes (rally, knock-out, police chase, smash & crash), driven from each level's
// start as a player would, then the rules they rest on. Where a situation is hard to reach by driving
// (a car beside the player, an almost empty tank), a car or a value is placed; the game decides.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceModeTests : RaceTest
{
	static string TextOf(string name) => Obj(name).GetComponent<Text>().text;

	// Puts an opponent dz ahead of the player (behind when negative) at x, at the player's speed.
	static void Place(Opponent o, float dz, float x)
	{
		o.gameObject.SetActive(true);
		o.currDistance = Car.currDistance + dz;
		o.distance = Car.distance + dz;
		o.targetX = 0;
		o.speed = new Vector3(0, 0, Car.speed.z);
		o.transform.position = new Vector3(x, 0, dz);
	}

	[Fact]
	public void Rally_CountdownOvertakingLapsMinimapBendsPickupsToTheFinish()
	{
		// Level 3 runs three laps, longer than a tank: the fuel cans taken bring the car home.
		StartRace(1, 3);
		var countdown = new HashSet<string>();
		Text count = Obj("CountDownLabel").GetComponent<Text>();
		float movedBeforeGo = 0;
		DriveUntil(() =>
		{
			countdown.Add(count.text);
			movedBeforeGo += Car.speed.z;
			return Game.raceStatus == 1;
		}, 600);
		Assert.Subset(countdown, new HashSet<string> { "3", "2", "1" });
		Assert.Equal(0, movedBeforeGo);
		Assert.Equal(16, Car.rank);
		Assert.Equal(15, Opponents.Count(o => o.distance > Car.distance));

		// Three laps, steering to x 8 past the first two pickup groups of each lap (fuel, then nitro).
		RectTransform point = (RectTransform)Obj("PlayerPoint").transform;
		GameObject lapPopUp = Obj("LapPopUpLabel");
		Vector2 mapStart = point.anchoredPosition;
		var lapPopUps = new HashSet<string>();
		var mapPoints = new HashSet<Vector2>();
		var bends = new HashSet<(float start, float end)>();
		float fuelBeforeCan = 0, fuelAfterCan = 0, bend = 0;
		int bestRank = 16, frames = 0;
		bool finished = DriveUntil(() =>
		{
			frames++;
			float d = Car.distance % Game.lapLength;
			if (Car.lap == 1 && d < 990)
				fuelBeforeCan = Game.fuel;
			if (Car.lap == 1 && d > 1050 && fuelAfterCan == 0)
				fuelAfterCan = Game.fuel;
			if (lapPopUp.activeInHierarchy)
				lapPopUps.Add(lapPopUp.GetComponent<Text>().text);
			mapPoints.Add(point.anchoredPosition);
			bend = Mathf.Max(bend, Mathf.Abs(Game.controller._V_CW_Bend_Y));
			bends.Add((Game.bendStartDistance, Game.bendEndDistance));
			bestRank = Mathf.Min(bestRank, Car.rank);
			return Car.reached != 0;
		}, 9000, aimX: () => Car.distance % Game.lapLength > 900 && Car.distance % Game.lapLength < 2100 ? 8f : 0f);

		Assert.True(finished, "not finished after " + frames + " frames");
		Assert.Equal(1, Car.reached);
		Assert.Equal(1, bestRank);
		Assert.Contains("Last Lap", lapPopUps);
		Assert.True(mapPoints.Count > 20 && !mapPoints.All(p => p == mapStart));
		Assert.True(bend > 0.5f);
		// Three bends a lap, the last ending over the start line on the next lap.
		Assert.True(bends.Count >= 9);
		Assert.All(bends, b => Assert.True(b.end > b.start, b.ToString()));
		// The rivals' start boost is over, and each runs at its own top speed.
		Assert.False(Opponent.isNitroAtStart);
		Assert.All(Opponents, o => Assert.True(o.maxSpeed > 1f));
		Assert.True(EngineHost.AllObjects.Count(o => o.name == "SignBoard(Clone)") > 0);
		Assert.True(fuelAfterCan > fuelBeforeCan, "fuel can not picked: " + fuelBeforeCan + " -> " + fuelAfterCan);
		Assert.True(Game.fuel < 105);
		Assert.True(Game.coinsCollected >= 10);
		Assert.True(Game.nitroCount >= 1);

		// The finish: the HUD gives way to the results with the player's place.
		Frames(3);
		Assert.Equal(2, Game.raceStatus);
		Assert.False(Active("GamePlayCanvas"));
		Assert.True(Active("GameOverCanvas"));
		Assert.Equal(Car.rank + "/16", TextOf("ResultPositionLabel"));
		Assert.Equal(Car.name, RankPalletsManager.agent.namesAsPerPositions[Car.rank - 1]);
	}

	[Fact]
	public void KnockOut_EachCheckpointKnocksOutTheLastCar()
	{
		StartRace(2);
		var outCars = new List<(Opponent car, int rankBefore)>();
		var lastBefore = new Dictionary<Opponent, int>();
		var popUps = new HashSet<string>();
		string rankTotal = null;
		bool finished = DriveUntil(() =>
		{
			foreach (Opponent o in lastBefore.Keys.Where(o => o.isKnockedOut == 1 && !outCars.Any(c => c.car == o)).ToList())
				outCars.Add((o, lastBefore[o]));
			lastBefore = Opponents.Where(o => o.isKnockedOut == 0).ToDictionary(o => o, o => o.rank);
			foreach (GameObject ko in EngineHost.AllObjects.Where(o => o.name == "KOLabel(Clone)"))
				popUps.Add(ko.GetComponent<Text>().text + (ko.GetComponent<Text>().color.g == 1 && ko.GetComponent<Text>().color.r == 0 ? " [green]" : ""));
			if (Active("RankTotalLabel"))
				rankTotal = TextOf("RankTotalLabel");
			return Car.reached != 0;
		}, 6000);

		// Each car out was the last (16th, then 15th, ... down to 2nd) when its checkpoint was
		// reached; alone, the player is first and finishes.
		Assert.True(finished);
		Assert.Equal(Enumerable.Range(2, 15).Reverse(), outCars.Select(c => c.rankBefore));
		Assert.All(outCars, c => Assert.Null(c.car.transform.parent));
		Assert.Equal((0, 1, 1, 0), (Car.isKnockedOut, Car.reached, Car.rank, Game.totalOpponents));
		Assert.Equal(Enumerable.Range(1, 15).Select(n => "opponent " + n + " knocked-out [green]").OrderBy(s => s), popUps.OrderBy(s => s));
		Assert.Equal("/1", rankTotal);
		// The pop-ups fade and go.
		Assert.Empty(EngineHost.AllObjects.Where(o => o.name == "KOLabel(Clone)"));
		FinishTally();
		Assert.Equal("you have knocked-out\nall the opponents", TextOf("SmallPositionLabel"));
	}

	[Fact]
	public void PoliceChase_BumpTheTargetDownBeforeTheTimeRunsOut()
	{
		StartRace(3);
		Assert.Equal(1, Game.totalOpponents);
		Assert.Equal(80, Game.gameTime, 0);
		Assert.Null(Game.targetOpponent);
		Assert.True(DriveUntil(() => Game.targetOpponent != null, 400));
		Opponent target = Game.targetOpponent.GetComponent<Opponent>();
		Assert.Equal(34, target.health);
		Assert.True(Active("TargetPointer"));

		bool won = DriveUntil(() => Car.reached != 0, 4000, aimX: () => Game.targetOpponent.position.x);
		Frames(2);
		Assert.True(won);
		Assert.Equal(4, Car.reached);
		Assert.Equal(1, Car.rank);
		Assert.Equal(0, target.health);
		Assert.Equal(1, Game.opponentsTakenDown);
		Assert.False(target.GetComponent<BoxCollider>().enabled);
		Assert.InRange(Game.gameTime, 1, 79);
		Assert.Equal("All Takedowns Complete", TextOf("LapPopUpLabel"));
		Assert.True(Active("GameOverCanvas"));
		Assert.Equal("Results", TextOf("HeadingLabel"));
	}

	[Fact]
	public void SmashAndCrash_SmashTheTargetColourFromTheSide()
	{
		StartRace(4);
		Assert.Equal(1, Game.toBeDestroyed);
		Assert.Equal(25, Game.gameTime, 0);
		Assert.Equal("Smash 1 cars\n in 25 seconds.", TextOf("LapPopUpLabel"));
		// Smash's HUD: no fuel, damage or rank, and a plain smash count.
		Assert.Equal((false, false, false), (Active("FuelMeter"), Active("HealthMeter"), Active("RankLabel")));
		Assert.Equal("0/1", TextOf("LapLabel"));
		Assert.False(Obj("LapLabel").GetComponent<Gradient>().enabled);

		// Pick the nearest car of the target colour, ride one lane beside it, and turn in once level.
		Opponent target = Opponents.Where(o => o.GetComponent<OppTextureManager>().number == Game.targetColor)
			.OrderBy(o => o.transform.position.z).First();
		float side = target.transform.position.x > 10 ? -3f : 3f;
		bool smashed = DriveUntil(() => Game.totalDestroyed == 1 || Car.reached != 0, 1500,
			aimX: () => target.transform.position.z - Car.transform.position.z > 1.2f ? target.transform.position.x + side : target.transform.position.x);
		Assert.True(smashed);
		Assert.Equal(0, Car.reached);
		Assert.True(target.GetComponent<RollOn>().rollFlag);
		Assert.False(target.GetComponent<BoxCollider>().enabled);
		// The smashed car flies up spinning, lands in a blast and is gone.
		float maxY = 0;
		Assert.True(Until(() => { maxY = Mathf.Max(maxY, target.transform.position.y); return Active("Explosion(Clone)"); }, 300));
		Assert.True(maxY > 2f);
		Assert.False(target.center.gameObject.activeInHierarchy);
		Assert.Equal(("Target\nAchived", "1/1"), (TextOf("LapPopUpLabel"), TextOf("LapLabel")));

		DriveUntil(() => Car.reached != 0, 400);
		Frames(2);
		Assert.Equal(4, Car.reached);
		Assert.Equal(1, Car.rank);
		Assert.InRange(Game.gameTime, 1, 24);
		Assert.Equal("Smash Count: 1", TextOf("PositionLabel"));
	}

	[Fact]
	public void RanksFollowDistance_LapsCountFromTheLapLength()
	{
		StartRace(1);
		DriveUntil(() => Game.raceStatus == 1, 600);
		EngineHost.SetAxis("Vertical", 0);
		Frames(300);
		// Left standing at the start, the player is last; the rivals share places 1-15 by distance.
		Assert.Equal(0, Car.distance);
		Assert.Equal(16, Car.rank);
		var byDistance = Opponents.OrderByDescending(o => o.distance).ToList();
		Assert.Equal(Enumerable.Range(1, 15), byDistance.Select(o => o.rank));

		// Just past the fifth car the player is fifth and the one passed is sixth.
		Car.distance = byDistance[4].distance + byDistance[4].speed.z + 1;
		Frames(1);
		Assert.Equal(5, Car.rank);
		Assert.Equal(6, byDistance[4].rank);
		Assert.Equal("5", TextOf("PositionPopUpLabel"));
		Assert.Equal("5", TextOf("RankLabel"));

		// The lap turns at the lap length, and the distance into the lap starts again.
		Car.distance = Game.lapLength - 1;
		Assert.True(DriveUntil(() =>
		{
			Assert.Equal(Car.distance < Game.lapLength ? 1 : 2, Car.lap);
			return Car.lap == 2;
		}, 200));
		Frames(1);
		Assert.InRange(Car.currDistance, 0, 0.5f);
		Frames(2);
		Assert.Equal("Last Lap", TextOf("LapPopUpLabel"));
		Assert.Equal(0, Car.reached);
	}

	[Fact]
	public void FuelRunsLowOnce_ThenOutEndsTheRunLast()
	{
		// Level 3's three laps driven down the middle, clear of every fuel can.
		StartRace(1, 3);
		DriveUntil(() => Game.raceStatus == 1 && Car.speed.z > 1.5f, 900, aimX: () => 0f);
		float before = Game.fuel, from = Car.distance;
		DriveUntil(() => false, 60, aimX: () => 0f);
		Assert.True(Game.fuel < before && Game.fuel > before - (Car.distance - from) * 0.1f);

		Assert.True(DriveUntil(() => Car.fuelLowFlag == 1, 6000, aimX: () => 0f));
		Assert.Equal("Fuel Low", Labels()["PopUpLabel"]);
		DriveUntil(() => false, 200, aimX: () => 0f);
		Assert.False(Active("PopUpLabel"));

		Assert.True(DriveUntil(() => Car.reached != 0, 1500, aimX: () => 0f));
		Assert.Equal(3, Car.lap);
		Frames(2);
		Assert.Equal(2, Car.reached);
		Assert.Equal(0, Game.fuel);
		Assert.Equal(16, Car.rank);
		Assert.Equal(2, Game.raceStatus);
		Assert.Equal("FUEL LOW", TextOf("HeadingLabel"));
		Assert.Equal("Fuel Low!", TextOf("Time_16"));
	}

	[Fact]
	public void KnockOut_APlayerLastAtACheckpointIsOut()
	{
		StartRace(2);
		DriveUntil(() => Game.raceStatus == 1, 600);
		// No throttle: the rivals reach the first checkpoint with the player last.
		EngineHost.SetAxis("Vertical", 0);
		int frames = 0;
		while (Car.reached == 0 && frames++ < 3000)
			Frames(1);
		Frames(2);
		Assert.Equal(1, Car.isKnockedOut);
		Assert.Equal(3, Car.reached);
		Assert.Equal(0, Game.knockOutFlag);
		// The player went out instead of the last rival, at its place.
		Assert.Equal(16, Car.rank);
		Assert.Equal(15, Game.totalOpponents);
		Assert.All(Opponents, o => Assert.Equal(0, o.isKnockedOut));
		Text ko = Obj("KOLabel(Clone)").GetComponent<Text>();
		Assert.Equal("knocked-out", ko.text);
		Assert.Equal(Color.red, ko.color);
		Assert.Equal(2, Game.raceStatus);
		Assert.Equal("Knocked-Out", TextOf("HeadingLabel"));
	}

	[Fact]
	public void Chase_BumpsTakeTheTargetDown_TakedownBringsTheNextTarget_TimeUpLoses()
	{
		StartRace(3, 11);
		Assert.Equal(2, Game.totalOpponents);
		Assert.Equal(160, Game.gameTime, 0);
		Assert.True(DriveUntil(() => Game.speedFlag == 2, 600));
		Assert.True(DriveUntil(() => Game.speedFlag == 0, 600));
		Opponent first = Game.targetOpponent.GetComponent<Opponent>();
		Assert.Equal(34, first.health);

		// Run into the target from behind: it is hurt but still going, and the player drops behind it.
		Place(first, 4f, Car.transform.position.x);
		first.speed.z = 1f;
		Assert.True(DriveUntil(() => first.health < 34, 20, steer: false));
		Assert.True(Car.speed.z < 1f);
		Assert.Equal(0, Game.opponentsTakenDown);
		Assert.True(first.GetComponent<BoxCollider>().enabled);

		// The second bump takes it down: it rolls away, the view holds on it, the count goes up.
		Place(first, 4f, Car.transform.position.x);
		first.speed.z = 0.5f;
		Assert.True(DriveUntil(() => first.health <= 0, 30, steer: false));
		Assert.Equal(1, Game.opponentsTakenDown);
		Assert.Equal(3, Game.speedFlag);
		Assert.False(first.GetComponent<BoxCollider>().enabled);
		Assert.True(DriveUntil(() => Active("LapPopUpLabel"), 200));
		Assert.Equal("Takedowns: 1\n1 remaining", TextOf("LapPopUpLabel"));
		Assert.True(DriveUntil(() => Game.targetOpponent != first.transform, 200));
		Assert.Equal(51, Game.targetOpponent.GetComponent<Opponent>().health);
		Assert.Equal(0, Game.winFlag);

		// Time up: a warning at 10 s, and at 0 the chase is lost, 10th.
		Game.gameTime = 10.2f;
		Assert.True(DriveUntil(() => Car.fuelLowFlag == 1, 30));
		Assert.Equal("Time's up", Labels()["PopUpLabel"]);
		Game.gameTime = 0.1f;
		Assert.True(DriveUntil(() => Car.reached != 0, 30));
		Frames(2);
		Assert.Equal(-4, Car.reached);
		Assert.Equal(10, Car.rank);
		Assert.Equal(2, Game.raceStatus);
		Assert.Equal("Time up", TextOf("HeadingLabel"));
	}

	[Fact]
	public void Smash_WrongColourFromTheSideCountsNothing_RunningIntoABackIsBusted()
	{
		StartRace(4);
		DriveUntil(() => Car.speed.z > 1.5f, 300);
		float x = Car.transform.position.x > 0 ? Car.transform.position.x - 2f : Car.transform.position.x + 2f;
		Opponent wrong = Opponents.First(o => o.GetComponent<OppTextureManager>().number != Game.targetColor);
		Place(wrong, 0f, x);
		Assert.True(DriveUntil(() => Active("LapPopUpLabel") && TextOf("LapPopUpLabel").StartsWith("Wrong"), 30, aimX: () => x));
		Assert.Equal("Wrong Smash!\n1 remaining", TextOf("LapPopUpLabel"));
		Assert.Equal(0, Game.totalDestroyed);
		Assert.False(wrong.GetComponent<RollOn>().rollFlag);
		Assert.Equal(0, Car.reached);

		// Any car hit from behind busts the player: the run ends, 10th.
		Opponent ahead = Opponents.First(o => o != wrong);
		Place(ahead, 4f, Car.transform.position.x);
		ahead.speed.z = 0.5f;
		Assert.True(DriveUntil(() => Car.reached != 0, 30, steer: false));
		Frames(2);
		Assert.Equal(-5, Car.reached);
		Assert.Equal(1, Car.isKnockedOut);
		Assert.Equal(10, Car.rank);
		Assert.Equal(0, Game.gameTime);
		Assert.Equal(0, Game.totalDestroyed);
		Assert.Equal("Busted", TextOf("HeadingLabel"));
	}
}
