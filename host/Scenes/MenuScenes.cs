// Host scenes: the menu side (what the engine would load from the MainMenu and Help scene files).
// Layout: a screen-space canvas sits at the screen centre (512, 384) with scale 1, so a UI object's
// world position is its screen pixel position, which is what ButtonListener hit-tests the mouse against.
using UnityEngine;
using UnityEngine.UI;

public static partial class MenuScenes
{
	public const float ScreenW = 1024f, ScreenH = 768f;

	public static void Register()
	{
		EngineHost.RegisterScene("MainMenu", BuildMainMenu);
		EngineHost.RegisterScene("Help", BuildHelp);
		EngineHost.RegisterScene("LevelSelection", BuildLevelSelection);
		EngineHost.RegisterScene("LevelsManager", BuildLevelsManager);
		EngineHost.RegisterScene("DummyMaps", BuildDummyMaps);
		EngineHost.RegisterScene("LevelReview", BuildLevelReview);
		EngineHost.RegisterScene("Enemies", BuildEnemies);
	}

	// ---------------------------------------------------------------- shared pieces

	// A root UI object covering the screen, centred on it, so child local (x, y) is screen (512 + x, 384 + y).
	public static Transform Canvas(string name)
	{
		GameObject c = Build.UI(name, null, ScreenW / 2f, ScreenH / 2f, ScreenW, ScreenH);
		return c.transform;
	}

