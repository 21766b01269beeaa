/*
 * Recolors a UI graphic's vertices with a vertical blend from bottomColor at its lowest vertex to
 * topColor at its highest. It finds the y range across the mesh first, then writes each vertex
 * color back in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Vertical Gradient")]    
public class Gradient : BaseMeshEffect
{
    public Color topColor = Color.white;
    public Color bottomColor = Color.black;
    public bool UseGraphicAlpha = true;

    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
            return;

        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);


        float bottomY, topY;

        // Starts from the first vertex and widens the range, so a mesh with any vertices always
        // has a defined top and bottom.
        bottomY = vertexList[0].position.y;
        topY = vertexList[0].position.y;


        for (int i = 1; i < vertexList.Count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }
        float uiElementHeight = topY - bottomY;

        UIVertex vertex = new UIVertex();
        for(int i=0;i< helper.currentVertCount;i++)
        {
            helper.PopulateUIVertex(ref vertex, i);
            // The fraction runs from 0 at the bottom to 1 at the top: with a bottom of -10 and a
            // top of 30, a vertex at 10 gets the exact midpoint color.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / uiElementHeight);
            helper.SetUIVertex(vertex, i); 
        }
    }

    private Color32 ColorToColor32(Color color)
    {
        Color32 c = new Color32((byte)Mathf.RoundToInt(color.r * 255f), (byte)Mathf.RoundToInt(color.g * 255f), (byte)Mathf.RoundToInt(color.b * 255f), (byte)Mathf.RoundToInt(color.a * 255f));
        return c;
    }
}
