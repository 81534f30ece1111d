/*
 * Panel offering the heart buff for diamonds or for a rewarded video, with the diamond price read
 * from entry 5 of the buff config. Both purchase paths end in AddBuff, which grants the buff and
 * hides the panel. An analytics event is logged each time the panel is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeartBuffView : GameBehaviour
{
    public Text diamond_lab;

    private GameConfig.BuffVaule cfg;

    [Inject]
    private StateModel StateModel { get; set; }

    [Inject]
    private BuffComponent BuffComponent { get; set; }

    protected override void Start()
    {
        base.Start();

        // cfg is set only here, so BuyByDiamond depends on Start having run first.
        cfg = Singleton<ConfigManager>.Instance.GetConfig<GameConfig.BuffVauleCfg>()[5];
        diamond_lab.text = cfg.BuffPrice.ToString();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Dorrimex.Analysis.AnalysisManager.Instance.Event("UI_Interview", "Type", "小游戏激励点");
    }

    public void BuyByDiamond()
    {
        // The buff is granted only when MinusDiamond returns true. Otherwise nothing happens and
        // the panel stays open.
        if (StateModel.MinusDiamond(cfg.BuffPrice))
        {
            AddBuff();
        }
    }

    public void BuyByVideo()
    {
        // AddBuff is passed as the video callback, so the buff and the closing wait on the ad
        // call.
        ADInterface.Instance.ShowRewardedVideo("小游戏", () =>
        {
            AddBuff();
        });
    }

    void AddBuff()
    {
        BuffComponent.AddBuff((int)BuffType.Heart);
        
        // Deactivating the panel runs OnEnable again on the next open, which logs a new analytics
        // event.
        gameObject.SetActive(false);
    }
}
