/*
 * Window that hands out the pending offline earnings, either through a rewarded video or by paying
 * with diamonds, and closes afterwards. On show it logs analytics when the video button is ready
 * and prints the pending amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffLineRewardView : UIWindow
{
    [Inject] private ShopComponent ShopComponent { get; set; }
    [Inject] private RewardComponent RewardComponent { get; set; }

    public Text reward;
    public ADBtnStateComponent aDBtnState;

    protected override void Awake()
    {
        base.Awake();
        aDBtnState.eventName = "OffLineRewardView";
        // Only the Ready state plays the video; other button states do nothing here.
        aDBtnState.onClickBtn = state =>
        {
            switch (state)
            {
                case ADBtnStateComponent.BtnState.Guide:
                    break;
                case ADBtnStateComponent.BtnState.Ready:
                    OnClickFreeBuy();
                    break;
                case ADBtnStateComponent.BtnState.NoAD:
                    break;
            }
        };
    }

    public override void OnShow()
    {
        base.OnShow();
        if (aDBtnState.RefreshStatus() == ADBtnStateComponent.BtnState.Ready)
        {
            Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("RewardVideo",
                new EventProperties {{"Type", "Offline"}, {"State", "Ready"}});
        }

        reward.text = "+  " + RewardComponent.OffLineReward.Value.NumberToString();
    }

    public void OnClickFreeBuy()
    {
        ADInterface.Instance.ShowRewardedVideo("Offline",
            () =>
            {
                Debug.Log("Offline ShowRewardedVideo");
                // The reward is claimed and the window closed only after the video completes.
                RewardComponent.GetOfflineReward(OffLineRewardType.FreeVideo);
                Close();
            });
    }

    public void OnClickDiamondBuy()
    {
        // This method does not check the diamond balance itself and closes straight after the
        // call.
        RewardComponent.GetOfflineReward(OffLineRewardType.Diamond);
        Close();
    }
}
