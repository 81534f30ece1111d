/*
 * A drag guide step. It finds its start and end objects, places the drag mask on the start and the
 * optional drop mask on the end, and registers the drag mask with GuideMask. It then loops a
 * finger animation from start to end, unless StopAnim came while the lookups were pending. StopAnim
 * removes the mask and stops the finger.
 */
using Dorrimex.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragGuideItemView : GuideItem
{
    public RectTransform dragMask;
    public RectTransform dropMask;
    public Transform start;
    public Transform end;
    public Identity startID;
    public Identity endID;
    private DragFingerAnimator fingerAnimator;
    private bool isStopped;
    
    public override async void PlayAnim()
    {
        base.PlayAnim();
        isStopped = false;
        // Transforms assigned in the inspector take precedence over the identity lookups.
        if (!start)
        {
            var startObj = await Singleton<IdentityManager>.Instance.Get(startID);
            start = startObj.transform;
        }
        if (!end)
        {
            var endObj = await Singleton<IdentityManager>.Instance.Get(endID);
            end = endObj.transform;
        }
        if (isStopped)
            return;

        dragMask.position = start.position;
        if (dropMask)
            dropMask.position = end.position;
        // Every AddMask here is paired with the RemoveMask in StopAnim.
        GuideMask.Instance.AddMask(dragMask);

        // GetOrAddComponent reuses the same animator when the step is played again.
        fingerAnimator = gameObject.GetOrAddComponent<DragFingerAnimator>();
        fingerAnimator.start = start;
        fingerAnimator.end = end;
        fingerAnimator.fingerImage = guideView.dragFinger;
        fingerAnimator.duration = 1;
        fingerAnimator.Play();
    }

    public override void StopAnim()
    {
        base.StopAnim();
        isStopped = true;
        GuideMask.Instance.RemoveMask(dragMask);
        if (fingerAnimator != null)
        {
            fingerAnimator.Stop();
        }
    }
   
}
