// Host race scenes: the game-over canvas. GamePlay hides it at the start (after both result parts have
// woken, so RaceComplete.agent is there for finishers' times) and shows it at the end. RaceCompletedStats
// comes first: its Start clears FreshLevelUnlocked before RaceComplete's Start sets it.
using UnityEngine;
using UnityEngine.UI;

public static partial class RaceScenes
{
	static void BuildGameOverCanvas()
	{
		// The arguments match the HUD canvas (centre 512, 384 and size 1024 by 768), so the local
		// positions below are offsets from the screen centre in the same way.
		GameObject canvas = Build.UI("GameOverCanvas", null, 512, 384, 1024, 768);
		// Stored in the class-wide static field, and replaced each time this method runs.
		gameOverCanvas = canvas.transform;
		BuildRaceCompletedStats(canvas.transform);
		BuildRaceComplete(canvas.transform);
	}

	// The score tally: the placing badge, then four stats boxes (score, position/takedowns/smashes,
	// coins, saved fuel/time) and the result buttons (ButtonResponder 1 next, 2 main menu,
	// 3 restart, 4 levels with menu music, 5 levels).
	static void BuildRaceCompletedStats(Transform canvas)
	{
		GameObject panel = Build.UI("RaceCompletedStats", canvas, 0, 0, 1024, 768);
		RaceCompletedStats s = panel.AddComponent<RaceCompletedStats>();
		Transform p = panel.transform;

		// Two full-screen backgrounds, a RawImage and then an Image. The Image is created later,
		// so it draws over the RawImage, and being opaque black it hides it completely.
		s.background = Raw("StatsBackground", p, 0, 0, 1024, 768);
		s.background.color = new Color(0.1f, 0.1f, 0.2f, 1f);
		s.background222 = Img("StatsBackground2", p, 0, 0, 1024, 768);
		s.background222.color = new Color(0, 0, 0, 1f);
		s.headingLabel = Build.Label("HeadingLabel", p, "Race Completed", 0, 340);
		s.headingLabel.fontSize = 40;
		// The icon is kept in a local only so that it can become the last entry of s.coinIcons.
		RawImage totalIcon = Raw("TotalCoinsIcon", p, 340, 340, 40, 40);
		s.totalCoinsLabel = Build.Label("TotalCoinsLabel", p, "", 420, 340);

		// The position label shares the badge's centre, so the number sits on the badge. The
		// suffix is offset by (70, 20), up and to the right of that number.
		s.badge = Raw("Badge", p, -250, 120, 220, 220).transform;
		s.positionLabel = Build.Label("PositionLabel", p, "", -250, 120);
		s.positionLabel.fontSize = 60;
		s.suffixLabel = Build.Label("SuffixLabel", p, "", -180, 140);
		s.smallBadge = Raw("SmallBadge", p, -400, 260, 60, 60);
		s.smallPositionLabel = Build.Label("SmallPositionLabel", p, "", -300, 260);

		// The boxes slide in from the right to the screen's centre, one under the other.
		Transform scoreBox = StatsBox("ScoreBox", p, 200);
		Build.Label("ScoreTitle", scoreBox, "score", -180, 0);
		s.mainScore = Build.Label("MainScore", scoreBox, "", 80, 0);
		s.mainScoreMaximum = Build.Label("MainScoreMaximum", scoreBox, "", 160, 0);
		RawImage scoreIcon = Raw("ScoreCoinIcon", scoreBox, 220, 0, 40, 40);

		Transform positionBox = StatsBox("PositionBox", p, 110);
		// The title starts empty, and AkTextUpdater 9 supplies the text, so the heading can change
		// between position, takedowns and smashes.
		Build.Label("PositionTitle", positionBox, "", -180, 0).gameObject.AddComponent<AkTextUpdater>().number = 9;
		s.score_1 = Build.Label("PositionScore", positionBox, "", 80, 0);
		s.scoreMaximum_1 = Build.Label("PositionScoreMaximum", positionBox, "", 160, 0);
		RawImage positionIcon = Raw("PositionIcon", positionBox, -60, 0, 40, 40);

		Transform coinsBox = StatsBox("CoinsBox", p, 20);
		Build.Label("CoinsTitle", coinsBox, "coins", -180, 0);
		s.coinsBar = Img("CoinsBar", coinsBox, -20, -20, 200, 10);
		s.score_2 = Build.Label("CoinsScore", coinsBox, "", 80, 0);
		s.scoreMaximum_2 = Build.Label("CoinsScoreMaximum", coinsBox, "", 160, 0);
		RawImage coinsIcon = Raw("CoinsIcon", coinsBox, -60, 0, 40, 40);

		// Unlike the other three boxes, this one has no maximum label. Its icon is the only one
		// given a texture here.
		Transform fuelBox = StatsBox("FuelBox", p, -70);
		Build.Label("FuelTitle", fuelBox, "", -180, 0).gameObject.AddComponent<AkTextUpdater>().number = 10;
		s.fuelBarBg = Img("FuelBarBg", fuelBox, -20, -20, 200, 10);
		s.fuelBarBg.color = Color.black;
		s.fuelBar = Img("FuelBarFill", s.fuelBarBg.transform, 0, 0, 196, 8);
		s.fuelBar.color = Color.yellow;
		s.score_3 = Build.Label("FuelScore", fuelBox, "", 80, 0);
		s.thirdIcon = Raw("FuelIcon", fuelBox, -60, 0, 40, 40);
		s.thirdIcon.texture = Build.Tex("FuelIcon");

		// The boxes are listed in on-screen order from top to bottom, matching the y values 200,
		// 110, 20 and -70.
		s.statsBoxes = new Transform[] { scoreBox, positionBox, coinsBox, fuelBox };
		// There are five icons. The four box icons come first in box order, and the header's
		// total-coins icon is at index 4.
		s.coinIcons = new Transform[] { scoreIcon.transform, positionIcon.transform, coinsIcon.transform, s.thirdIcon.transform, totalIcon.transform };
		// The star sits on the score box at its right end, just past the score coin icon.
		s.bestStarIcon = Raw("BestStar", scoreBox, 260, 20, 40, 40).transform;

		// ButtonListener buttons along the bottom, Next on the right.
		s.buttons = new Transform[]
		{
			ResultButton("NextButton", p, 1, 360, -300),
			ResultButton("MainMenuButton", p, 2, -360, -300),
			ResultButton("RestartButton", p, 3, -180, -300),
			ResultButton("LevelsButton", p, 4, 0, -300),
			ResultButton("BackToLevelsButton", p, 5, 180, -300),
		};

		// Unlike the panel's children, the star and the flying coin have no parent. They are
		// passed to Prefab, and RaceCompletedStats keeps only the resulting transforms.
		GameObject star = Build.UI("Star", null, 0, 0, 16, 16);
		star.AddComponent<RawImage>();
		s.starPrefab = Prefab(star).transform;
		GameObject coin = Build.UI("FlyingCoin", null, 0, 0, 24, 24);
		coin.AddComponent<RawImage>();
		s.coinPrefab = Prefab(coin).transform;
		// The colours, names and the first three badge icons run first, second, third.
		// positionIcons has a fourth entry, LostBadge, beyond the three names and colours.
		s.starColors = new Color[] { new Color(1f, 0.84f, 0f), new Color(0.75f, 0.75f, 0.75f), new Color(0.8f, 0.5f, 0.2f) };
		s.positionNames = new string[] { "First", "Second", "Third" };
		s.positionIcons = new Texture[] { Build.Tex("GoldBadge"), Build.Tex("SilverBadge"), Build.Tex("BronzeBadge"), Build.Tex("LostBadge") };
		s.clock = Build.Tex("Clock");
		s.secondsBar = Build.Sprite("SecondsBar");
	}

