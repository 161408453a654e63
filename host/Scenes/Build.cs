// Host scene helpers: small builders for the objects a scene file would hold (used by every scene builder).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	static GameObject prefabHolder;

	// Plain object (Transform) under parent.
	public static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	// UI object: a RectTransform at local (x, y) with size (w, h).
	public static GameObject UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40)
	{
		GameObject go = new GameObject(name);
		RectTransform rt = go.AddComponent<RectTransform>();
		if (parent != null)
			go.transform.SetParent(parent, false);
		rt.localPosition = new Vector3(x, y, 0);
		rt.sizeDelta = new Vector2(w, h);
		return go;
	}

	// UI object with a Text.
	public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		GameObject go = UI(name, parent, x, y, 160, 30);
		Text t = go.AddComponent<Text>();
		t.text = text;
		return t;
	}

	// UI object with an Image and a Button whose onClick runs the handler.
	public static Button UIButton(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
	{
		GameObject go = UI(name, parent, x, y, 160, 40);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	// Moves go under one inactive "Prefabs" holder (so it never runs) and returns it.
	// The holder belongs to the scene being built: a load destroys it and the next scene makes a new one.
	public static GameObject Prefab(GameObject go)
	{
		if (prefabHolder == null)
		{
			prefabHolder = new GameObject("Prefabs");
			prefabHolder.SetActive(false);
		}
		go.transform.SetParent(prefabHolder.transform, false);
		return go;
	}

	public static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(2, 2);
		t.name = name;
		return t;
	}

	public static AudioClip Clip(string name)
	{
		AudioClip c = AudioClip.Create(name, 1, 1, 44100, false);
		return c;
	}

	public static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Standard"));
		m.name = name;
		return m;
	}

	public static Sprite Sprite(string name)
	{
		Sprite s = UnityEngine.Sprite.Create(Tex(name), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}
}
