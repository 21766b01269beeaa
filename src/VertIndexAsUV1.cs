/*
 * A UI mesh effect that stores a value derived from each vertex's index in its uv1 channel, giving
 * shaders a per-vertex corner pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class VertIndexAsUV1 : BaseMeshEffect
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var vert = new UIVertex();
        for (var i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vert, i);
            // Vertex indices 0, 1, 2, 3 produce uv1 values (0,0), (0,1), (1,1), (1,0).
            vert.uv1.x = (i >> 1);
            vert.uv1.y = (i >> 1) ^ (i & 1);
            vh.SetUIVertex(vert, i);
        }
    }
}
