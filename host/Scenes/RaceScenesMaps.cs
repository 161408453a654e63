// Host race scenes: the minimap with one map per level (MapSelecter keeps the selected one) and the
// ThemeHolder_N scenes with each level's sky and road blocks.
using UnityEngine;
using UnityEngine.UI;

public static partial class RaceScenes
{
	// One level's inspector values on its MapManager. A lap is 4000 units; at the player's top
	// speed of 2 units a frame a race of two laps takes about 70 s (4200 frames). Rallies from
	// level 3 on run three laps, longer than one tank (10500 units), so they need a fuel can.
	public struct LevelValues
	{
		public int laps, trackLength, levelPlayerSpeed, smashCount, smashColor, policeTargets;
	}

	public static LevelValues ValuesOf(int level)
	{
		LevelValues v;
		v.laps = level < 3 ? 2 : 3;
		v.trackLength = 4000;
		// Opponents' top speeds are levelPlayerSpeed / 17.5 x 0.55..0.95, so 1.1..1.9 against the
		// player's 2.
		v.levelPlayerSpeed = 35;
		// Smash: 1 to 3 cars of one colour (25 s each); chase: 1 to 3 targets (80 s each).
		v.smashCount = 1 + (level - 1) / 10;
		v.smashColor = 1 + (level - 1) % 5;
		v.policeTargets = 1 + (level - 1) / 10;
		return v;
	}

	// The minimap panel on the HUD. Each map is hidden; MapSelecter shows the selected level's map
	// and removes the rest.
	static void BuildMiniMap(Transform hud)
	{
		GameObject mini = Build.UI("MiniMap", hud, -400, 220, 200, 200);
		mini.AddComponent<Image>().color = new Color(0, 0, 0, 0.3f);
		MapSelecter selecter = mini.AddComponent<MapSelecter>();
		Transform[] coinSets =
		{
			BuildCoinSetPrefab("CoinSet_A", 5, 8f, -8f),
			BuildCoinSetPrefab("CoinSet_B", 5, -8f, 8f),
			BuildCoinSetPrefab("CoinSet_C", 5, 12f, -12f),
		};
		selecter.maps = new Transform[Levels];
		for (int level = 1; level <= Levels; level++)
			selecter.maps[level - 1] = BuildMap(level, mini.transform, coinSets);
	}

	// Twelve waypoints on a closed loop (the bends run 1-4, 5-8 and 9 over the start line to 0),
	// the player's marker and its unrotated twin, and three pickup groups per lap.
	static Transform BuildMap(int level, Transform parent, Transform[] coinSets)
	{
		GameObject map = Build.UI("Map_" + level, parent, 0, 0, 200, 200);
		MapManager mm = map.AddComponent<MapManager>();
		RectTransform waypoints = (RectTransform)Build.UI("Waypoints", map.transform, 0, 0, 200, 200).transform;
		const int count = 12;
		for (int k = 0; k < count; k++)
		{
			// A wobbly circle: the radius changes with the level so each track has its own shape.
			float angle = Mathf.PI * 2f * k / count + 0.2f;
			float radius = 60f + 20f * ((k * level) % 3);
			float x = Mathf.Round(Mathf.Cos(angle) * radius);
			float y = Mathf.Round(Mathf.Sin(angle) * radius);
			GameObject wp = Build.UI("Waypoint_" + k, waypoints, x, y, 6, 6);
			wp.AddComponent<Image>();
			((RectTransform)wp.transform).anchoredPosition = new Vector2(x, y);
		}
		Image point = Img("PlayerPoint", map.transform, 0, 0, 12, 12);
		point.color = Color.green;
		GameObject dummy = Build.UI("PlayerPointDummy", map.transform, 0, 0, 12, 12);

		LevelValues v = ValuesOf(level);
		mm.trackLength = v.trackLength;
		mm.levelPlayerSpeed = v.levelPlayerSpeed;
		mm.laps = v.laps;
		mm.smashCount = v.smashCount;
		mm.smashColor = v.smashColor;
		mm.policeModeTotalOpponents = v.policeTargets;
		mm.waypointsParent = waypoints;
		mm.playerPoint = point.rectTransform;
		mm.playerPointDummy = (RectTransform)dummy.transform;
		mm.coinSets = coinSets;
		mm.themeNumber = ThemeOf(level) + 1;
		mm.minX = -17f;
		mm.maxX = 17f;
		map.SetActive(false);
		return map.transform;
	}

	// ---- ThemeHolder_N ----

	// The level's theme: its sky texture and four road blocks of 200 units (a cycle of 800, so a
	// 4000-unit track is five cycles).
	static void BuildThemeHolder(int level)
	{
		int theme = ThemeOf(level);
		string look = themeNames[theme];
		GameObject holder = Build.Obj("ThemeHolder");
		ThemeHolder th = holder.AddComponent<ThemeHolder>();
		th.skyTexture = Build.Tex("Sky_" + look);
		th.roadPrefabs = new Transform[4];
		for (int i = 0; i < 4; i++)
			th.roadPrefabs[i] = BuildRoadPrefab(look, i);
	}

	static Transform BuildRoadPrefab(string look, int i)
	{
		GameObject road = Build.Obj("Road_" + look + "_" + (i + 1));
		// The block's collider gives its length; it lies under the road surface, below the cars.
		Box(road, new Vector3(40f, 1f, 200f), new Vector3(0, -1.5f, 0));
		Mesh("Surface", road.transform, Vector3.zero, "Road_" + look);
		GameObject side = Mesh("Roadside_" + (i % 2 == 0 ? "Trees" : "Houses"), road.transform, new Vector3(i % 2 == 0 ? -26f : 26f, 0, 0), look + "_Props");
		side.AddComponent<RoadObjectsCollider>();
		return Prefab(road).transform;
	}
}
