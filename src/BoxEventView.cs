/*
 * Window offering a box reward, paid either by watching a rewarded video or by spending 3
 * diamonds. Both paths end in GetReward, which adds 4 boxes from the random-event source, closes
 * the window and logs an analytics event. Open takes a different route: during the guide it grants
 * 1 box directly, otherwise it opens the random-reward window, and in both cases it closes this
 * one.
 */
using GameConfig;
using UnityEngine;
using UnityEngine.UI;

public class BoxEventView : UIWindow
{
    [Inject] private StateModel stateModel { get; set; }
    [Inject] private RewardComponent rewardComponent { get; set; }

    public ADBtnStateComponent stateComponent;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public void FreeBuy()
    {
        // The reward is granted only inside the video's completion callback.
        ADInterface.Instance.ShowRewardedVideo("BoxEvent", () => { GetReward(); });
    }

    public void DiamondBuy()
    {
        // When MinusDiamond returns false nothing happens and no message is shown.
        if (stateModel.MinusDiamond(3))
        {
            Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("DiamondUsed",
                new EventProperties {{"Type", "BoxEvent"}, {"Count", 3}});
            GetReward();
        }
    }

    void GetReward()
    {
        RewardData rewardData = new RewardData(RewardSource.RandomEvent)
        {
            type = RewardType.Box,
            value = 4
        };
        rewardComponent.AddReward(rewardData);
        Close();
        Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("RandomOutPut",
            new EventProperties {{"Type", "*4 snack"}});
    }

    public void Open()
    {
        if (GuideView.IsGuiding)
        {
            RewardData rewardData = new RewardData(RewardSource.RandomEvent)
            {
                type = RewardType.Box,
                value = 1
            };
            rewardComponent.AddReward(rewardData);
        }
        else
        {
            UIManager.Instance.ShowView(WindowType.RandomReward);
        }

        Close();
    }

    /// <summary>
    /// The empty override keeps the base mask-click handling from running.
    /// </summary>
    public override void OnClickMask()
    {
    }
}
