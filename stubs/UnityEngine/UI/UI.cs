// Stands in for the Unity engine's UI part: graphics, text, buttons and mesh effects are data holders (nothing is drawn).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? GetComponent<RectTransform>(); }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class ScrollRect : UIBehaviour
	{
	}

	// One vertex of a UI mesh.
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	// A plain list of vertices; nothing fills it unless a caller adds them.
	public class VertexHelper
	{
		readonly List<UIVertex> verts = new List<UIVertex>();

		public int currentVertCount { get { return verts.Count; } }

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			verts.Add(new UIVertex { position = position, color = color });
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }

		public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(verts);
		}
	}

	// A mesh effect runs only when something calls ModifyMesh (there is no rendering).
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);

		public override void ModifyMesh(VertexHelper vh) { }
	}

	public class Outline : Shadow
	{
	}
}
