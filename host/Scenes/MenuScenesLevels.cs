// Host scenes: the level pickers and the review (what the engine would load from the LevelSelection,
// LevelsManager, DummyMaps and LevelReview scene files).
using UnityEngine;
using UnityEngine.UI;

public static partial class MenuScenes
{
	public const int Levels = 30;
	// LevelSelection's strip: level n's button sits at screen x = LevelX0 + (n - 1) * LevelSpacing, so
	// levels 1 to 3 are on screen and LevelSelection centres a later one by moving the strip.
	public const float LevelX0 = 212f, LevelSpacing = 300f;

	// ---------------------------------------------------------------- LevelSelection

	// ButtonListener rows: top bar (y 704), level strip (y 384), shop row (y 104); they never overlap.
	static void BuildLevelSelection()
	{
		MainCamera();
		Transform canvas = Canvas("Canvas");

		GameObject selObj = Build.UI("LevelSelection", canvas, 0, 0, ScreenW, ScreenH);
		Build.Add<ScrollRect>(selObj);
		LevelSelection sel = Build.Add<LevelSelection>(selObj);
		sel.heading = Build.Label("Heading", selObj.transform, "", 0, 250);
		// The strip's world x is 0, so a button's world x is its place on the strip.
		GameObject strip = Build.UI("Levels", selObj.transform, -ScreenW / 2f, 0, Levels * LevelSpacing, 200);
		sel.scrollRect = strip.transform;
		sel.badgeImages = new Texture[] { Build.Tex("BadgeUnlocked"), Build.Tex("Badge1st"), Build.Tex("Badge2nd"), Build.Tex("Badge3rd") };
		Texture lockTexture = Build.Tex("Lock");
		for (int n = 1; n <= Levels; n++)
		{
			GameObject b = Build.UI("Level" + n, strip.transform, LevelX0 + (n - 1) * LevelSpacing, 0, 220, 180);
			Build.Add<Image>(b);
			ButtonResponderLevel level = Build.Add<ButtonResponderLevel>(b);
			level.buttonNumber = n;
			GameObject locked = Build.UI("Level" + n + "Lock", b.transform, 0, 0, 64, 64);
			Build.Add<RawImage>(locked).texture = lockTexture;
			level.lockedSet = locked.transform;
			level.unlockedSet = Build.UI("Level" + n + "Open", b.transform, 0, 0, 200, 160).transform;
			level.headingLabel = Build.Label("Level" + n + "Heading", b.transform, "Level " + n, 0, 70);
			level.watchVideoButton = LabelledButton("Level" + n + "WatchVideo", b.transform, level.WatchVideoAd, 0, -70, "Watch video to unlock");
		}

		// The alert: text child 0 and a close button.
		GameObject alert = Build.UI("LevelAlert", selObj.transform, 0, 120, 360, 120);
		Build.Add<Image>(alert);
		Build.Label("LevelAlertText", alert.transform, "", 0, 20);
		LabelledButton("LevelAlertClose", alert.transform, sel.DisableHelpAlert, 0, -35, "OK");
		sel.alert = (RectTransform)alert.transform;

		Transform loading = Loading(selObj.transform);
		sel.loading = loading;
		sel.loadingImage = loading.GetComponent<RawImage>();
		GameObject next = Build.UI("NextLevelLoading", loading, 0, 0, 200, 100);
		sel.nextLevelLoadingImage = Build.Add<RawImage>(next);

		LabelledButton("BackButton", canvas, sel.LoadFirstScene, 430, 320, "Back");
		ListenerButton<ButtonResponder>("HomeButton", canvas, -440, 320, 100, 50, "Home").buttonNumber = 2;
		ListenerButton<ButtonResponder>("ReloadLevelsButton", canvas, -320, 320, 100, 50, "Levels").buttonNumber = 5;

		BuildShop(canvas);

		GameObject reward = Build.UI("VehicleRewardVideo", canvas, 0, 0, 10, 10);
		Build.Add<VehicleRewardVidoHandler>(reward);
	}

	// The shop panel: coin packs 1-4 and remove ads (ButtonResponder_Shop 1-5), total coins, purchase overlay.
	static void BuildShop(Transform canvas)
	{
		GameObject shopObj = Build.UI("Shop", canvas, 0, -250, ScreenW, 140);
		Build.Add<Image>(shopObj);
		Shop shop = Build.Add<Shop>(shopObj);
		Build.Label("ShopHeading", shopObj.transform, "Coin Shop", -400, 45);
		Build.Label("TotalCoinsHeading", shopObj.transform, "Coins:", 250, 45);
		shop.totalCoinsLabels = Build.Label("TotalCoins", shopObj.transform, "0", 350, 45);
		shop.coinsLabels = new Text[4];
		for (int n = 1; n <= 4; n++)
		{
			ButtonResponder_Shop pack = ListenerButton<ButtonResponder_Shop>("BuyPack" + n, shopObj.transform, -380 + (n - 1) * 180, -30, 150, 60, null);
			pack.buttonNumber = n;
			shop.coinsLabels[n - 1] = Build.Label("Pack" + n + "Coins", pack.transform, "");
		}
		ListenerButton<ButtonResponder_Shop>("ShopRemoveAds", shopObj.transform, 360, -30, 150, 60, "Remove Ads").buttonNumber = 5;
		GameObject bg = Build.UI("ShopPurchaseBg", canvas, 0, 0, ScreenW, ScreenH);
		Build.Add<RawImage>(bg).color = new Color(0, 0, 0, 0.7f);
		Build.Label("ShopPurchaseText", bg.transform, "Please wait...");
		shop.purchaseBg = bg.transform;
	}

