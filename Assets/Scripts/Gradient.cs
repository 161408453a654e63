using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
///This class is used to Blend Colors specified to the Text to migrate smoothly.
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
	public Color32 topColor = Color.white;
	public Color32 bottomColor = Color.black;
	// Called to modify the vertices of the Graphic's Mesh.
	public override void ModifyMesh(VertexHelper helper)
	{
		if (!IsActive () || helper.currentVertCount == 0)
			return;
		
		List<UIVertex> stream = new List<UIVertex> ();
		helper.GetUIVertexStream (stream);
		// The lowest and highest vertex y are found across the whole stream, so the gradient spans
		// the full text rather than each glyph.
		float topY = stream [0].position.y;
		float bottomY = stream [0].position.y;
		
		for (int i = 1; i < stream.Count; i++) {
			float y = stream [i].position.y;
			if (y > topY) {
				topY = y;
			} else if (y < bottomY) {
				bottomY = y;
			}
		}
		
		float uiElementHeight = topY - bottomY;
		
		UIVertex vertex = new UIVertex ();
		for (int i=0; i < helper.currentVertCount; i++) {
			helper.PopulateUIVertex (ref vertex, i);
			// The fraction runs from 0 at the lowest vertex to 1 at the highest, so a vertex
			// halfway up gets the midpoint colour. If every vertex shares one y, the height is
			// zero and the division does not give a number.
			vertex.color = Color32.Lerp (bottomColor, topColor, (vertex.position.y - bottomY) / (uiElementHeight));
			helper.SetUIVertex (vertex, i);
		}		
	}
	
}
