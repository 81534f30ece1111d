/*
 * Drop target that, when something is dropped on it, dispatches the enum event described by
 * eventItem, if dispatchEvent is set. It always returns false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragingHandler : GameBehaviour, IDropable
{
    public EventItem eventItem;

    public bool dispatchEvent;


    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        if(eventItem != null && dispatchEvent)
        {
            EventManager.Instance.GetDispatcher(eventItem.Type).Dispatch(eventItem.Value);
        }

        return false;
    }
}
