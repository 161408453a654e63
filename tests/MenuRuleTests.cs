// The rules the menu side rests on: locked and unlocked paths, unpaid and paid store, first and later launch.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the game through HostTest, either fresh with Launch or with preset saved values
/// through LaunchSaved. It drives the game with scripted commands in Do, then checks scene names,
/// labels, active objects, textures, printed lines and saved preferences. Restart relaunches the
/// game inside the same test, so a first launch and a later launch can be compared.
/// BillingService.PayForTests switches the store from failing purchases to succeeding ones.
/// </summary>
public class MenuRuleTests : HostTest
{
	/// <summary>
	/// Builds saved entries that mark levels from through to as opened with rank 0, the value a
	/// first launch gives level 1, where locked levels hold -1. Range takes a count of to - from +
	/// 1, so ("LevelRank_", 2, 5) gives four entries, LevelRank_2 through LevelRank_5.
	/// </summary>
	static (string, int)[] Opened(string rankKey, int from, int to) =>
		Enumerable.Range(from, to - from + 1).Select(i => (rankKey + i, 0)).ToArray();

	[Fact]
	public void NameAndFlag_FirstLaunchDefaults_LaterLaunchKeepsThePlayersChoice()
	{
		Launch();
		Assert.Equal("", Obj("NameField").GetComponent<InputField>().text);
		// Even with the name field left empty, choosing a mode saves a name: "You" is stored.
		Do("click RallyButton");
		Assert.Equal("You", PlayerPrefs.GetString("PlayerName"));

		Restart();
		// A saved "You" comes back as an empty field, while a typed name and a picked flag are
		// both shown again on the next launch.
		Assert.Equal("", Obj("NameField").GetComponent<InputField>().text);
		Do("type NameField Ana", "click FlagButton", "click Flag7", "click RallyButton");

		Restart();
		Assert.Equal("Ana", Obj("NameField").GetComponent<InputField>().text);
		Assert.Equal("Flag7", TextureOf("FlagButton"));
	}

	[Fact]
	public void ModeStaysLockedOneLevelShortOfFive()
	{
		// Level 1 is opened by default, so opening levels 2 to 5 means four rally levels are done.
		// That is one short of the five needed, so the alert asks for 1 more and the mode flag
		// stays 0.
		LaunchSaved(Opened("LevelRank_", 2, 5));
		Assert.True(Active("SmashCrashLock"));
		Do("click SmashCrashButton");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal("Complete 1 more Racing Mode  / Level To Unlock (OR) Buy", Labels()["LockAlertText"]);
		Assert.Equal(0, PlayerPrefs.GetInt("PlaySmashAndCrash"));
	}

	[Fact]
	public void BothModesEarned_CongratulationsComeOneLaunchAtATime()
	{
		// Both modes reach five completed levels at once, yet the congratulations are spread over
		// launches: crash mode on the first, police chase on the second, and none on the third.
		LaunchSaved(Opened("LevelRank_", 2, 6).Concat(Opened("SCLevelRank", 2, 6)).ToArray());
		Assert.False(Active("SmashCrashLock") || Active("PoliceChaseLock"));
		Assert.Equal("Congrats ! /  Crash Mode Unlocked. ", Labels()["LockAlertText"]);
		Restart();
		Assert.Equal("Congrats ! /  Police Chase Unlocked. ", Labels()["LockAlertText"]);
		Restart();
		Assert.False(Labels().ContainsKey("LockAlertText"));
		Assert.False(Active("SmashCrashLock") || Active("PoliceChaseLock"));
	}

	[Theory]
	[InlineData("click SmashCrashButton", "click BuyModeButton", "purchase unsuccesful")]
	[InlineData("click RallyButton", "click BuyPack3", "purchase unsuccesful")]
	[InlineData("", "click RemoveAdsButtonLeft", null)]
	[InlineData("", "click RestoreButton", null)]
	public void UnpaidStore_ChangesNothing(string open, string buy, string printed)
	{
		Launch();
		if (open != "")
			Do(open);
		// Preferences, shown items and active object names are snapshotted before the attempt.
		// After the purchase and five frames, all three must be unchanged.
		List<string> prefs = HostShell.Prefs(), shown = HostShell.Show();
		var active = EngineHost.AllObjects.Where(o => o.activeInHierarchy).Select(o => o.name).ToList();
		Do(buy, "frames 5");
		if (printed != null)
			Assert.Contains(printed, Printed);
		Assert.Equal(prefs, HostShell.Prefs());
		Assert.Equal(shown, HostShell.Show());
		Assert.Equal(active, EngineHost.AllObjects.Where(o => o.activeInHierarchy).Select(o => o.name).ToList());
	}

	// The store keeps only what PurchaseManager sells; a coin pack is not restored as another product.
	[Fact]
	public void PaidCoinPack_ThenRestore_LeavesAdsOn()
	{
		Launch();
		// From here on purchases succeed, so the coin pack is really bought before Restore runs.
		// Restore must not treat that pack as the remove-ads product.
		BillingService.PayForTests(true);
		Do("click RallyButton", "click BuyPack1", "click BackButton", "click RestoreButton");
		Assert.True(Active("RemoveAdsButtonLeft"));
		Assert.Equal(0, PlayerPrefs.GetInt("adsRemoved"));
	}

