/*
 * Passes a drop on this guide overlay through to the first drop target beneath it, then ends the
 * guide step. DropMask objects are passed over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragEndGuideTrigger : MonoBehaviour,IDropable
{
    public GuideItem guideItem;

    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        List<RaycastResult> rayResults = new List<RaycastResult>();
        // As with the click trigger, the raycast is aimed at this object's centre rather than
        // where the drag was released.
        eventData.position = eventData.pressEventCamera.WorldToScreenPoint(transform.position);
        EventSystem.current.RaycastAll(eventData, rayResults);

        for (int i = 0; i  < rayResults.Count; i++) {
            GameObject curGo = rayResults[i].gameObject;
            if(curGo == gameObject)
                continue;
            
            IDropable dropable = curGo.GetComponent<IDropable>();
            if (dropable is DropMask)
            {
                continue;
            }
            if (dropable != null) {
                if (guideItem)
                {
                    // The forwarded OnDrop result is ignored, and this method always reports
                    // false.
                    dropable.OnDrop(obj,eventData);
                    guideItem.Stop();
                }
                break;
            }
        }
        return false;
    }
}
