// Host race scenes: GamePlay (the race) and ThemeHolder_1..30 (each level's theme, loaded additively by GamePlay).
// The builders only make the objects and inspector values a scene file would hold; the race rules are the game's.
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

public static partial class RaceScenes
{
	public const int Levels = 30;
	public const int Themes = 5;
	static readonly string[] themeNames = { "City", "Desert", "Snow", "Forest", "Night" };

	public static void Register()
	{
		EngineHost.RegisterScene("GamePlay", BuildGamePlay);
		for (int level = 1; level <= Levels; level++)
		{
			int n = level;
			EngineHost.RegisterScene("ThemeHolder_" + n, () => BuildThemeHolder(n));
		}
	}

	// The theme a level uses: five looks, taken in turn.
	public static int ThemeOf(int level)
	{
		return (level - 1) % Themes;
	}

	// ---- GamePlay ----

	static void BuildGamePlay()
	{
		// The camera comes first, so GamePlay wakes (and loads the theme) before the rest.
		GameObject camObj = Build.Obj("Main Camera");
		camObj.tag = "MainCamera";
		camObj.transform.position = new Vector3(0, 4.5f, -9f);
		camObj.transform.rotation = Quaternion.Euler(12f, 0, 0);
		Camera cam = camObj.AddComponent<Camera>();
		cam.fieldOfView = 40f;
		AudioListener listener = camObj.AddComponent<AudioListener>();
		camObj.AddComponent<CurvedWorld_Controller>();
		GamePlay gp = camObj.AddComponent<GamePlay>();

		GameObject light = Build.Obj("Directional Light");
		light.transform.rotation = Quaternion.Euler(50f, 0, 0);

		Player player = BuildPlayer();
		GameObject world = BuildWorld(gp);
		GameObject ranks = Build.Obj("RankPalletsManager");
		ranks.AddComponent<RankPalletsManager>();

		Transform[] opponents = new Transform[8];
		for (int i = 0; i < opponents.Length; i++)
			opponents[i] = BuildOpponentPrefab(i).transform;

		Hud hud = BuildHud(gp, listener);
		BuildGameOverCanvas();

		// GamePlay's inspector values.
		gp.isRemote = false;
		gp.animateCamera = true;
		gp.rotateCamera = true;
		// 15 rivals (lap races hand them the 15 names picked for the review); chase and smash
		// replace the count and the laps in Start. Knock-out has eight checkpoints a lap, so
		// all 15 rivals can go out over its two laps.
		gp.totalOpponents = 15;
		gp.totalLaps = 2;
		gp.totalCheckpoints = 8;
		gp.colors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow, Color.white };
		gp.colorNames = new string[] { "Red", "Blue", "Green", "Yellow", "White" };
		gp.gamePlayCanvases = new Transform[] { hud.canvas };
		gp.gameOverCanvas = gameOverCanvas;
		gp.directionalLight = light.transform;
		gp.popUpLabel = hud.popUpLabel;
		gp.positionPopUpLabel = hud.positionPopUpLabel;
		gp.lapPopUpLabel = hud.lapPopUpLabel;
		gp.positionAlert = hud.positionAlert;
		gp.positionAlertBg = hud.positionAlertBg;
		gp.opponentBackPointer = world.transform.Find("OpponentBackPointer");
		gp.targetIndicator = hud.targetIndicator;
		gp.targetIndicators = new Texture[] { Build.Tex("TargetOn"), Build.Tex("TargetOff") };
		gp.whiteAlertBg = hud.whiteAlertBg;
		gp.roadPrefabs = new Transform[0];
		gp.skyTextures = new Texture[Themes];
		for (int i = 0; i < Themes; i++)
			gp.skyTextures[i] = Build.Tex("Sky_" + themeNames[i]);
		gp.playerPrefab = player.transform;
		gp.opponentPrefabs = opponents;
		gp.signBoardPrefab = BuildSignBoardPrefab();
		gp.checkpointPrefab = BuildCheckpointPrefab();
		gp.koLabelPrefab = BuildKOLabelPrefab();
		gp.pointer = world.transform.Find("Pointer");
		gp.rankLineParent = hud.rankLineParent;
		gp.rankLine = BuildRankLinePrefab();
		gp.rankDot = BuildRankDotPrefab();
		gp.lapArch = world.transform.Find("LapArch");
		gp.startArch = gp.lapArch.Find("StartArch");
		gp.finishArch = gp.lapArch.Find("FinishArch");
		gp.skyMaterial = skyMaterial;
		gp.winEffect = BuildEffectPrefab("WinEffect");
		// The road's edges (rails); the four starting lanes are at x -15.5, -5.5, 4.5 and 14.5.
		gp.minX = -17f;
		gp.maxX = 17f;
		gp.helpAlert = hud.helpAlert;
		gp.instructions = new Texture[] { Build.Tex("SmashHelp"), Build.Tex("ChaseHelp") };
		gp.zoomInSpeed = 3f;
		gp.zoomOutSpeed = 5f;
		gp.initFOV = 40f;
		gp.targetFOV = 35f;
	}

	static Material skyMaterial;
	static Transform gameOverCanvas;
	static Transform signalLights;

	// The world around the road: the lap arch with its start and finish arches and props, the
	// start signal, the sky dome, the minimap pointer above the car ahead, and the chase pointer.
	static GameObject BuildWorld(GamePlay gp)
	{
		GameObject world = Build.Obj("World");
		skyMaterial = Build.Mat("Sky");
		GameObject sky = Build.Obj("SkyDome", world.transform);
		sky.transform.localPosition = new Vector3(0, 0, 600f);
		sky.AddComponent<MeshRenderer>().sharedMaterial = skyMaterial;

		GameObject arch = Build.Obj("LapArch", world.transform);
		arch.transform.position = Vector3.zero;
		Mesh("StartArch", arch.transform, new Vector3(0, 6f, 0), "ArchStart");
		GameObject finish = Mesh("FinishArch", arch.transform, new Vector3(0, 6f, 0), "ArchFinish");
		finish.SetActive(false);
		GameObject balloon = Mesh("ArchBalloon", arch.transform, new Vector3(-19f, 10f, 0), "Balloon");
		balloon.AddComponent<RotateContinuousBy>().rotation = new Vector3(0, 2f, 0);
		GameObject fan = Mesh("ArchFan", arch.transform, new Vector3(19f, 10f, 0), "Fan");
		RotateFan rf = fan.AddComponent<RotateFan>();
		rf.Y = 0;
		rf.Z = 6;

		// The start lights: CountDown turns them green at GO and then removes them.
		signalLights = Mesh("SignalLights", world.transform, new Vector3(0, 8f, 12f), "Signal").transform;

		GameObject pointer = Mesh("Pointer", world.transform, new Vector3(0, -50f, 0), "Pointer");
		pointer.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		Mesh("OpponentBackPointer", world.transform, new Vector3(0, 1.5f, 4f), "BackPointer");
		return world;
	}

	// ---- small makers ----

	// A 3D object with a MeshRenderer and its own placeholder material.
	static GameObject Mesh(string name, Transform parent, Vector3 localPos, string material)
	{
		GameObject go = Build.Obj(name, parent);
		go.transform.localPosition = localPos;
		go.AddComponent<MeshRenderer>().sharedMaterial = Build.Mat(material);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.center = center;
		return b;
	}

	static Image Img(string name, Transform parent, float x, float y, float w, float h)
	{
		return Build.UI(name, parent, x, y, w, h).AddComponent<Image>();
	}

	static RawImage Raw(string name, Transform parent, float x, float y, float w, float h)
	{
		return Build.UI(name, parent, x, y, w, h).AddComponent<RawImage>();
	}

	// A ButtonListener button: an image with a size, so the mouse hits it at its screen position.
	static T Listener<T>(string name, Transform parent, float x, float y, float w, float h) where T : ButtonListener
	{
		GameObject go = Build.UI(name, parent, x, y, w, h);
		go.AddComponent<Image>();
		T b = go.AddComponent<T>();
		b.heldColor = new Color(0.8f, 0.8f, 0.8f, 1f);
		return b;
	}

	static GameObject Prefab(GameObject go)
	{
		return Build.Prefab(go);
	}

	static Transform BuildEffectPrefab(string name)
	{
		GameObject fx = Build.Obj(name);
		fx.AddComponent<MeshRenderer>().sharedMaterial = Build.Mat(name);
		return Prefab(fx).transform;
	}
}