	static Transform StatsBox(string name, Transform parent, float y)
	{
		// The box is 560 by 80 and centred horizontally. It is white at 20% alpha, so the panel
		// background shows through it.
		GameObject box = Build.UI(name, parent, 0, y, 560, 80);
		box.AddComponent<Image>().color = new Color(1, 1, 1, 0.2f);
		return box.transform;
	}

	static Transform ResultButton(string name, Transform parent, int number, float x, float y)
	{
		// Each button is a 150 by 60 ButtonListener hit area. Its buttonNumber chooses the action,
		// so the array order in s.buttons does not affect what a press does.
		ButtonResponder b = Listener<ButtonResponder>(name, parent, x, y, 150, 60);
		b.buttonNumber = number;
		return b.transform;
	}

	// The standings (16 rows of flag, name and time) and the result box: level, header, badge,
	// position, time and best time, with the buttons back to the levels.
	static void BuildRaceComplete(Transform canvas)
	{
		GameObject panel = Build.UI("RaceComplete", canvas, 0, 0, 1024, 768);
		RaceComplete rc = panel.AddComponent<RaceComplete>();
		Transform p = panel.transform;

		GameObject standings = Build.UI("Standings", p, -250, 0, 460, 640);
		rc.imgStrips = new Image[16];
		rc.rwFlags = new RawImage[16];
		rc.playerNameLabels = new Text[16];
		rc.timeLabels = new Text[16];
		// Row i is centred at y = 300 - 40i, so row 0 is at 300 and row 15 at -300. With a height
		// of 36 this leaves 4-unit gaps. The lowest edge, -318, still fits inside the 640-tall
		// standings panel, which reaches -320.
		for (int i = 0; i < 16; i++)
		{
			Image row = Img("Row_" + (i + 1), standings.transform, 0, 300 - i * 40, 440, 36);
			// Each strip is a dark grey of 25/255 on every channel.
			row.color = new Color(25f / 255f, 25f / 255f, 25f / 255f);
			rc.imgStrips[i] = row;
			rc.rwFlags[i] = Raw("Flag_" + (i + 1), row.transform, -190, 0, 40, 28);
			rc.playerNameLabels[i] = Build.Label("Name_" + (i + 1), row.transform, "", -60, 0);
			rc.timeLabels[i] = Build.Label("Time_" + (i + 1), row.transform, "", 140, 0);
		}
		// There are sixteen flag textures, the same count as the rows and their rwFlags images.
		rc.flagImages = new Texture[16];
		for (int i = 0; i < 16; i++)
			rc.flagImages[i] = Build.Tex("Flag_" + (i + 1));

		GameObject right = Build.UI("RightContent", p, 250, 0, 460, 640);
		rc.rightContent = right.transform;
		rc.levelLabel = Build.Label("ResultLevelLabel", right.transform, "", 0, 280);
		rc.headerLabel = Build.Label("ResultHeaderLabel", right.transform, "", 0, 230);
		rc.headerLabel.fontSize = 36;
		rc.rwBadge = Raw("ResultBadge", right.transform, 0, 110, 160, 160);
		// The shine is a child of the badge and 20 units larger on each side, so it frames the
		// badge and moves with it.
		Raw("ResultBadgeShine", rc.rwBadge.transform, 0, 0, 180, 180);
		rc.badgeImages = new Texture[] { Build.Tex("Cup_1"), Build.Tex("Cup_2"), Build.Tex("Cup_3") };
		GameObject posBox = Build.UI("ResultPositionBox", right.transform, 0, -10, 300, 40);
		rc.positionLabel = Build.Label("ResultPositionLabel", posBox.transform, "", 0, 0);
		GameObject timeBox = Build.UI("ResultTimeBox", right.transform, 0, -80, 300, 80);
		rc.timeLabel = Build.Label("ResultTimeLabel", timeBox.transform, "", 0, 15);
		rc.bestTimeLabel = Build.Label("BestTimeLabel", timeBox.transform, "", 0, -15);

		GameObject loading = Build.UI("ResultLoading", p, 0, 0, 300, 60);
		Build.Label("ResultLoadingLabel", loading.transform, "Loading...", 0, 0);
		rc.loading = loading.transform;

		// TapToContinue and NextLevelButton occupy the same spot at (0, -200). Their big versions
		// both sit at (0, -340) on the whole panel. All four call rc.GoToLevels.
		Button tap = Build.UIButton("TapToContinue", right.transform, rc.GoToLevels, 0, -200);
		Text tapLabel = Build.Label("TapToContinueLabel", tap.transform, "Tap to continue", 0, 0);
		// The label blinks on a 0.5 interval.
		tapLabel.gameObject.AddComponent<BlinkText>().interval = 0.5f;
		rc.tapToContinue = tap.transform;
		rc.Big_Canvas_TapToContinue = Build.UIButton("BigTapToContinue", p, rc.GoToLevels, 0, -340).transform;
		Button next = Build.UIButton("NextLevelButton", right.transform, rc.GoToLevels, 0, -200);
		Build.Label("NextLevelLabel", next.transform, "Next level", 0, 0);
		rc.nextLevel = next.transform;
		rc.Big_Canvas_NextLevel = Build.UIButton("BigNextLevelButton", p, rc.GoToLevels, 0, -340).transform;
		Button video = Build.UIButton("WatchVideoButton", right.transform, rc.WatchVideoAd, 0, -270);
		Build.Label("WatchVideoLabel", video.transform, "Watch a video to unlock the next level", 0, 0);
		rc.watchVideoButton = video.transform;
		// The win effect starts inactive and is handed to RaceComplete through rc.wineffect.
		GameObject win = Build.Obj("ResultWinEffect", right.transform);
		win.AddComponent<MeshRenderer>().sharedMaterial = Build.Mat("WinEffect");
		win.SetActive(false);
		rc.wineffect = win.transform;
	}
}
