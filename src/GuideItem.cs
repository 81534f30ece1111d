/*
 * Base for a single guide step. Init must first supply the view and the trigger. Play shows the
 * dark background, after delay seconds when delay is positive. Stop hides it and asks the trigger
 * for the next step. Subclasses extend PlayAnim and StopAnim.
 */
using UnityEngine;

public class GuideItem : GameBehaviour
{
    public float delay;
    protected GuideView guideView;
    protected GuideTrigger guideTrigger;
    
    public void Init(GuideView guideView,GuideTrigger guideTrigger)
    {
        this.guideView = guideView;
        this.guideTrigger = guideTrigger;
    }

    public virtual void Play()
    {
        if (delay > 0)
        {
            // Invoke calls the method by name on this behaviour, so an override of PlayAnim is the
            // one that runs.
            Invoke(nameof(PlayAnim),delay);
        }
        else
        {
            PlayAnim();
        }
    }

    public virtual void Stop()
    {
        StopAnim();
        guideTrigger.Next();
    }

    public virtual void PlayAnim()
    {
        guideView.blackBg.SetActive(true);
    }

    public virtual void StopAnim()
    {
        guideView.blackBg.SetActive(false);
    }
}
