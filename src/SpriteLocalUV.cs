/*
 * Writes a 0-to-1 corner coordinate into uv1 of the first four vertices, giving a shader
 * quad-local coordinates alongside the sprite's own uv0. The corners follow the order bottom-left,
 * top-left, top-right, bottom-right.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 为了偏移效果
/// </summary>
[ExecuteInEditMode]
public class SpriteLocalUV : BaseMeshEffect
{

    static Vector2[] uv = new Vector2[4] {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(1, 0),
        };


    public override void ModifyMesh(VertexHelper toFill)
    {
        for (int i = 0; i < 4; i++)
        {
            var v = new UIVertex();
            toFill.PopulateUIVertex(ref v, i);
            v.uv1 = new Vector2(uv[i].x, uv[i].y);
            toFill.SetUIVertex(v, i);
        }
    }
}
