/*
 * Shows this red dot only while lottery draws remain, checked in Awake and on the
 * "LeftLotteryTimesChange" event.
 */
using UnityEngine;

public class LotteryRedPoint : GameBehaviour
{
    [Inject]
    private RewardComponent RewardComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();
        UpdateView();
    }

    [ListenEventType("LeftLotteryTimesChange")]
    void UpdateView()
    {
        gameObject.SetActive(RewardComponent.LeftLotteryTimes > 0);
    }
}
