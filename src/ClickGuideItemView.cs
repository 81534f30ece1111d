/*
 * A click guide step. It waits for the target object with the given identity, centres a square
 * highlight mask on it, and moves the finger to it. A click on the step is passed to the click
 * handler beneath, and the step then stops and advances the guide.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickGuideItemView : GuideItem,IPointerClickHandler
{
    public Identity targetIdentity;
    private Transform target;

    /// <summary>
    /// async void, so the dark background appears only once the target has been found.
    /// </summary>
    public override async void PlayAnim()
    {
        var item = await Singleton<IdentityManager>.Instance.Get(targetIdentity);
        base.PlayAnim();
        target = item.GetComponent<Transform>();
        if (target is RectTransform)
        {
            var rect = target as RectTransform;
            // The highlight is a square twice the target's larger side. Example: a 100 by 60
            // target gives a 200 by 200 mask.
            var size = Mathf.Max(rect.sizeDelta.x ,rect.sizeDelta.y);
            (transform as RectTransform).sizeDelta = new Vector2(size, size) *2;
        }
        transform.position = target.position;
        guideView.ShowMaskAnim(transform as RectTransform);
        guideView.clickFinger.gameObject.SetActive(true);
        guideView.clickFinger.transform.DOMove(target.position, 0.5f);
    }

    public override void StopAnim()
    {
        base.StopAnim();
        guideView.clickFinger.gameObject.SetActive(false);
        guideView.maskItem.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Unlike ClickEndGuideTrigger, this always stops the step once a handler is found.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        List<RaycastResult> rayResults = new List<RaycastResult>();
        eventData.position = eventData.pressEventCamera.WorldToScreenPoint(transform.position);
        EventSystem.current.RaycastAll(eventData, rayResults);

        for (int i = 0; i  < rayResults.Count; i++) {
            GameObject curGo = rayResults[i].gameObject;
            if(curGo == gameObject)
                continue;
            
            IPointerClickHandler handler = curGo.GetComponent<IPointerClickHandler>();
            if (handler != null) {
                handler.OnPointerClick(eventData);
                Stop();
                break;
            }
        }
    }
}
