/*
 * Contract for objects that accept a dragged GameObject; the bool result reports whether the drop
 * was handled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IDropable
{
    bool OnDrop(GameObject obj, PointerEventData eventData);
}