	public static GameObject MainCamera()
	{
		GameObject cam = Build.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 1, -10);
		Build.Add<Camera>(cam);
		Build.Add<AudioListener>(cam);
		return cam;
	}

	// A hand-rolled (ButtonListener) button: a UI object of size w x h with an Image, and a label child.
	public static T ListenerButton<T>(string name, Transform parent, float x, float y, float w, float h, string label) where T : ButtonListener
	{
		GameObject go = Build.UI(name, parent, x, y, w, h);
		Build.Add<Image>(go);
		T b = Build.Add<T>(go);
		if (label != null)
			Build.Label(name + "Label", go.transform, label);
		return b;
	}

	// A UI Button with a label child named NAME + "Label".
	public static Button LabelledButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, float x, float y, string label)
	{
		Button b = Build.UIButton(name, parent, onClick, x, y);
		Build.Label(name + "Label", b.transform, label);
		return b;
	}

	// A hidden full-screen loading panel with a spinner.
	public static Transform Loading(Transform parent, string name = "Loading")
	{
		GameObject loading = Build.UI(name, parent, 0, 0, ScreenW, ScreenH);
		Build.Add<RawImage>(loading);
		Build.Label(name + "Text", loading.transform, "Loading...", 0, -60);
		GameObject spinner = Build.UI(name + "Spinner", loading.transform, 0, 20, 64, 64);
		Build.Add<Image>(spinner);
		Build.Add<RotateCircle>(spinner);
		loading.SetActive(false);
		return loading.transform;
	}

	public static Texture[] Textures(string prefix, int count, int first = 1)
	{
		Texture[] t = new Texture[count];
		for (int i = 0; i < count; i++)
			t[i] = Build.Tex(prefix + (first + i));
		return t;
	}

	// ---------------------------------------------------------------- persistent services

	// Built with every MainMenu load; each class's own single-copy check keeps the first and destroys copies.
	static void BuildServices()
	{
		GameObject sound = Build.Obj("SoundBase");
		AudioSource source = Build.Add<AudioSource>(sound);
		source.playOnAwake = false;
		SoundBase sb = Build.Add<SoundBase>(sound);
		sb.audioSource = source;
		sb.click = Build.Clip("click");
		sb.checkpoint = Build.Clip("checkpoint");
		sb.fuelLow = Build.Clip("fuelLow");
		sb.menuMusic = Build.Clip("menuMusic");
		sb.gameplayMusics = new AudioClip[] { Build.Clip("gameplayMusic1"), Build.Clip("gameplayMusic2"), Build.Clip("gameplayMusic3") };
		sb.nitroLaunch = Build.Clip("nitroLaunch");
		sb.nitro = Build.Clip("nitro");
		sb.purchaseSuccessful = Build.Clip("purchaseSuccessful");
		sb.badgeHit = Build.Clip("badgeHit");
		sb.unlockLevel = Build.Clip("unlockLevel");
		sb.levelComplete = Build.Clip("levelComplete");
		sb.animateBadge = Build.Clip("animateBadge");
		sb.whooshSound = Build.Clip("whoosh");
		sb.tickSound = Build.Clip("tick");
		sb.bestStar = Build.Clip("bestStar");
		sb.countdown = Build.Clip("countdown");
		sb.goNow = Build.Clip("goNow");

		GameObject ads = Build.Obj("GoogleMobileAdsHandler");
		GoogleMobileAdsHandler gma = Build.Add<GoogleMobileAdsHandler>(ads);
		gma.bannerPos = GoogleMobileAdsHandler.BannerPos.LowerCenter;
		gma.INVOKE_REWARD_AD_TIME = 5;

		// InAppHandler keeps no copy check of its own: it rides on the PurchaseManager object, which does.
		GameObject purchases = Build.Obj("PurchaseManager");
		Build.Add<PurchaseManager>(purchases);
		Build.Add<InAppHandler>(purchases);

		// The remove-ads overlay: its own screen-space root, since AdsRemover keeps its object across loads.
		Transform remover = Canvas("AdsRemover");
		AdsRemover ar = Build.Add<AdsRemover>(remover.gameObject);
		GameObject blackBg = Build.UI("AdsBlackBg", remover, 0, 0, ScreenW, ScreenH);
		Build.Add<RawImage>(blackBg).color = new Color(0, 0, 0, 0.6f);
		blackBg.SetActive(false);
		ar.blackBg = blackBg.transform;
		ar.removeAdsButton = LabelledButton("RemoveAdsButton", remover, ar.removeAds, 430, 250, "Remove Ads").transform;
		ar.removeAdsButtonLeft = LabelledButton("RemoveAdsButtonLeft", remover, ar.removeAds, -430, 200, "Remove Ads").transform;
		GameObject strip = Build.UI("MovingTextBg", remover, 0, -360, ScreenW, 40);
		Build.Add<Image>(strip).color = new Color(0, 0, 0, 0.5f);
		MovingText mt = Build.Add<MovingText>(strip);
		mt.textLine1 = Build.Label("MovingText1", strip.transform, "Remove ads for a smooth ride!", 0, 0);
		mt.textLine2 = Build.Label("MovingText2", strip.transform, "Remove ads for a smooth ride!", 0, 0);
		mt.speed = 2f;
		ar.movingTextBg = strip.transform;

		GameObject live = Build.Obj("LiveScript");
		Build.Add<LiveScript>(live);
	}

	// ---------------------------------------------------------------- MainMenu

	// The ButtonListener buttons of the menu sit apart: flag top-left, share and restore on one row,
	// the flag picker's 4 x 4 grid below them; UI Buttons are invoked directly and may overlap.
	static void BuildMainMenu()
	{
		MainCamera();
		BuildServices();

		Transform canvas = Canvas("Canvas");
		AkcanvasScaler scaler = Build.Add<AkcanvasScaler>(canvas.gameObject);
		scaler.UI_SCALE_MODE = AkcanvasScaler.UiScaleMode.MatchWidth;
		scaler.referenceResolution = new Vector2(ScreenW, ScreenH);

		GameObject title = Build.UI("Title", canvas, 0, 280, 500, 80);
		Image titleImage = Build.Add<Image>(title);
		MainMenu menu = Build.Add<MainMenu>(title);
		menu.title = titleImage;
		menu.deletePrefs = false;
		menu.unlockAllCars = false;
		menu.unlockAllLevels = false;
		menu.inAppsEnabled = true;

		Build.Label("NameLabel", canvas, "Your Name:", -200, 170);
		GameObject nameField = Build.UI("NameField", canvas, 50, 170, 250, 40);
		Build.Add<Image>(nameField);
		InputField field = Build.Add<InputField>(nameField);

		Text blink = Build.Label("ChooseModeText", canvas, "Choose a race mode", 0, 120);
		Build.Add<BlinkText>(blink.gameObject).interval = 0.5f;

		GameObject record = Build.UI("RecordLabel", canvas, 400, 250, 160, 30);
		Build.Add<Text>(record);
		Build.Add<AkLabelUpdater>(record).number = 1;

		// GUIEvents and its buttons.
		GameObject guiObj = Build.UI("GUIEvents", canvas, 0, 0, 10, 10);
		GUIEvents gui = Build.Add<GUIEvents>(guiObj);
		gui.playerNameField = field;
		gui.smashNCrashToUnlock = 5;
		gui.policeCrashToUnlock = 5;
		gui.unlockLevels = false;

		LabelledButton("RallyButton", canvas, gui.PlayRally, -400, 50, "Rally Race");
		LabelledButton("KnockOutButton", canvas, gui.PlayKnockOut, -200, 50, "Knock-Out");
		gui.policeCrashButton = LockedModeButton("PoliceChaseButton", canvas, gui.PlayHP, 0, 50, "Police Chase");
		gui.smashNCrashButton = LockedModeButton("SmashCrashButton", canvas, gui.PlaySmashAndCrash, 200, 50, "Smash & Crash");
		gui.driftButton = (RectTransform)LabelledButton("DriftButton", canvas, gui.PlayDrift, 400, 50, "Drift").transform;

		LabelledButton("HelpButton", canvas, gui.GoToHelp, -400, -60, "Help");
		Button rate = LabelledButton("RateUsButton", canvas, null, -200, -60, "Rate Us");
		RateUs_Invoke rateUs = Build.Add<RateUs_Invoke>(rate.gameObject);
		rateUs.rateus_url = "https://example.com/rate";
		rate.onClick.AddListener(rateUs.OpenRateUsURL);
		Button more = LabelledButton("MoreAppsButton", canvas, null, 0, -60, "More Apps");
		MoreApps_Invoke moreApps = Build.Add<MoreApps_Invoke>(more.gameObject);
		moreApps.moreApps_url = "https://example.com/more";
		more.onClick.AddListener(moreApps.OpenMoreAppsURL);
		ListenerButton<Share_Invoke>("ShareButton", canvas, 200, -60, 160, 40, "Share");
		ListenerButton<ButtonResponder>("RestoreButton", canvas, 400, -60, 160, 40, "Restore").buttonNumber = 6;

		// Flag button 0 and its picker of 16 (button n picks flag n).
		Texture[] flags = Textures("Flag", 16);
		GameObject flagObj = Build.UI("FlagButton", canvas, -420, 300, 80, 50);
		Build.Add<RawImage>(flagObj);
		ButtonResponderFlag flag0 = Build.Add<ButtonResponderFlag>(flagObj);
		flag0.buttonNumber = 0;
		flag0.flagImages = flags;
		GameObject picker = Build.UI("FlagPicker", canvas, 0, -260, 420, 260);
		Build.Add<Image>(picker);
		for (int i = 1; i <= 16; i++)
		{
			int col = (i - 1) % 4, row = (i - 1) / 4;
			GameObject f = Build.UI("Flag" + i, picker.transform, -150 + col * 100, 90 - row * 60, 80, 50);
			Build.Add<RawImage>(f).texture = flags[i - 1];
			ButtonResponderFlag fb = Build.Add<ButtonResponderFlag>(f);
			fb.buttonNumber = i;
			fb.flagImages = flags;
			fb.flagSelector = picker.transform;
		}
		flag0.flagSelector = picker.transform;
		picker.SetActive(false);

		// The mode alert: a backdrop RawImage whose child is the alert (text first, buy button, close last).
		GameObject alertBg = Build.UI("AlertBg", canvas, 0, 0, ScreenW, ScreenH);
		RawImage alertBgImage = Build.Add<RawImage>(alertBg);
		alertBgImage.color = new Color(0, 0, 0, 0.5f);
		alertBgImage.enabled = false;
		GameObject alert = Build.UI("LockAlert", alertBg.transform, 0, 0, 400, 160);
		Build.Add<Image>(alert);
		Build.Label("LockAlertText", alert.transform, "", 0, 30);
		// The buy button's inspector argument: in-app product 5, the mode unlock
		// (1 is remove ads, 1-4 the coin packs); GUIEvents sends the mode itself as the request.
		LabelledButton("BuyModeButton", alert.transform, () => gui.UnlockGameMode(5), -80, -40, "Buy");
		LabelledButton("AlertCloseButton", alert.transform, gui.DisableUnlockAlert, 80, -40, "OK");
		alert.SetActive(false);
		gui.levelLockAlert = (RectTransform)alert.transform;

		gui.loading = Loading(canvas);
		GameObject purchaseBg = Build.UI("PurchaseBg", canvas, 0, 0, ScreenW, ScreenH);
		Build.Add<RawImage>(purchaseBg).color = new Color(0, 0, 0, 0.7f);
		Build.Label("PurchaseText", purchaseBg.transform, "Please wait...");
		purchaseBg.SetActive(false);
		gui.purchaseBg = purchaseBg.transform;
	}

	// A mode button whose child 0 is its lock overlay.
	static RectTransform LockedModeButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, float x, float y, string label)
	{
		Button b = Build.UIButton(name, parent, onClick, x, y);
		GameObject lockObj = Build.UI(name.Replace("Button", "") + "Lock", b.transform, 0, 0, 160, 40);
		Build.Add<Text>(lockObj).text = "LOCKED";
		Build.Label(name + "Label", b.transform, label);
		return (RectTransform)b.transform;
	}

	// ---------------------------------------------------------------- Help

	static void BuildHelp()
	{
		MainCamera();
		Transform canvas = Canvas("Canvas");
		GameObject guiObj = Build.UI("GUIEvents", canvas, 0, 0, 10, 10);
		GUIEvents gui = Build.Add<GUIEvents>(guiObj);
		Build.Label("HelpHeading", canvas, "How to play", 0, 300);
		Build.Label("HelpText", canvas,
			"Up arrow or accelerate button to speed up, left and right to steer.\n" +
			"Nitro boosts, Jump leaps, pick up coins, fuel and nitro on the road.\n" +
			"Finish in the top three to unlock the next level.", 0, 100);
		LabelledButton("BackButton", canvas, gui.GoToMainMenu, -400, 300, "Back");
		gui.loading = Loading(canvas);
	}
}
