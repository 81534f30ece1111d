/*
 * Button for the speed-multiplied buff. The buff reference is cached at Start and on every buff
 * event. A one-second poll fills a mask and shows a countdown while the buff exists, or shows the
 * tag image when it does not. Every five seconds the button's tween plays as a prompt, but only
 * while the buff is absent and no guide is running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IncomeBtn : GameBehaviour
{
    public Image maskBg;
    public Image maskImg;
    public Image tagImg;
    public Text timerText;
    public DOTweenAnimation tweenAnimation;
    private BuffData buff;

    [Inject]
    private BuffComponent BuffComponent { get; set; }

    protected override void Start()
    {
        base.Start();
        OnBuffUpdate();
        // The first prompt waits five seconds, while the view poll starts immediately.
        InvokeRepeating("DoAnim", 5, 5);
        InvokeRepeating("UpdateView", 0, 1);
    }

    private void DoAnim()
    {
        if (!BuffComponent.HasBuff(BuffType.SpeedMultiplied) && !GuideView.IsGuiding)
        {
            tweenAnimation?.DORestart();
        }
    }

    [ListenAllEvent(typeof(BuffEvent))]
    private void OnBuffUpdate()
    {
        // UpdateView reads only this cached reference, so a buff added or removed without a
        // BuffEvent is not seen.
        buff = BuffComponent.GetBuff((int)BuffType.SpeedMultiplied);
    }

    private void UpdateView()
    {
        if (buff != null)
        {
            // The fill treats 300 as the full timer, so a timer of 150 fills half the mask.
            maskImg.fillAmount = buff.timer / 300;
            timerText.text = TimeUtil.ToTimeString(buff.timer);
            tagImg.enabled = false;
            maskBg.gameObject.SetActive(true);
        }
        else
        {
            // With no buff the mask is emptied and hidden, and the tag image takes its place.
            maskImg.fillAmount = 0;
            tagImg.enabled = true;
            maskBg.gameObject.SetActive(false);
        }
    }
}
