// Host race scenes: the race HUD (labels, bars, countdown, minimap, controls, pause, help and crash alerts).
// The canvas sits at the screen centre with scale 1, so a child's world position is its screen pixel:
// local (x, y) is screen (512 + x, 384 + y), where the ButtonListener buttons are hit by the mouse.
using UnityEngine;
using UnityEngine.UI;

public static partial class RaceScenes
{
	class Hud
	{
		public Transform canvas;
		public Text popUpLabel, positionPopUpLabel, lapPopUpLabel;
		public Image positionAlert, positionAlertBg, targetIndicator, whiteAlertBg, rankLineParent;
		public RectTransform helpAlert;
	}

	static Hud BuildHud(GamePlay gp, AudioListener listener)
	{
		Hud hud = new Hud();
		GameObject canvas = Build.UI("GamePlayCanvas", null, 512, 384, 1024, 768);
		Transform c = canvas.transform;
		hud.canvas = c;

		// Race labels, each an AkTextUpdater by number.
		HudLabel("DistanceLabel", c, 1, -330, 340);
		HudLabel("RankLabel", c, 2, 380, 250).fontSize = 48;
		Text lap = HudLabel("LapLabel", c, 3, 380, 200);
		lap.gameObject.AddComponent<Gradient>();
		lap.gameObject.AddComponent<Outline>();
		HudLabel("RankSuffixLabel", c, 4, 420, 262);
		HudLabel("SpeedLabel", c, 5, 0, -340);
		HudLabel("TimeLabel", c, 6, 0, 340);
		HudLabel("NitroCountLabel", c, 7, 250, -180);
		HudLabel("RankTotalLabel", c, 8, 450, 250);

		// Fuel and health bars (their meters are hidden in chase and smash), and the damage meter.
		GameObject fuelMeter = Build.UI("FuelMeter", c, -150, 340, 160, 20);
		fuelMeter.AddComponent<Image>().color = Color.black;
		fuelMeter.AddComponent<AkBarUpdater>();
		Image fuel = Img("FuelFill", fuelMeter.transform, 0, 0, 156, 16);
		fuel.color = Color.yellow;
		fuel.gameObject.AddComponent<FuelBar>();
		GameObject healthMeter = Build.UI("HealthMeter", c, -150, 310, 160, 20);
		healthMeter.AddComponent<Image>().color = Color.black;
		Image health = Img("HealthFill", healthMeter.transform, 0, 0, 156, 16);
		health.color = Color.green;
		health.gameObject.AddComponent<HealthBar>();
		Image damage = Img("DamageMeter", c, 150, 340, 160, 16);
		damage.color = Color.green;
		damage.gameObject.AddComponent<HealthUI>()._color = Color.red;

		// The start countdown with its signal lights.
		Text count = Build.Label("CountDownLabel", c, "", 0, 100);
		count.fontSize = 80;
		count.gameObject.AddComponent<Gradient>();
		CountDown cd = count.gameObject.AddComponent<CountDown>();
		cd.interval = 0.5f;
		cd.maxValue = 3;
		cd.signal = signalLights;

		// Pop-up labels and alerts.
		hud.popUpLabel = Build.Label("PopUpLabel", c, "", 0, 160);
		hud.popUpLabel.fontSize = 36;
		hud.positionPopUpLabel = Build.Label("PositionPopUpLabel", c, "", 0, 60);
		hud.positionPopUpLabel.fontSize = 60;
		hud.lapPopUpLabel = Build.Label("LapPopUpLabel", c, "", 0, 220);
		hud.lapPopUpLabel.fontSize = 40;
		hud.lapPopUpLabel.gameObject.AddComponent<Gradient>();
		hud.lapPopUpLabel.gameObject.AddComponent<Outline>();
		hud.lapPopUpLabel.gameObject.SetActive(false);
		hud.positionAlertBg = Img("PositionAlertBg", c, 400, 250, 170, 90);
		hud.positionAlertBg.color = new Color(1, 0, 0, 0.5f);
		hud.positionAlertBg.enabled = false;
		hud.positionAlert = Img("PositionAlert", c, 400, 250, 150, 80);
		hud.positionAlert.color = Color.red;
		hud.positionAlert.enabled = false;
		hud.targetIndicator = Img("TargetIndicator", c, 0, 300, 200, 24);
		Image inner = Img("TargetIndicatorFill", hud.targetIndicator.transform, 0, 0, 196, 20);
		inner.color = Color.red;
		hud.whiteAlertBg = Img("WhiteAlertBg", c, 0, 0, 1024, 768);
		hud.whiteAlertBg.color = new Color(1, 1, 1, 0.6f);
		hud.rankLineParent = Img("RankLineParent", c, 490, 0, 6, 600);
		hud.rankLineParent.color = Color.grey;

		BuildMiniMap(c);
		BuildControls(c, gp);
		BuildPause(c, listener);
		hud.helpAlert = BuildHelp(c, gp);
		BuildCrashedAlert(c);
		return hud;
	}

