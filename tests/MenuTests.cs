// One test per menu-side task (launch, menu, unlocks, store, flag, level pickers, review, shop, ads, sharing,
// enemies), driven through the host's scenes as a player would.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game through the HostTest host as a player would. Launch or LaunchSaved starts it
/// with optional preset preferences, and Do runs scripted commands such as clicks, typing, swipes,
/// scene jumps, axis input and frame counts. The asserts then read scene names, labels, active
/// objects, textures, saved preferences and printed lines. Restart relaunches the game within a
/// test so that first-launch setup can be compared with what later launches keep. Centred is also
/// used by MenuRuleTests to find the level strip's middle button.
/// </summary>
public class MenuTests : HostTest
{
	[Fact]
	public void FirstLaunchSetsUpProgress_LaterLaunchKeepsIt()
	{
		Launch();
		// The first launch prints this setup line once. After Restart the count is still 1, so the
		// setup does not run again.
		Assert.Equal(1, Count("Fist....."));
		// A first launch opens level 1 of each mode with 0 and locks the rest with -1, checked
		// here on level 2 or level 30.
		Assert.Equal(new[] { 0, -1, 0, -1, 0, -1 }, new[] { "LevelRank_1", "LevelRank_2", "HPLevelRank1", "HPLevelRank30", "SCLevelRank1", "SCLevelRank2" }.Select(k => PlayerPrefs.GetInt(k)));
		// Giving level 2 rank 1 before Restart shows that progress survives a relaunch: level 2
		// then carries the green mark and level 3 stays plain.
		PlayerPrefs.SetInt("LevelRank_2", 1);

		Restart();
		Do("click RallyButton");
		Assert.Equal(1, Count("Fist....."));
		Assert.Equal("Level 2 [green]", Labels()["Level2Heading"]);
		Assert.Equal("Level 3", Labels()["Level3Heading"]);
	}

	[Fact]
	public void MainMenu_Help_DriftAndLockedAlerts_NameAndMode()
	{
		Launch();
		Do("click HelpButton");
		Assert.Equal("Help", Scene);
		Do("click BackButton", "click DriftButton");
		Assert.Equal("MainMenu", Scene);
		// Drift mode's alert offers no buy button and clears itself within 240 frames.
		Assert.Equal("Stay tuned... Drift Mode  / Cooming Soon !", Labels()["LockAlertText"]);
		Assert.False(Labels().ContainsKey("BuyModeButtonLabel"));
		Do("frames 240");
		Assert.False(Labels().ContainsKey("LockAlertText"));
		Do("click PoliceChaseButton");
		// Police chase needs five crash levels and a fresh save has none, hence 5 more. Unlike the
		// drift alert, this one shows a buy button.
		Assert.Equal("Complete 5 more Crash Mode  / Levels To Unlock (OR) Buy", Labels()["LockAlertText"]);
		Assert.True(Labels().ContainsKey("BuyModeButtonLabel"));
		Assert.Equal("MainMenu", Scene);

		Do("type NameField Ana", "click RallyButton");
		Assert.Equal("LevelSelection", Scene);
		Assert.Equal("Ana", PlayerPrefs.GetString("PlayerName"));
		// Choosing rally stores the typed name and GameType 1, while crash mode stores 4, as the
		// buy test below checks.
		Assert.Equal(1, PlayerPrefs.GetInt("GameType"));
	}

	[Fact]
	public void FiveRallyLevelsUnlockSmashAndCrash_WithOneCongratulation()
	{
		// Five ranked rally levels, 2 to 6, open crash mode but not police chase. The
		// congratulation appears only on the first launch that sees the unlock.
		LaunchSaved(("LevelRank_2", 1), ("LevelRank_3", 1), ("LevelRank_4", 2), ("LevelRank_5", 3), ("LevelRank_6", 0));
		Assert.False(Active("SmashCrashLock"));
		Assert.True(Active("PoliceChaseLock"));
		Assert.Equal("Congrats ! /  Crash Mode Unlocked. ", Labels()["LockAlertText"]);

		Restart();
		Assert.False(Labels().ContainsKey("LockAlertText"));
		Assert.False(Active("SmashCrashLock"));
		Do("click SmashCrashButton");
		Assert.Equal("LevelSelection", Scene);
		Assert.Equal("Select Crash Mode Level", Labels()["Heading"]);
	}

