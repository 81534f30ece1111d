/*
 * Ends a guide step when a configured event fires. OnPlay registers OnTrigger by name. OnTrigger
 * then removes all of this object's listeners, so it fires once, and stops the GuideItem on the
 * same object.
 */
using UnityEngine;

public class EventEndGuideTrigger : GameBehaviour
{
    public EventItem endTrigger;

    void OnPlay()
    {
        Singleton<EventManager>.Instance.GetDispatcher(endTrigger.Type).AddListener(endTrigger.Value,this,"OnTrigger");
    }

    void OnTrigger()
    {
        Singleton<EventManager>.Instance.GetDispatcher(endTrigger.Type).RemoveAllListener(this);
        var guideItem = GetComponent<GuideItem>();
        if (guideItem)
        {
            guideItem.Stop();
        }
    }
}
