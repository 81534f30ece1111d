/*
 * Mesh effect that writes each corner's offset from the centre, scaled by size and local scale,
 * into uv1 of the first four vertices, for a shader to read. The corner table follows the quad
 * order of a simple Image: bottom-left, top-left, top-right, bottom-right.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 投影效果
/// </summary>
public class ShadowImage : BaseMeshEffect
{

    static Vector2[] uv = new Vector2[4] {
            new Vector2(-1, -1),
            new Vector2(-1, 1),
            new Vector2(1, 1),
            new Vector2(1, -1),
        };

    RectTransform rectTransform;
    protected override void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public override void ModifyMesh(VertexHelper toFill)
    {
        var width = rectTransform.sizeDelta.x;

        var height = rectTransform.sizeDelta.y;

        for (int i = 0; i < 4; i++)
        {
            var v = new UIVertex();
            toFill.PopulateUIVertex(ref v, i);
            // Example: sizeDelta 100x50 at scale 1 gives uv1 from (-100, -50) to (100, 50), twice
            // the half-size at each corner.
            v.uv1 = new Vector2(uv[i].x * width * rectTransform.localScale.x, uv[i].y * height * rectTransform.localScale.y);
            toFill.SetUIVertex(v, i);
        }

    }
}