	[Fact]
	public void BuyingALockedModeFromItsAlertUnlocksIt()
	{
		Launch();
		// With payment succeeding, buying from the lock alert unlocks crash mode at once, hides
		// the purchase overlay and shows the same congratulation as earning the mode.
		BillingService.PayForTests(true);
		Do("click SmashCrashButton", "click BuyModeButton");
		Assert.False(Active("SmashCrashLock"));
		Assert.True(Active("PoliceChaseLock"));
		Assert.False(Active("PurchaseBg"));
		Assert.Equal("Congrats ! /  Crash Mode Unlocked. ", Labels()["LockAlertText"]);
		Do("click AlertCloseButton", "click SmashCrashButton");
		Assert.Equal("LevelSelection", Scene);
		Assert.Equal(4, PlayerPrefs.GetInt("GameType"));
	}

	[Fact]
	public void PickAFlag()
	{
		Launch();
		// A fresh launch shows Flag2. Picking a flag closes the picker and saves its number as
		// SelectedFlag.
		Assert.Equal("Flag2", TextureOf("FlagButton"));
		Do("click FlagButton");
		Assert.True(Active("FlagPicker"));
		Do("click Flag5");
		Assert.False(Active("FlagPicker"));
		Assert.Equal("Flag5", TextureOf("FlagButton"));
		Assert.Equal(5, PlayerPrefs.GetInt("SelectedFlag"));
	}