	[Fact]
	public void FlagPicker_IgnoresClicksWhileACongratulationShows()
	{
		// Levels 2 to 6 earn crash mode, so this launch opens with a congratulation alert. The
		// flag button is ignored until AlertCloseButton dismisses the alert.
		LaunchSaved(Opened("LevelRank_", 2, 6));
		Do("click FlagButton");
		Assert.False(Active("FlagPicker"));
		Do("click AlertCloseButton", "click FlagButton");
		Assert.True(Active("FlagPicker"));
	}

	[Fact]
	public void SmashHasItsOwnLevels_AndGoesStraightToTheRace()
	{
		LaunchSaved(Opened("LevelRank_", 2, 6));
		Do("click AlertCloseButton", "click SmashCrashButton");
		Assert.Equal(("Select Crash Mode Level", "Level 6"), (Labels()["Heading"], Labels()["Level6Heading"]));
		// Unlike a rally level, whose click leads to LevelReview, a crash level's click starts
		// GamePlay directly.
		Do("click Level1");
		Assert.Equal("GamePlay", Scene);
	}

	[Fact]
	public void KnockOutLevelButtonsReadKnockOutProgress_NotTheModeBefore()
	{
		LaunchSaved(("CheckpointLevelRank3", -1));
		// The rally list is opened and left first, so the knock-out list is built after another
		// mode's list. Level 3, saved as -1 under its knock-out key, must show without the green
		// mark.
		Do("click RallyButton", "click BackButton", "click KnockOutButton");
		Assert.Equal(("Level 2 [green]", "Level 3"), (Labels()["Level2Heading"], Labels()["Level3Heading"]));
	}

	[Fact]
	public void FreshLevelFromFourOn_StripScrollsToItBeforeItOpens()
	{
		// Level 5 has just been unlocked after playing level 4. The strip first centres level 4 at
		// x = 512, half of the 1024-pixel screen, with level 5 still unmarked. After 300 frames it
		// has scrolled to level 5, marked it opened and selected it.
		LaunchSaved(Opened("LevelRank_", 2, 5).Append(("FreshLevelUnlocked", 5)).Append(("LastLevelPlayed", 4)).ToArray());
		Do("click RallyButton");
		Assert.Equal(512f, Obj("Level4").transform.position.x, 1);
		Assert.Equal("Level 5", Labels()["Level5Heading"]);
		Do("frames 300");
		Assert.Equal(512f, Obj("Level5").transform.position.x, 1);
		Assert.Equal("Level 5 [green]", Labels()["Level5Heading"]);
		Assert.Equal(5, PlayerPrefs.GetInt("SelectedLevel"));
	}

	[Fact]
	public void Picker_ScrollsToAFreshlyWonLevelAndOpensIt()
	{
		LaunchSaved(("GameType", 1), ("LevelRank_2", 0), ("FreshLevelUnlocked", 2), ("SelectedLevel", 1));
		// While the fresh unlock of level 2 is pending, a click on level 1 is ignored and the
		// scene stays LevelsManager. After 240 frames the picker is centred on level 2, its theme
		// is unlocked and the flag is cleared, so a click there opens LevelReview.
		Do("scene LevelsManager", "click LevelButton(Clone) 1");
		Assert.Equal("LevelsManager", Scene);
		Assert.Equal(1, MenuTests.Centred());
		Do("frames 240");
		Assert.Equal((2, "Theme2"), (MenuTests.Centred(), TextureOf("Theme")));
		Assert.False(Active("ThemeLock"));
		Assert.Equal(0, PlayerPrefs.GetInt("FreshLevelUnlocked"));
		Do("click LevelButton(Clone) 2");
		Assert.Equal("LevelReview", Scene);
	}

	[Fact]
	public void AdsRemoved_LaterLaunchShowsNoInterstitialNorRemoveAdsButtons_RewardedVideoStays()
	{
		Launch();
		// One interstitial is shown before ads are removed. After buying remove-ads and
		// relaunching, a second request shows nothing, so the count stays 1, while the rewarded
		// video still plays.
		JCBridge.LaunchAdInterstitial();
		Assert.Equal(1, Count("[ads] interstitial shown"));
		BillingService.PayForTests(true);
		Do("click RemoveAdsButtonLeft");

		Restart();
		Do("frames 400");
		JCBridge.LaunchAdInterstitial();
		Assert.Equal(1, Count("[ads] interstitial shown"));
		Assert.False(Active("RemoveAdsButtonLeft") || Active("MovingTextBg"));
		Do("click RallyButton");
		Assert.False(Active("RemoveAdsButton") || Active("MovingTextBg"));
		GoogleMobileAdsHandler.instance.ShowRewardVideoAd();
		Assert.Equal(1, Count("[ads] rewarded video shown"));
	}
}