	// ---------------------------------------------------------------- LevelsManager

	// The swipe picker: the strip (LevelsManager) holds only the level buttons it makes from the prefab,
	// 600 px apart; the centred one is at screen x 512.
	static void BuildLevelsManager()
	{
		MainCamera();
		Transform canvas = Canvas("Canvas");

		GameObject themeObj = Build.UI("Theme", canvas, 0, 0, ScreenW, ScreenH);
		RawImage theme = Build.Add<RawImage>(themeObj);
		GameObject lockObj = Build.UI("ThemeLock", canvas, 0, 0, 128, 128);
		RawImage themeLock = Build.Add<RawImage>(lockObj);
		Build.Label("ThemeLockText", lockObj.transform, "LOCKED", 0, -80);
		Text heading = Build.Label("Heading", canvas, "", 0, 300);

		// Prefabs: a level button (map icon child) and a fading label.
		GameObject button = Build.Prefab(Build.UI("LevelButton", null, 0, 0, 400, 300));
		Build.Add<Image>(button);
		ButtonResponderLevels levels = Build.Add<ButtonResponderLevels>(button);
		GameObject icon = Build.UI("MapIcon", button.transform, 0, 0, 360, 240);
		levels.mapIcon = Build.Add<RawImage>(icon);
		GameObject fade = Build.Prefab(Build.UI("LockedLabel", null, 0, 0, 200, 40));
		Build.Add<Text>(fade).text = "Locked!";
		Build.Add<UIFadeOut>(fade).shouldScale = true;

		GameObject stripObj = Build.UI("LevelStrip", canvas, 0, -20, 600, 300);
		LevelsManager lm = Build.Add<LevelsManager>(stripObj);
		lm.lockTexture = Build.Tex("Lock");
		lm.theme = theme;
		lm.themeLock = themeLock;
		lm.heading = heading;
		lm.themeTextures = Textures("Theme", Levels);
		lm.mapTextures = Textures("Map", Levels);
		lm.badgeTextures = new Texture[] { Build.Tex("BadgeUnlocked"), Build.Tex("Badge1st"), Build.Tex("Badge2nd"), Build.Tex("Badge3rd") };
		lm.mapBgTexture = Build.Tex("MapBg");
		lm.mapBgColor = Color.white;
		lm.levelButtonPrefab = (RectTransform)button.transform;
		lm.fadeLabelPrefab = (RectTransform)fade.transform;
		lm.borderColors = new Color[] { Color.yellow, Color.red, Color.blue, Color.green };
		lm.loadingBg = Loading(canvas, "LoadingBg");
	}

	// ---------------------------------------------------------------- DummyMaps

	// Eight quick map buttons in two rows of four.
	static void BuildDummyMaps()
	{
		MainCamera();
		Transform canvas = Canvas("Canvas");
		Build.Label("DummyMapsHeading", canvas, "Pick a map", 0, 300);
		for (int n = 1; n <= 8; n++)
		{
			int col = (n - 1) % 4, row = (n - 1) / 4;
			ListenerButton<ButtonResponderDummyMaps>("Map" + n, canvas, -360 + col * 240, 100 - row * 240, 200, 160, "Map " + n).buttonNumber = n;
		}
	}

	// ---------------------------------------------------------------- LevelReview

	// 16 rows in two columns of eight: flag and name; row 16 is the player's.
	static void BuildLevelReview()
	{
		MainCamera();
		Transform canvas = Canvas("Canvas");
		GameObject reviewObj = Build.UI("LevelReview", canvas, 0, 0, ScreenW, ScreenH);
		LevelReview review = Build.Add<LevelReview>(reviewObj);
		GameObject picture = Build.UI("LevelPicture", reviewObj.transform, 0, 250, 300, 150);
		review.rwLevelDisplay = Build.Add<RawImage>(picture);
		review.levelImages = Textures("LevelImage", Levels);
		review.levelNameLabel = Build.Label("LevelName", reviewObj.transform, "", 0, 150);
		review.flagImages = Textures("Flag", 16);
		review.imgStrips = new Image[16];
		review.rwFlags = new RawImage[16];
		review.playerNameLabels = new Text[16];
		for (int i = 0; i < 16; i++)
		{
			int col = i / 8, row = i % 8;
			GameObject strip = Build.UI("Row" + (i + 1), reviewObj.transform, -240 + col * 480, 100 - row * 40, 440, 36);
			review.imgStrips[i] = Build.Add<Image>(strip);
			GameObject flag = Build.UI("Row" + (i + 1) + "Flag", strip.transform, -180, 0, 48, 30);
			review.rwFlags[i] = Build.Add<RawImage>(flag);
			review.playerNameLabels[i] = Build.Label("Name" + (i + 1), strip.transform, "", 40, 0);
		}
		LabelledButton("StartButton", canvas, review.StartGame, 400, -320, "Start");
		LabelledButton("BackButton", canvas, review.GoToLevels, -400, -320, "Back");
		review.loading = Loading(canvas);
	}
}
