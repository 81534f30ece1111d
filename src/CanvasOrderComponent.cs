/*
 * Keeps a child canvas a fixed offset above its window: a window order of 200 plus a localOrder of
 * 5 gives 205.
 */
using UnityEngine;

public class CanvasOrderComponent : MonoBehaviour
{
    public int localOrder = 1;
    
    public void SetOrder(int order)
    {
        GetComponent<Canvas>().sortingOrder = order + localOrder;
    }
}
