/*
 * A drop target that refuses every drop. DragEndGuideTrigger skips it when it forwards drops.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropMask : GameBehaviour, IDropable
{
    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        //mask不接受拖拽
        return false;
    }
}
