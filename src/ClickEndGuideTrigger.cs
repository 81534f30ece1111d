/*
 * Passes a click on this guide overlay through to the first other object under it that handles
 * clicks, then ends the guide step through guideItem.Stop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class ClickEndGuideTrigger : MonoBehaviour,IPointerClickHandler
{
    public GuideItem guideItem;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        List<RaycastResult> rayResults = new List<RaycastResult>();
        // The position is replaced with this object's screen point, so the raycast targets what
        // lies at the highlight's centre rather than the exact tap.
        eventData.position = eventData.pressEventCamera.WorldToScreenPoint(transform.position);
        EventSystem.current.RaycastAll(eventData, rayResults);

        for (int i = 0; i  < rayResults.Count; i++) {
            GameObject curGo = rayResults[i].gameObject;
            if(curGo == gameObject)
                continue;
            
            IPointerClickHandler handler = curGo.GetComponent<IPointerClickHandler>();
            if (handler != null) {
                // With no guideItem set, the loop still stops at the first handler but forwards
                // nothing.
                if (guideItem)
                {
                    handler.OnPointerClick(eventData);
                    guideItem.Stop();
                }
                break;
            }
        }
    }
}
