// Host race scenes: the player's car, the opponent prefabs and the track prefabs (sign board, checkpoint, pickups).
using UnityEngine;
using UnityEngine.UI;

public static partial class RaceScenes
{
	// The player's car, in the scene (its Awake makes it GamePlay.player). Speeds are units per frame.
	static Player BuildPlayer()
	{
		GameObject root = Build.Obj("Player");
		root.tag = "Player";
		root.transform.position = Vector3.zero;
		Player p = root.AddComponent<Player>();
		Box(root, new Vector3(1.2f, 2f, 3.2f), new Vector3(0, 1f, 0));

		Build.Obj("CameraParent", root.transform);
		GameObject wheels = Build.Obj("Wheels", root.transform);
		Mesh("FrontWheel", wheels.transform, new Vector3(0, 0.5f, 1.4f), "Wheel");
		Mesh("BackWheel", wheels.transform, new Vector3(0, 0.5f, -1.4f), "Wheel");
		Mesh("Body", root.transform, new Vector3(0, 1f, 0), "PlayerBody");
		GameObject rider = Mesh("Rider", root.transform, new Vector3(0, 1.6f, -0.2f), "PlayerRider");
		GameObject cap = Mesh("Cap", rider.transform, new Vector3(0, 0.8f, 0), "PlayerCap");
		RiderAnimation(rider);
		AnimationHandling ah = rider.AddComponent<AnimationHandling>();
		ah.ridingAnimation = true;
		ah.leftRightAnimation = false;
		rider.AddComponent<AnimationPlaying>();

		p.wheelsParent = wheels.transform;
		p.maxSpeed = 2f;
		p.acceleration = 0.02f;
		p.plrBodyTexture = new Texture[] { Build.Tex("Suit_1"), Build.Tex("Suit_2"), Build.Tex("Suit_3"), Build.Tex("Suit_4") };
		p.plrRenderer = rider.GetComponent<MeshRenderer>();
		p.plrCapRenderer = cap.GetComponent<MeshRenderer>();
		return p;
	}

