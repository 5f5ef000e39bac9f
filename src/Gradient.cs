/*
 * UI mesh effect that tints each vertex of a graphic by its height, from bottomColor at the lowest
 * vertex to topColor at the highest. CountDown sets these colours to recolour its text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
	public Color32 topColor = Color.white;
	public Color32 bottomColor = Color.black;

	public override void ModifyMesh(VertexHelper helper)
	{
		if (!IsActive() || helper.currentVertCount == 0)
			return;
		
		List<UIVertex> vertexList = new List<UIVertex>();
		helper.GetUIVertexStream(vertexList);

		float bottomY = vertexList[0].position.y;
		float topY = vertexList[0].position.y;
		
		for (int i = 1; i < vertexList.Count; i++) {
			float y = vertexList[i].position.y;
			if (y > topY) {
				topY = y;
			}
			else if (y < bottomY) {
				bottomY = y;
			}
		}

		float uiElementHeight = topY - bottomY;
		// A flat mesh (height 0) takes the bottom colour instead of dividing by 0.
		if (uiElementHeight == 0)
			uiElementHeight = 1;

		var v = new UIVertex();
		for (int i = 0; i < helper.currentVertCount; i++) {
			helper.PopulateUIVertex(ref v, i);
			// The blend factor is the vertex's height fraction, e.g. y 15 between 10 and 30 gives
			// 0.25.
			v.color = Color32.Lerp(bottomColor, topColor, (v.position.y - bottomY) / uiElementHeight);
			helper.SetUIVertex(v, i);
		}
	}	
}