	[Fact]
	public void LevelSelection_LocksBadgesPlayLockedFeedbackBack()
	{
		LaunchSaved(("LevelRank_1", 1), ("LevelRank_2", 0));
		Do("click RallyButton");
		var l = Labels();
		Assert.Equal("Select Racing Mode Level", l["Heading"]);
		// Rank 1 shows the first-place badge, rank 0 the unlocked badge and the locked level 3 a
		// lock. Opened levels carry the green mark.
		Assert.Equal(new[] { "Level 1 [green]", "Level 2 [green]", "Level 3" }, new[] { l["Level1Heading"], l["Level2Heading"], l["Level3Heading"] });
		Assert.Equal(new[] { "Badge1st", "BadgeUnlocked", "Lock" }, new[] { "Level1Lock", "Level2Lock", "Level3Lock" }.Select(TextureOf));

		Do("click Level3");
		Assert.Equal("LevelSelection", Scene);
		// A click on a locked level stays in the scene and spawns a fading copy of its lock as
		// feedback.
		Assert.NotNull(Obj("Level3Lock(Clone)").GetComponent<UIFadeOut>());

		Do("click Level2");
		Assert.Equal("LevelReview", Scene);
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
		Do("click BackButton");
		Assert.Equal("LevelSelection", Scene);
		Do("click BackButton");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void FreshlyWonLevelOpensTheNextWithItsAnimation()
	{
		// As the results screen leaves it after winning level 1 in first place.
		LaunchSaved(("LevelRank_1", 1), ("LevelRank_2", 0), ("FreshLevelUnlocked", 2), ("LastLevelPlayed", 1));
		Do("click RallyButton", "click Level2");
		Assert.Equal("LevelSelection", Scene);
		// While the unlock animation is pending, level 2 still looks locked and level 1's badge is
		// hidden. After 180 frames the badges appear, the green mark is added, FreshLevelUnlocked
		// is cleared and the badge sound is printed, and only then does level 2 open LevelReview.
		Assert.Equal("Level 2", Labels()["Level2Heading"]);
		Assert.Equal("Lock", TextureOf("Level2Lock"));
		Assert.False(Active("Level1Lock"));

		Do("frames 180");
		Assert.Equal("Badge1st", TextureOf("Level1Lock"));
		Assert.Equal("BadgeUnlocked", TextureOf("Level2Lock"));
		Assert.Equal("Level 2 [green]", Labels()["Level2Heading"]);
		Assert.Equal(0, PlayerPrefs.GetInt("FreshLevelUnlocked"));
		Assert.Contains("playBadgeSound", Printed);

		Do("click Level2");
		Assert.Equal("LevelReview", Scene);
	}

	[Fact]
	public void SwipeLevelPicker()
	{
		LaunchSaved(("LevelRank_2", 0));
		Do("click RallyButton", "scene LevelsManager");
		Assert.Equal("Select Rally Race Level [yellow]", Labels()["Heading"]);
		Assert.Equal("Theme2", TextureOf("Theme"));
		Assert.False(Active("ThemeLock"));

		// A leftward swipe of 700 moves past the only opened level, 2, onto a locked one. Clicking
		// that level stays in the scene and shows a LockedLabel clone, while a rightward swipe of
		// 3000 ends at level 1.
		Do("swipe -700", "frames 120");
		int centred = Centred();
		Assert.True(centred > 2);
		Assert.Equal("Theme" + centred, TextureOf("Theme"));
		Assert.True(Active("ThemeLock"));
		Do("click LevelButton(Clone) " + centred);
		Assert.Equal("LevelsManager", Scene);
		Assert.True(Active("LockedLabel(Clone)"));

		Do("swipe 3000", "frames 120");
		Assert.Equal((1, "Theme1"), (Centred(), TextureOf("Theme")));
		Assert.False(Active("ThemeLock"));
		Do("click LevelButton(Clone) 1");
		Assert.Equal("LevelReview", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
	}

	// The picker's level at the screen centre (its buttons are the strip's children, level n at child n - 1).
	internal static int Centred()
	{
		Transform strip = Obj("LevelStrip").transform;
		// A button counts as centred when its world x is within 1 pixel of 512, half the
		// 1024-pixel screen width. Single throws unless exactly one button qualifies, so a strip
		// still between two levels fails the test.
		return Enumerable.Range(1, strip.childCount).Single(n => Mathf.Abs(strip.GetChild(n - 1).position.x - Screen.width / 2f) < 1f);
	}

	[Fact]
	public void QuickMapPickStartsThatMap()
	{
		Launch();
		// The quick map list starts the chosen map directly and records it as both the selected
		// and the last played level.
		Do("click KnockOutButton", "scene DummyMaps", "click Map3");
		Assert.Equal("GamePlay", Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedLevel"));
		Assert.Equal(3, PlayerPrefs.GetInt("LastLevelPlayed"));
	}

	[Fact]
	public void LevelReview_OpponentsStartBack()
	{
		Launch();
		Do("click FlagButton", "click Flag5", "type NameField Ana", "click RallyButton", "click Level1");
		var l = Labels();
		Assert.Equal("Level 1", l["LevelName"]);
		// The player's name and flag fill row 16. Rows 1 to 15 take names from Monitor.playerNames
		// and fifteen distinct flags, none of them the player's Flag5.
		Assert.Equal("Ana", l["Name16"]);
		Assert.Equal("Flag5", TextureOf("Row16Flag"));
		var opponents = Enumerable.Range(1, 15).ToList();
		Assert.All(opponents, i => Assert.Contains(l["Name" + i], Monitor.playerNames));
		var flags = opponents.Select(i => TextureOf("Row" + i + "Flag")).ToList();
		Assert.Equal(15, flags.Distinct().Count());
		Assert.DoesNotContain("Flag5", flags);

		Do("click BackButton");
		Assert.Equal("LevelSelection", Scene);
		Do("click Level1", "click StartButton");
		Assert.Equal("GamePlay", Scene);
	}

	[Fact]
	public void ShopCoinPack()
	{
		Launch();
		BillingService.PayForTests(true);
		Do("click RallyButton");
		var l = Labels();
		// Buying pack 2 from 0 coins gives 3000, and after a restart pack 1 adds 1350 for 4350, so
		// coins are saved and added rather than replaced.
		Assert.Equal(new[] { "1350 for", "3000 for", "5000 for", "8000 for" }, new[] { 1, 2, 3, 4 }.Select(n => l["Pack" + n + "Coins"]));
		Assert.Equal("0", l["TotalCoins"]);
		Do("click BuyPack2");
		Assert.Equal("3000", Labels()["TotalCoins"]);
		Assert.False(Active("ShopPurchaseBg"));

		Restart();
		Do("click KnockOutButton", "click BuyPack1");
		Assert.Equal("4350", Labels()["TotalCoins"]);
	}

	[Fact]
	public void RemoveAds_ThenRestoreAfterReinstall()
	{
		Launch();
		BillingService.PayForTests(true);
		Do("click RemoveAdsButtonLeft");
		Assert.False(Active("RemoveAdsButtonLeft"));
		Assert.False(Active("MovingTextBg"));
		Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
		// No banner in the race, and no interstitial at pause or at a crash.
		Do("click RallyButton", "click Level1", "click StartButton", "frames 400", "click PauseButton", "click ResumeButton", "axis Vertical 1", "axis Horizontal 1", "frames 300");
		Assert.True(Active("CrashPanel"));
		Assert.DoesNotContain("[ads] banner shown", Printed);
		Assert.DoesNotContain("[ads] interstitial shown", Printed);

		// keepPrefs: false relaunches with no saved preferences, so the remove-ads button returns
		// until Restore recovers the purchase.
		Restart(keepPrefs: false);
		Assert.True(Active("RemoveAdsButtonLeft"));
		Do("click RestoreButton");
		Assert.False(Active("RemoveAdsButtonLeft"));
		Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
	}

	[Fact]
	public void RewardedVideo_ReloadTimer_BannerOnlyInRaces()
	{
		Launch();
		GoogleMobileAdsHandler.instance.ShowRewardVideoAd();
		Assert.Equal(1, Count("[ads] rewarded video shown"));
		// After one rewarded video the status is Continue and an immediate second request shows
		// nothing. After about 310 frames a third request shows a video again, and the menus show
		// no banner.
		Assert.Equal(JCBridge.RewardVideoStatus.Continue, JCBridge.rewardVideoStatus);
		GoogleMobileAdsHandler.instance.ShowRewardVideoAd();
		Assert.Equal(1, Count("[ads] rewarded video shown"));

		Do("click RallyButton", "frames 310");
		GoogleMobileAdsHandler.instance.ShowRewardVideoAd();
		Assert.Equal(2, Count("[ads] rewarded video shown"));
		Assert.DoesNotContain("[ads] banner", Printed);
		// The race shows the banner.
		Do("click Level1", "click StartButton", "frames 300");
		Assert.Contains("[ads] banner shown", Printed);
	}

	[Fact]
	public void RemoveAdsButtonPerScreen()
	{
		Launch();
		// Each tuple is the left remove-ads button, the other remove-ads button and the moving
		// text strip. The main menu uses the left button, help shows none of them and level
		// selection uses the other button.
		Assert.Equal((true, false, true), (Active("RemoveAdsButtonLeft"), Active("RemoveAdsButton"), Active("MovingTextBg")));
		Do("click HelpButton");
		Assert.Equal((false, false, false), (Active("RemoveAdsButtonLeft"), Active("RemoveAdsButton"), Active("MovingTextBg")));
		Do("click BackButton");
		Assert.Equal((true, false, true), (Active("RemoveAdsButtonLeft"), Active("RemoveAdsButton"), Active("MovingTextBg")));
		Do("click RallyButton");
		Assert.Equal((false, true, true), (Active("RemoveAdsButtonLeft"), Active("RemoveAdsButton"), Active("MovingTextBg")));
		Do("scene LevelsManager");
		Assert.True(Active("RemoveAdsButton"));
		// In the swipe picker the moving text strip sits at 12% of the 768-pixel screen height,
		// 92.16.
		Assert.Equal(768 * 0.12f, Obj("MovingTextBg").transform.position.y, 2);
	}

	[Fact]
	public void RateUsMoreAppsShare()
	{
		Launch();
		Do("click RateUsButton", "click MoreAppsButton", "click ShareButton");
		// OpenURL only prints in the stub, so the printed lines reveal which links the buttons
		// open. None of the three buttons leaves the main menu.
		Assert.Contains("OpenURL: https://example.com/rate", Printed);
		Assert.Contains("OpenURL: https://example.com/more", Printed);
		Assert.Contains("OpenNativeShare Invoked", Printed);
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void EnemiesSpawnChaseScoreAndStopWhenThePlayerDies()
	{
		Launch();
		Do("scene Enemies");
		Assert.Equal("Score: 0", Labels()["ScoreText"]);
		// The enemy scene starts at score 0 with no enemy. Within 180 frames one spawns about 20
		// or more units from the player and closes in by over 2 units in the next 60 frames.
		Assert.Null(HostShell.FindActive("Enemy(Clone)"));
		Do("frames 180");
		GameObject enemy = HostShell.FindActive("Enemy(Clone)");
		Vector3 player = Obj("Player").transform.position;
		float start = Vector3.Distance(enemy.transform.position, player);
		Assert.True(start >= 19.9f);
		Do("frames 60");
		Assert.True(Vector3.Distance(enemy.transform.position, player) < start - 2);

		// A score set directly reaches the label on the next frame.
		ScoreManager.score = 10;
		Do("frames 1");
		Assert.Equal("Score: 10", Labels()["ScoreText"]);
		Do("frames 180");
		Assert.NotNull(HostShell.FindActive("Enemy(Clone)", 2));

		// Once health is 0, the enemy count must not grow over 400 frames, so spawning stops after
		// the player dies.
		Obj("Player").GetComponent<PlayerHealth>().currentHealth = 0;
		int before = EngineHost.AllObjects.Count(o => o.name == "Enemy(Clone)");
		Do("frames 400");
		Assert.Equal(before, EngineHost.AllObjects.Count(o => o.name == "Enemy(Clone)"));
	}
}