	// The rider's clips: riding and standing loop, the jump plays once, the leans are posed by time.
	static Animation RiderAnimation(GameObject go)
	{
		Animation anim = go.AddComponent<Animation>();
		string[] names = { "STANDING", "RIDING", "JUMP", "LEFT", "RIGHT" };
		foreach (string n in names)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = n;
			clip.length = n == "JUMP" ? 1.2f : 1f;
			clip.wrapMode = (n == "STANDING" || n == "RIDING") ? WrapMode.Loop : (n == "JUMP" ? WrapMode.Once : WrapMode.ClampForever);
			anim.AddClip(clip, n);
		}
		anim.clip = anim.GetClip("STANDING");
		return anim;
	}

	static readonly string[] racerNames = { "Blaze", "Comet", "Dash", "Flash", "Jet", "Nova", "Rocket", "Storm" };

	// Opponent i of the eight prefabs. The root drives (Opponent, skins, roll-on blast, sound, collider);
	// Center holds the body with its animations, the rider, cap and siren light.
	static GameObject BuildOpponentPrefab(int i)
	{
		GameObject root = Build.Obj("Opponent_" + (i + 1));
		Opponent opp = root.AddComponent<Opponent>();
		OppTextureManager skins = root.AddComponent<OppTextureManager>();
		RollOn roll = root.AddComponent<RollOn>();
		root.AddComponent<AudioSource>().playOnAwake = false;
		Box(root, new Vector3(1.2f, 2f, 3.2f), new Vector3(0, 1f, 0));

		GameObject center = Build.Obj("Center", root.transform);
		GameObject body = Mesh("Body", center.transform, new Vector3(0, 1f, 0), "OpponentBody");
		RiderAnimation(body);
		body.AddComponent<OpponentAnimationHandling>().leftRightAnimation = true;
		GameObject rider = Mesh("Rider", center.transform, new Vector3(0, 1.6f, -0.2f), "OpponentRider");
		GameObject cap = Mesh("Cap", center.transform, new Vector3(0, 2.4f, -0.2f), "OpponentCap");
		GameObject siren = Mesh("SirenLight", center.transform, new Vector3(0, 2.2f, 1.2f), "Siren");
		siren.AddComponent<Siren>();

		GameObject shadow = Mesh("Shadow", root.transform, new Vector3(0, 0.01f, 0), "Shadow");
		GameObject wheels = Build.Obj("Wheels", root.transform);
		Mesh("FrontWheel", wheels.transform, new Vector3(0, 0.5f, 1.4f), "Wheel");
		Mesh("BackWheel", wheels.transform, new Vector3(0, 0.5f, -1.4f), "Wheel");

		GameObject label = Build.Obj("OpponentLabel", root.transform);
		label.transform.localPosition = new Vector3(0, 7.5f, 0);
		TextMesh tm = label.AddComponent<TextMesh>();
		GameObject labelBg = Mesh("LabelBg", label.transform, Vector3.zero, "LabelBg");

		GameObject pointer = Mesh("TargetPointer", root.transform, new Vector3(0, 4f, 0), "TargetPointer");
		GameObject barHolder = Build.Obj("HealthBarHolder", root.transform);
		barHolder.transform.localPosition = new Vector3(0, 3.2f, 0);
		GameObject bar = Mesh("HealthBar", barHolder.transform, Vector3.zero, "HealthBar");

		opp.wheelsParent = wheels.transform;
		opp.name = racerNames[i];
		opp.assignedIndex = i;
		opp.maxSpeed = 1.5f;
		opp.acceleration = 0.005f;
		opp.body = body.transform;
		opp.center = center.transform;
		opp.shadow = shadow.transform;
		opp.positionLabelBg = labelBg.transform;
		opp.positionLabel = tm;
		opp.dashEffectPrefab = BuildEffectPrefab("DashEffect");
		opp.pointer = pointer.transform;
		opp.healthBar = bar.transform;
		opp.health = 100f;
		opp.crashEffect = BuildEffectPrefab("CrashSmoke");
		opp.blackMaterial = Build.Mat("Burnt");
		opp.actualMaterial = body.GetComponent<MeshRenderer>().sharedMaterial;
		opp.plrBodyTexture = new Texture[] { Build.Tex("RiderSuit_1"), Build.Tex("RiderSuit_2"), Build.Tex("RiderSuit_3"), Build.Tex("RiderSuit_4"), Build.Tex("RiderSuit_5") };
		opp.plrRenderer = rider.GetComponent<MeshRenderer>();
		opp.plrCapRenderer = cap.GetComponent<MeshRenderer>();

		// Sixteen body skins: the first five are the smash colours (number 1..5).
		skins.body = body.GetComponent<MeshRenderer>();
		skins.textures = new Texture[16];
		for (int t = 0; t < 16; t++)
			skins.textures[t] = Build.Tex("OpponentSkin_" + (t + 1));

		roll.body = center.transform;
		roll.shadow = shadow.transform;
		roll.explosion = BuildEffectPrefab("Explosion");
		roll.blast = Build.Clip("Blast");
		return Prefab(root);
	}

	// A roadside board for bends; it scrolls with the road and removes itself.
	static Transform BuildSignBoardPrefab()
	{
		GameObject board = Build.Obj("SignBoard");
		board.AddComponent<SignBoard>();
		Mesh("Board", board.transform, new Vector3(0, 1.5f, 0), "SignBoard");
		return Prefab(board).transform;
	}

	// A knock-out checkpoint: the gate across the road (tag Checkpoint, trigger box, banner as its
	// first child) sits on a PickUpItem, which keeps it on the track by lap distance and turns its
	// collider back on for the next lap.
	static Transform BuildCheckpointPrefab()
	{
		GameObject root = Build.Obj("Checkpoint");
		root.tag = "Checkpoint";
		root.AddComponent<PickUpItem>();
		GameObject gate = Build.Obj("Gate", root.transform);
		gate.tag = "Checkpoint";
		Box(gate, new Vector3(44f, 5f, 1f), Vector3.zero);
		Mesh("Banner", gate.transform, new Vector3(0, 3f, 0), "CheckpointBanner");
		return Prefab(root).transform;
	}

	// A pickup group: a fuel can first (a group whose first child is a coin is dropped), a line of
	// coins down the middle of the road, and a nitro bottle on the left.
	static Transform BuildCoinSetPrefab(string name, int coins, float fuelX, float nitroX)
	{
		GameObject root = Build.Obj(name);
		root.AddComponent<PickUpItem>();
		GameObject fuel = Mesh("Fuel", root.transform, new Vector3(fuelX, 1f, 0), "FuelCan");
		fuel.tag = "Fuel";
		Box(fuel, new Vector3(2f, 2f, 2f), Vector3.zero);
		for (int c = 0; c < coins; c++)
		{
			GameObject coin = Mesh("Coin_" + (c + 1), root.transform, new Vector3(0, 1f, 8f + c * 8f), "Coin");
			coin.tag = "Coin";
			Box(coin, new Vector3(2f, 2f, 2f), Vector3.zero);
		}
		GameObject nitro = Mesh("Nitro", root.transform, new Vector3(nitroX, 1f, 20f), "NitroBottle");
		nitro.tag = "Nitro";
		Box(nitro, new Vector3(2f, 2f, 2f), Vector3.zero);
		return Prefab(root).transform;
	}

	static Transform BuildKOLabelPrefab()
	{
		GameObject go = Build.UI("KOLabel", null, 0, 0, 400, 50);
		Text t = go.AddComponent<Text>();
		t.fontSize = 30;
		// Fades and goes, as a knocked-out rank dot does.
		go.AddComponent<UIFadeOut>().shouldScale = true;
		return Prefab(go).transform;
	}

	static Image BuildRankLinePrefab()
	{
		GameObject go = Build.UI("RankLine", null, 0, 0, 20, 4);
		Image img = go.AddComponent<Image>();
		Prefab(go);
		return img;
	}

	static Image BuildRankDotPrefab()
	{
		GameObject go = Build.UI("RankDot", null, 0, 0, 8, 8);
		Image img = go.AddComponent<Image>();
		img.color = Color.grey;
		Prefab(go);
		return img;
	}
}
