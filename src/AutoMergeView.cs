/*
 * Grants buff 3 in one of three ways: a guide tap, a rewarded video or a diamond payment, and
 * closes the view once the buff is granted. The ad button component reports its state on click,
 * and the view sends that state to the matching grant path. Each time the view is enabled it
 * refreshes that state and logs when a video is ready.
 */
using System;
using UnityEngine;

public class AutoMergeView : UIWindow
{
    public ADBtnStateComponent aDBtnState;

    [Inject]
    BuffComponent buffComponent { get; set; }
    [Inject]
    StateModel stateModel { get; set; }

    protected override void Awake()
    {
        base.Awake();
        aDBtnState.eventName = "AutoMerge";
        // Guide grants the buff at once. Ready goes through a rewarded video first. NoAD does
        // nothing, so the window stays open.
        aDBtnState.onClickBtn = (state) =>
        {
            switch (state)
            {
                case ADBtnStateComponent.BtnState.Guide:
                    OnClickGuideBtn();
                    break;
                case ADBtnStateComponent.BtnState.Ready:
                    OnClickFreeBtn();
                    break;
                case ADBtnStateComponent.BtnState.NoAD:
                    break;
            }
        };
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if(aDBtnState.RefreshStatus() == ADBtnStateComponent.BtnState.Ready)
        {
            Dorrimex.Analysis.AnalysisManager.Instance.Event("RewardVideo", "Type", "AutoMerge", "State", "Ready");
        }
    }

    public void OnClickGuideBtn()
    {
        buffComponent.AddBuff(3);
        OnClick();
    }

    public void OnClickFreeBtn()
    {
        ADInterface.Instance.ShowRewardedVideo("AutoMerge", ()=>
        {
            // Runs inside the callback handed to ShowRewardedVideo, not right after the call.
            buffComponent.AddBuff(3);
            OnClick();
        });
    }

    public void OnClickDiamondBtn()
    {
        // The price comes from the same config index 3 as the buff. If MinusDiamond returns false,
        // the buff is not granted, the view stays open and nothing is logged.
        int price = GetConfig<GameConfig.BuffVauleCfg>()[3].BuffPrice;
        if (stateModel.MinusDiamond(price))
        {
            buffComponent.AddBuff(3);
            OnClick();
            Dorrimex.Analysis.AnalysisManager.Instance.Event("DiamondUsed", "Type", "AutoMerge", "Count", 3);
        }
    }

    public override void Close()
    {
        Dispatch<ViewEvent>(ViewEvent.OnAutoClose);
        base.Close();
    }

    /// <summary>
    /// Closes straight through UIManager rather than Close, so the ViewEvent.OnAutoClose dispatch
    /// in Close does not happen on the grant paths.
    /// </summary>
    public void OnClick()
    {
        UIManager.Instance.CloseView(this);
    }
}