	static Text HudLabel(string name, Transform parent, int number, float x, float y)
	{
		Text t = Build.Label(name, parent, "", x, y);
		t.fontSize = 24;
		t.gameObject.AddComponent<AkTextUpdater>().number = number;
		return t;
	}

	// The on-screen controls: 1 accelerate, 2 right, 3 left (2 and 3 hide with tilt steering),
	// 4 nitro, 5 change skin, 6 jump (4 and 6 move to y -240 with tilt). Each has a held texture.
	static void BuildControls(Transform c, GamePlay gp)
	{
		Control("AccelerateButton", c, 1, 400, -280, 120, 120);
		Control("RightButton", c, 2, -300, -280, 110, 110);
		Control("LeftButton", c, 3, -440, -280, 110, 110);
		Control("NitroButton", c, 4, 250, -260, 100, 100);
		Control("SkinButton", c, 5, -460, 120, 80, 80);
		Control("JumpButton", c, 6, 100, -260, 100, 100);
	}

	static void Control(string name, Transform c, int number, float x, float y, float w, float h)
	{
		ButtonResponder_Controls b = Listener<ButtonResponder_Controls>(name, c, x, y, w, h);
		b.buttonNumber = number;
		b.scaleOnHold = true;
		b.heldTexture = Build.Tex(name + "Held");
	}

	// The pause button and the pause menu it shows (resume, restart, level selection).
	static void BuildPause(Transform c, AudioListener listener)
	{
		ButtonResponderPause pause = Listener<ButtonResponderPause>("PauseButton", c, 460, 320, 80, 80);
		GameObject menu = Build.UI("PauseMenu", c, 0, 0, 1024, 768);
		menu.AddComponent<Image>().color = new Color(0, 0, 0, 0.7f);
		GameObject box = Build.UI("PauseAlert", menu.transform, 0, 0, 400, 360);
		box.AddComponent<Image>();
		Build.Label("PausedLabel", box.transform, "Paused", 0, 130);
		ButtonResponderResume resume = Listener<ButtonResponderResume>("ResumeButton", box.transform, 0, 50, 240, 60);
		Listener<ButtonResponder>("PauseRestartButton", box.transform, 0, -30, 240, 60).buttonNumber = 3;
		Listener<ButtonResponder>("PauseLevelsButton", box.transform, 0, -110, 240, 60).buttonNumber = 4;
		menu.SetActive(false);

		pause.pauseAlert = box.transform;
		pause.blackBg = menu.transform;
		pause.appear = Build.Clip("Appear");
		pause.audioListener = listener;
		resume.pauseAlert = box.transform;
		resume.blackBg = menu.transform;
		resume.audioListener = listener;
	}

	// The help button, and the help pop-up that chase and smash show on their first levels: the
	// instruction picture and text first (GamePlay fills them), then Resume and Don't show again.
	static RectTransform BuildHelp(Transform c, GamePlay gp)
	{
		Build.UIButton("HelpButton", c, gp.Help, -460, 40);
		GameObject alert = Build.UI("HelpAlert", c, 0, 0, 640, 420);
		alert.AddComponent<Image>();
		Raw("HelpInstruction", alert.transform, 0, 80, 300, 160);
		Text text = Build.Label("HelpText", alert.transform, "", 0, -40);
		text.fontSize = 20;
		Build.UIButton("HelpResumeButton", alert.transform, gp.Resume, -120, -160);
		Build.UIButton("DontShowAgainButton", alert.transform, gp.DontshowAgain, 120, -160);
		return (RectTransform)alert.transform;
	}

	// The crash alert (side rail or opponent hit): resume, restart or back to the levels.
	static void BuildCrashedAlert(Transform c)
	{
		GameObject holder = Build.UI("CrashedAlert", c, 0, 0, 10, 10);
		CrashedAlert crashed = holder.AddComponent<CrashedAlert>();
		GameObject panel = Build.UI("CrashPanel", holder.transform, 0, 0, 500, 360);
		panel.AddComponent<Image>();
		Build.Label("CrashLabel", panel.transform, "Crashed!", 0, 120);
		Build.UIButton("CrashResumeButton", panel.transform, crashed.ResumeGame, 0, 40);
		Build.UIButton("CrashRestartButton", panel.transform, crashed.RestartGame, 0, -30);
		Build.UIButton("CrashLevelsButton", panel.transform, crashed.LevelSelection, 0, -100);
		crashed.crashAlert = panel;
	}
}
