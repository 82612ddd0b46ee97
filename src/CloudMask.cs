/*
 * Writes quad-corner coordinates into the second UV channel of a UI graphic's first four vertices
 * each time the UI system rebuilds its mesh while the effect is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudMask : BaseMeshEffect {
    
    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }

        UIVertex vertex = new UIVertex();
        helper.PopulateUIVertex(ref vertex,0);
        vertex.uv1 = Vector2.zero;
        helper.SetUIVertex(vertex,0);

        helper.PopulateUIVertex(ref vertex, 1);
        // The corners run (0,0), (0,1), (1,1), (1,0), so uv1 spans 0 to 1 across the quad whatever
        // the sprite's own uv0 is.
        vertex.uv1 = new Vector2(0, 1);
        helper.SetUIVertex(vertex,1);

        helper.PopulateUIVertex(ref vertex, 2);
        vertex.uv1 = new Vector2(1, 1);
        helper.SetUIVertex(vertex,2);

        helper.PopulateUIVertex(ref vertex, 3);
        vertex.uv1 = new Vector2(1, 0);
        helper.SetUIVertex(vertex,3);
    }
}
