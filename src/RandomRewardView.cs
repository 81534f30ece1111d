/*
 * Random-event window that offers either a coin buff or a box, picked by a coin flip each time it
 * is shown. The video and no buttons appear one and two seconds after showing. An ordinary close
 * takes the small reward (buff timer 10 or one box); the video button and the 50-diamond button
 * give the larger one (buff timer 40 or four boxes) and close through base.Close, skipping the
 * small grant. The type field records which offer is shown and is read by all three exits.
 */
using System.Collections;
using System.Collections.Generic;
using Dorrimex.Analysis;
using GameConfig;
using UnityEngine;
using UnityEngine.UI;
using AnalysisManager = Dorrimex.Analysis.AnalysisManager;

public class RandomRewardView : UIWindow
{
    private int type;
    /// <summary>
    /// Used as the analytics type and video placement name; type 0 is the buff offer, 1 the box
    /// offer.
    /// </summary>
    private string eventName => type == 0 ? "EarningEvent" : "BoxEvent";

    [Inject] private ShopComponent ShopComponent { get; set; }
    [Inject] private RewardComponent RewardComponent { get; set; }
    [Inject] private BuffComponent BuffComponent { get; set; }
    [Inject] private StateModel StateModel { get; set; }

    public Image buffIcon;
    public Image boxIcon;
    public GameObject buffGroup;
    public GameObject boxGroup;
    public Button adBtn;
    public Button noBtn;
    private int level;

    public override void OnShow()
    {
        base.OnShow();
        ResetView();
        // Random.Range(-1f, 1f) > 0 splits the two offers roughly evenly.
        if (Random.Range(-1f, 1f) > 0)
        {
            ShowBuffReward();
        }
        else
        {
            ShowBoxReward();
        }

        Singleton<AnalysisManager>.Instance.Event("RewardVideo", new EventProperties()
            {{"Type", eventName}, {"State", "Ready"}});
        StartCoroutine(ShowBtn());
    }

    void ResetView()
    {
        buffIcon.gameObject.SetActive(false);
        boxIcon.gameObject.SetActive(false);
        buffGroup.gameObject.SetActive(false);
        boxGroup.gameObject.SetActive(false);
        adBtn.gameObject.SetActive(false);
        noBtn.gameObject.SetActive(false);
        // Stops a ShowBtn coroutine still pending from an earlier showing, so its delayed
        // activations do not fire in this one.
        StopAllCoroutines();
    }

    IEnumerator ShowBtn()
    {
        yield return new WaitForSeconds(1);
        adBtn.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        noBtn.gameObject.SetActive(true);
    }

    void ShowBuffReward()
    {
        type = 0;
        buffIcon.gameObject.SetActive(true);
        buffGroup.gameObject.SetActive(true);
    }

    void ShowBoxReward()
    {
        type = 1;
        boxIcon.gameObject.SetActive(true);
        boxGroup.gameObject.SetActive(true);
        // The BoxValueCfg row indexed by the highest element level supplies GoldBoxReward, whose
        // sprite is set on the icon and on each child of boxGroup.
        level = GetConfig<BoxValueCfg>()[(int) ShopComponent.MaxElementLevel].GoldBoxReward;
        SpriteConfig.Instance.SetElementSprite(level, boxIcon);
        boxGroup.transform.ForeachChild(t => { SpriteConfig.Instance.SetElementSprite(level, t.GetComponent<Image>()); });
    }

    /// <summary>
    /// Overridden so every ordinary close grants the small reward; the video and diamond paths call
    /// base.Close to avoid it.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (type == 0)
        {
            BuffComponent.AddBuff(new BuffData() {id = 1, timer = 10});
            Singleton<AnalysisManager>.Instance.Event("RandomOutPut",
                new EventProperties {{"Type", "coins"}, {"Way", "Gift"}});
        }
        else
        {
            RewardComponent.ConfirmReward(new RewardData(RewardSource.RandomEvent)
            {
                type = RewardType.Box,
                value = 1
            });
            Singleton<AnalysisManager>.Instance.Event("RandomOutPut",
                new EventProperties {{"Type", "snack"}, {"Way", "Gift"}});
        }
    }

    public void OnClickVideoBtn()
    {
        ADInterface.Instance.ShowRewardedVideo(eventName, () =>
        {
            if (type == 0)
            {
                BuffComponent.AddBuff(new BuffData() {id = 1, timer = 40});
                Singleton<AnalysisManager>.Instance.Event("RandomOutPut",
                    new EventProperties {{"Type", "coins*4"}, {"Way", "Video"}});
            }
            else
            {
                RewardComponent?.ConfirmReward(new RewardData(RewardSource.RandomEvent)
                {
                    type = RewardType.Box,
                    value = 1 * 4
                });
                Singleton<AnalysisManager>.Instance.Event("RandomOutPut",
                    new EventProperties {{"Type", "snack*4"}, {"Way", "Video"}});
            }
            base.Close();
        });
    }


    public void OnClickBuyBtn()
    {
        // When MinusDiamond returns false the window stays open and no message is shown.
        if (StateModel.MinusDiamond(50))
        {
            if (type == 0)
            {
                BuffComponent.AddBuff(new BuffData() {id = 1, timer = 40});
                Singleton<AnalysisManager>.Instance.Event("RandomOutPut",
                    new EventProperties {{"Type", "coins*4"}, {"Way", "Diamond"}});
            }
            else
            {
                RewardComponent?.ConfirmReward(new RewardData(RewardSource.RandomEvent)
                {
                    type = RewardType.Box,
                    value = 1 * 4
                });
                Singleton<AnalysisManager>.Instance.Event("RandomOutPut",
                    new EventProperties {{"Type", "snack*4"}, {"Way", "Diamond"}});
            }

            base.Close();
        }
    }
}
