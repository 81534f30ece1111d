/*
 * Shows the remaining SpeedMultiplied buff time as a slider and a countdown, and lets the player
 * buy more through a guide tap, a rewarded video or diamonds, all via RewardComponent.BuyCharm.
 * The free paths pass true and the diamond button passes false. Update polls BuffComponent every
 * frame instead of listening for changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharmView : UIWindow
{
    public ADBtnStateComponent aDBtnState;
    public SliderGroup slider;
    public Text timeText;
    public Text dimondText;
    public Image tagImg;

    float maxTime;

    [Inject]
    RewardComponent rewardComponent { get; set; }
    [Inject]
    BuffComponent buffComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();
        aDBtnState.eventName = "CharmView";
        aDBtnState.onClickBtn = (state) =>
        {
            switch (state)
            {
                case ADBtnStateComponent.BtnState.Guide:
                    rewardComponent.BuyCharm(true);
                    break;
                case ADBtnStateComponent.BtnState.Ready:
                    OnClickFreeBuy();
                    break;
                case ADBtnStateComponent.BtnState.NoAD:
                    break;
            }
            // Runs after every state, so the button shows the new state even for NoAD. For Ready
            // it runs right after the video is requested, before its callback.
            aDBtnState.RefreshStatus();
        };

        // Read once here as the full slider length. For example, 90 seconds left of a 180 maximum
        // gives a slider value of 0.5.
        maxTime = GetConfig<GameConfig.BuffVauleCfg>()[2].BuffMaxTime;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if(aDBtnState.RefreshStatus() == ADBtnStateComponent.BtnState.Ready)
        {
            Dorrimex.Analysis.AnalysisManager.Instance.Event("RewardVideo", "Type", "Charm", "State", "Ready");
        }
    }

    void Update()
    {
        float currTime = buffComponent.GetBuffTimeByType(BuffType.SpeedMultiplied);
        if (slider)
        {
            slider.value = currTime / maxTime;
        }
        if (timeText)
        {
            // Zero or less shows a red 00:00 with the tag image. Any time left shows green text
            // and hides the tag.
            if (currTime <= 0)
            {
                timeText.text = "00:00";
                tagImg.enabled = true;
                timeText.color = Color.red;
            }
            else
            {
                timeText.text = TimeUtil.ToTimeString(currTime);
                tagImg.enabled = false;
                timeText.color = Color.green;
            }
        }
    }

    public void OnClickDimondBuy()
    {
        rewardComponent.BuyCharm(false);
    }

    public void OnClickFreeBuy()
    {
        ADInterface.Instance.ShowRewardedVideo("Charm", ()=> {
            rewardComponent.BuyCharm(true);
        });
    }
}
