/*
 * Holds a premium-shelf offer window and the controller that opens it. When the AdvanceShelf buff
 * is absent, SuperShelfViewCtrl takes Advance-quality snacks off the shelves, keeps them in a
 * list, and opens the window when a drop is blocked or the buff ends. The window grants a Buff
 * reward with buffID, for diamonds or a rewarded ad, and closes. When the player is back in the
 * main UI, the controller places the snacks again if the buff is present.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperShelfView : UIWindow
{
    public Text diamond_lab;
    public GameObject state1;
    public GameObject state2;

    const int buffID = 6;
    GameConfig.BuffVaule cfg;
    [Inject]
    BuffComponent BuffComponent { get; set; }
    [Inject]
    StateModel stateModel { get; set; }

    [Inject]
    RewardComponent RewardComponent { get; set; }

    [Inject]
    ShopComponent ShopComponent { get; set; }
    public override void OnShow()
    {
        base.OnShow();
        // ViewData picks the layout: null, from a blocked drop, shows state1; the controller
        // passed on buff removal shows state2.
        state1.SetActive(ViewData == null);
        state2.SetActive(ViewData!=null);
        cfg = GetConfig<GameConfig.BuffVauleCfg>()[buffID];
    }
    public void OnClickBuyBtn()
    {
        // The reward and its analytics event happen only when MinusDiamond returns true.
        if (stateModel.MinusDiamond(cfg.BuffPrice))
        {
            AddBuff();
            Dorrimex.Analysis.AnalysisManager.Instance.Event("DiamondUsed", "Type", "SuperShelf", "Count", cfg.BuffPrice);
        }
    }
    public void OnClickFreeBtn()
    {
        ADInterface.Instance.ShowRewardedVideo("SuperShelfAd",AddBuff);
    }
    public void OnClickContinueBtn()
    {
        // The continue offer grants the same buff reward twice for one ad.
        ADInterface.Instance.ShowRewardedVideo("SuperShelfAd", () => {
            RewardComponent.AddReward(new RewardData(RewardSource.SuperShelf) { type = RewardType.Buff, value = buffID });
            RewardComponent.AddReward(new RewardData(RewardSource.SuperShelf) { type = RewardType.Buff, value = buffID });
            Close();
        });
    }

    void AddBuff()
    {
        RewardComponent.AddReward(new RewardData(RewardSource.SuperShelf) { type = RewardType.Buff, value = buffID });
        Close();
    }
}

public class SuperShelfViewCtrl : UIController
{
    [Inject]
    BuffComponent BuffComponent { get; set; }
    [Inject]
    ShopComponent ShopComponent { get; set; }

    protected override void Start()
    {
        base.Start();
        // On start, Advance snacks are taken off if the buff is missing.
        TakeOffElement();
    }

    [ListenEventType(GameEvent.NoSuperShelfBuff)]
    void NoSuperShelfBuff(Element element, ShelfSlot shelfSlot)
    {
        UIManager.Instance.ShowView(WindowType.SuperShelf, null);

        // Runs once the main UI returns: with the buff, the blocked element drops into its slot;
        // without it, Advance snacks are taken off again.
        UIManager.Instance.AddActionOnBackMainUI(() =>
        {
            if (BuffComponent.HasBuff(BuffType.AdvanceShelf))
            {
                ShopComponent.DropElementToShelf(element, shelfSlot);
            }
        else
        {
            TakeOffElement();
        }
        });
    }

    [ListenEventType(BuffEvent.OnRemoveBuff)]
    void OnRemoveBuff(BuffData buff)
    {
        // Only the AdvanceShelf buff is handled. Its removal takes Advance snacks off before the
        // offer shows, so the callback can put back exactly those items.
        if (buff.BuffType== BuffType.AdvanceShelf)
        {
            TakeOffElement();
            UIManager.Instance.ShowView(WindowType.SuperShelf, this);
            UIManager.Instance.AddActionOnBackMainUI(() =>
            {
                if (BuffComponent.HasBuff(BuffType.AdvanceShelf))
                {
                    foreach (var item in elements)
                    {
                        ShopComponent.PutElementOnShelf(item);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Holds the snacks from the last TakeOffElement run that got past the buff check; each such
    /// run clears it, so only the latest batch can be restored.
    /// </summary>
    List<Element> elements = new List<Element>();

    void TakeOffElement()
    {
        // While the buff is active nothing is removed, and elements keeps its earlier contents.
        if (BuffComponent.HasBuff(BuffType.AdvanceShelf))
        {
            return;
        }
        var sellingElements = ShopComponent.GetSellingElements();
        elements.Clear();
        foreach (var item in sellingElements)
        {
            if (item.quality== QualityType.Advance)
            {
                ShopComponent.TakeOffElement(item);
                elements.Add(item);
            }
        }
    }
}
