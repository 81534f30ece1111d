/*
 * Shows the name and icon of the ad-reward snack level each time the card is enabled; its button
 * buys that level through StoreComponent with BuyType.AdReward.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoreRewardItem : GameBehaviour
{
    public Text lv_lab;
    public Image icon;
    public Image shdow;
    [Inject]
    StoreComponent StoreComponent { get; set; }
    protected override void OnEnable()
    {
        base.OnEnable();
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(lv_lab, StoreComponent.VideoRewardLevel);
        SpriteConfig.Instance.SetElementSprite(StoreComponent.VideoRewardLevel, icon, shdow);
    }
    public void OnClickBuyBtn()
    {
        StoreComponent.BuyElement(StoreComponent.VideoRewardLevel, BuyType.AdReward);
    }
}
