/*
 * Runs the snack store screen: a looping list with one StoreItemView per config level, and a
 * detail panel for the selected Goods with charm and earning sliders and one buy button.
 * UpdateView rebuilds the list and reapplies the selection. It runs on enable, after a purchase
 * and on store events. UpdateCurElement picks the buyType that OnClickBuy later passes to
 * StoreComponent.BuyElement, so a selection must exist before any purchase.
 */
using Dorrimex.Analysis;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameConfig;

public class StoreView : View
{
    public Text nameLab;
    public Text levelLab;
    public Text diamondLab;
    public Text coinLab;
    public Image shadow;
    public Image sprite;
    public SliderGroup charm;
    public SliderGroup earning;
    public Button diamondBtn;
    public Button coinBtn;
    public Button freeBtn;
    public Button guideBtn;
    public ScrollLoop scrollLoop;
    public GameObject itemPrefab;
    public Transform parent;
    public Transform rewardVideoItem;
    public Transform icon_tran;
    [Inject]
    StoreComponent StoreComponent { get; set; }

    private BuyType buyType;
    private Goods currentItem;

    public void OnClickBuy()
    {
        StoreComponent.BuyElement(currentItem.Vo.id,buyType);
        // Refreshes after buying, so prices, caps and the free card match the new store state.
        UpdateView();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
        if (StoreComponent.CanBuyElementByFree())
        {
            SelectCurElement(StoreComponent.VideoRewardLevel);
        }
        // buyType holds the value from the latest selection; AdReward means the free ad offer is
        // on screen, and that is logged as a ready rewarded video.
        if (buyType == BuyType.AdReward)
        {
            AnalysisManager.Instance.Event("RewardVideo", "Type", "Shop", "State", "Ready");
        }
    }
    public void SelectCurElement(int level)
    {
        // Skips the scroll jump and the refresh when this level is already selected.
        if (currentItem != null && currentItem.level == level)
        {
            return;
        }
        currentItem = StoreComponent.GetGoodsByLevel(level);
        // Levels start at 1 and list indices at 0, so level 5 centres index 4.
        scrollLoop.SetMiddleIndex(level - 1);
        UpdateCurElement();
    }
    public void SelectCurElement(Goods goods)
    {
        currentItem = goods;
        UpdateCurElement();
    }
    void UpdateCurElement()
    {
        // Viewing the flagged new level clears the flag, which hides the cells' new tag on their
        // next update.
        if (StoreComponent.newElementFlag == currentItem.level)
        {
            StoreComponent.newElementFlag = 0;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            var item = parent.GetChild(i).GetComponent<StoreItemView>();
            if (item)
            {
                item.SetSelect(item.elemt == currentItem);
            }
        }
        SpriteConfig.Instance.SetSprite(currentItem, sprite, shadow);
        levelLab.text = "LV." + currentItem.level;
        nameLab.text = currentItem.Vo.SanckName;
        charm.value = currentItem.Vo.CharmUp;
        // Values below 0.1 are raised to 0.1; for example, a CharmUp of 0 shows as 0.1.
        if (charm.value < 0.1f)
        {
            charm.value = 0.1f;
        }
        earning.value = currentItem.Vo.EarningUp;
        if (earning.value < 0.1f)
        {
            earning.value = 0.1f;
        }
        // All four buttons are hidden first and at most one is shown again. The branch order puts
        // the guide first, then the free ad, then gold, then diamonds.
        freeBtn.gameObject.SetActive(false);
        coinBtn.gameObject.SetActive(false);
        diamondBtn.gameObject.SetActive(false);
        guideBtn.gameObject.SetActive(false);
        if (GuideView.IsGuiding)
        {
            guideBtn.gameObject.SetActive(true);
            buyType = BuyType.Guide;
        }
        else if (currentItem.level == StoreComponent.VideoRewardLevel && StoreComponent.CanBuyElementByFree())
        {
            buyType = BuyType.AdReward;
            freeBtn.gameObject.SetActive(true);
        }
        else if (currentItem.level <= StoreComponent.MaxGlodCanBuyLevel)
        {
            coinLab.text = StoreComponent.GetGoodsPrice(currentItem).NumberToString();
            buyType = BuyType.Glod;
            coinBtn.gameObject.SetActive(true);
        }
        else if (currentItem.level <= StoreComponent.MaxDimondCanBuyLevel)
        {
            diamondLab.text = currentItem.Vo.sanckDemond.ToString();
            buyType = BuyType.Dimond;
            diamondBtn.gameObject.SetActive(true);
        }
    }
    [ListenEventType(ShopEvent.OnShopLevelUp)]
    void OnCurLevelUpdate()
    {
        UpdateView();
    }
    [ListenEventType(ShopEvent.OnLastFreeTimeChange)]
    [ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
    void UpdateView()
    {
        // Each recycled cell is bound to the Goods for level i + 1 and its highlight is restored,
        // so the selection survives a rebuild.
        scrollLoop.InitChilds(GetConfig<ElemtValueCfg>().Count, itemPrefab,
            (i, cell) =>
            {
                StoreItemView itemView = cell.GetComponent<StoreItemView>();
                var goods = StoreComponent.GetGoodsByLevel(i + 1);
                itemView.SetData(goods, this);
                itemView.SetSelect(currentItem == goods);
            });
        // The first open selects the highest gold-buyable level.
        if (currentItem == null)
        {
            SelectCurElement(StoreComponent.MaxGlodCanBuyLevel);
        }
        else
        {
            UpdateCurElement();
        }

        // The free reward card shows only while a free buy is available, and the icon's x offset
        // changes with it.
        if (StoreComponent.CanBuyElementByFree())
        {
            rewardVideoItem.gameObject.SetActive(true);
            icon_tran.localPosition = new Vector3(-55, 207, 0);
        }
        else
        {
            rewardVideoItem.gameObject.SetActive(false);
            icon_tran.localPosition = new Vector3(0, 207, 0);
        }
    }
}
