// Stands in for the Unity engine's rendering part: renderers, materials, textures, sprites and cameras are data only (nothing is drawn).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Materials keep colours, textures and offsets in per-name dictionaries, and each renderer
	/// hands out its own copy of its shared material on first read.
	/// </summary>
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Always gives a new shader, even for an unknown name, where Unity returns null.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			if (texture != null)
				s.name = texture.name;
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			colors["_Color"] = Color.white;
		}

		// A copy with the same properties (named "<name> (Instance)" only by Renderer.material).
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetColor(string n, Color c) { colors[n] = c; }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
		public Vector2 GetTextureOffset(string n) { Vector2 v; return offsets.TryGetValue(n, out v) ? v : new Vector2(0, 0); }
		public void SetTextureOffset(string n, Vector2 v) { offsets[n] = v; }
	}

	// Reading material gives the renderer its own copy of the shared material once, as in the engine.
	public class Renderer : Component
	{
		static readonly ConditionalWeakTable<Renderer, Material> instanced = new ConditionalWeakTable<Renderer, Material>();

		public Material sharedMaterial;

		public Material material
		{
			get
			{
				if (sharedMaterial == null)
					return null;
				Material own;
				if (instanced.TryGetValue(this, out own) && ReferenceEquals(own, sharedMaterial))
					return own;
				own = new Material(sharedMaterial);
				own.name = sharedMaterial.name + " (Instance)";
				sharedMaterial = own;
				instanced.AddOrUpdate(this, own);
				return own;
			}
			set
			{
				sharedMaterial = value;
				instanced.Remove(this);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// Camera.main is the first enabled camera on an active object tagged MainCamera, else the first such camera.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineHost.AllObjects)
				{
					if (go == null || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled)
						continue;
					if (go.tag == "MainCamera")
						return c;
					// Unity's Camera.main is null when no enabled camera is tagged MainCamera, but
					// this stub falls back to the first enabled camera.
					if (first == null)
						first = c;
				}
				return first;
			}
		}
	}
}
