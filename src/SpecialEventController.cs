/*
 * Cycles a timed bonus-event entrance between hidden and shown, but only once the RandowEventGuide
 * step is finished and no guide is running. Update adds frame time to timer. In state 0 it waits
 * intervalTime seconds and shows the entrance only if a rewarded video is ready. In state 1 it
 * hides the entrance again after lifespan seconds. ChangeState zeroes timer on every real switch,
 * so each wait counts from that switch.
 */
using UnityEngine;

public class SpecialEventController : GameBehaviour
{
    public static SpecialEventController Instance;
    public GameObject entrance;
    int state = 0;
    public float timer;
    public float intervalTime = 300;
    public float lifespan = 60;

    [Inject]
    private GuideModel guideModel { get; set; }
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        entrance.gameObject.SetActive(false);
    }
    private void Update()
    {
        if (GuideView.IsGuiding||!guideModel.IsFinished(GuideStep.RandowEventGuide))
        {
            return;
        }
        timer += Time.deltaTime;
        if (state == 0)
        {
            if (timer > intervalTime)
            {
                if (ADInterface.Instance.IsRewardedVideoReady())
                {
                    ChangeState(1);
                }
                else
                {
                    // With no ad ready, timer is pulled back 5 seconds, so the ready check repeats
                    // about 5 seconds later rather than every frame, and the full interval does
                    // not restart.
                    timer -= 5;
                }                
            }
        }
        else
        {
            if (timer > lifespan)
            {
                ChangeState(0);
            }
        }
    }
    public void ChangeState(int value)
    {
        if (state == value) return;
        state = value;
        timer = 0;
        if (state == 1)
        {
            entrance.gameObject.SetActive(true);
            Dorrimex.Analysis.AnalysisManager.Instance.Event("RandomReady");    
        }
        else
        {
            entrance.gameObject.SetActive(false);
        }
    }
    public void ShowRewardView()
    {
        UIManager.Instance.ShowView(WindowType.BoxEvent);
    }
}
