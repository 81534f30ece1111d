/*
 * Runs the shop's level-ups and snack purchases. ShopLevelData wraps one store-level config row
 * with its discount and earnings technology rows, and StoreComponent builds a list of them in Init
 * and reads the current one through CurrentInfo. A level-up is two calls: StartLevelUp charges the
 * cost and sets a finish time, and FinishLevelUp applies it once that time has passed. BuyElement
 * either waits for an interstitial ad or charges gold or diamonds, then puts a boxed element on an
 * empty table slot. Its purchase caps come from ShopComponent's highest element level and the
 * count of elements at that level.
 */
using Dorrimex.Analysis;
using GameConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// One store level's config row, plus the discount and earnings technology rows whose level matches
/// the row's DiscountLv and EarningLv.
/// </summary>
public class ShopLevelData : Base
{
    public ShopLevelData(int level)
    {
        StoreLevelInfo = this.GetConfig<StoreLevelInfoCfg>()[level];
        var techCfg = this.GetConfig<TechnologyValueCfg>();
        // Find gives null when no row matches, and DiscountRate and EarningRate then fall back to
        // 0.
        DiscountVo = techCfg.Find(a => a.BuffName1 == (int)TechnologyType.Discount && a.Level == StoreLevelInfo.DiscountLv);
        EarningVo = techCfg.Find(a => a.BuffName1 == (int)TechnologyType.Earnings && a.Level == StoreLevelInfo.EarningLv);

        // The lowest snack level on sale is five below the previous level's MaxSnackLv, never
        // below 1. For example, a previous max of 12 gives 7 and a previous max of 4 gives 1.
        if (level == 1)
        {
            MinSnackLv = 1;
        }
        else
        {
            var previousInfo = this.GetConfig<StoreLevelInfoCfg>()[level - 1];
            MinSnackLv = StoreLevelInfo.id == 1 ? 1 : Math.Max(1, previousInfo.MaxSnackLv - 5);
        }
    }

    public int Level => StoreLevelInfo.id;

    public float DiscountRate => DiscountVo != null ? DiscountVo.BuffEffect : 0;

    public float EarningRate => EarningVo != null ? EarningVo.BuffEffect : 0;

    public float CharmRate => StoreLevelInfo.CharmRate;

    public int MinSnackLv { get; private set; }

    public int MaxSnackLv => StoreLevelInfo.MaxSnackLv;

    public double Cost => StoreLevelInfo.Cost;

    public StoreLevelInfo StoreLevelInfo { get; private set; }
    public TechnologyValue DiscountVo { get; private set; }
    public TechnologyValue EarningVo { get; private set; }
}

[Serializable]
public class StoreComponent : EntityComponent
{
    /// <summary>
    /// The default DateTime lies far in the past, so the first spacing checks against these times
    /// pass.
    /// </summary>
    [Serialize("lastVideoTime")]
    public DateTime lastVideoTime = new DateTime();
    [Serialize("lastElementFreeLeveUpTime")]
    public DateTime lastElementFreeLeveUpTime = new DateTime();

    public StoreComponent() { }

    public StoreComponent(SerializationInfo info, StreamingContext context) : base(info, context) { }

    [Serialize("datas")]
    public readonly List<Goods> datas = new List<Goods>();
    /// <summary>
    /// Not saved and starts true. OnGuideEnd clears it for the start guide, and any paid purchase
    /// sets it again.
    /// </summary>
    public bool HasBuy { get; set; } = true;
    [Serialize("newElementFlag")]
    public int newElementFlag = 0;

    /// <summary>
    /// One-based and saved; Init clamps a loaded value into 1..number of built levels.
    /// </summary>
    [Serialize("StoreLevel")]
    private int StoreLevel = 1;
    [Serialize("remainLevelUpTime")]
    private DateTime levelUpTime = DateTime.MinValue;
    [Serialize("isUpgrading")]
    private bool isUpgrading;
    private List<ShopLevelData> shopLevelDatas;
    /// <summary>
    /// The shop's highest element level must already reach the current level's MaxSnackLv, and the
    /// top level must not have been reached.
    /// </summary>
    public bool CanLevelUp => StoreLevel < this.GetConfig<StoreLevelInfoCfg>().Count && CurrentInfo.MaxSnackLv <= shopCom.MaxElementLevel.Value;
    public ShopLevelData CurrentInfo => GetShopLevelData(StoreLevel);
    /// <summary>
    /// Null at level 1, because GetShopLevelData rejects 0.
    /// </summary>
    public ShopLevelData PreviousInfo => GetShopLevelData(StoreLevel - 1);
    public int CurShopLevel => StoreLevel;
    public int MaxShopLevel => this.GetConfig<StoreLevelInfoCfg>().Count;
    public bool IsUpgrading => isUpgrading;
    public DateTime LevelUpTime => levelUpTime;
    private ShopComponent shopCom => GetCom<ShopComponent>();
    /// <summary>
    /// Must run before CurrentInfo or any caps are read, since they all index shopLevelDatas.
    /// </summary>
    public override void Init(IEntity parent) {
        base.Init(parent);
        shopLevelDatas = new List<ShopLevelData>();
        for (int i = 0; i < this.GetConfig<StoreLevelInfoCfg>().Count; i++)
        {
            shopLevelDatas.Add(new ShopLevelData(i + 1));
        }
        StoreLevel = Mathf.Clamp(StoreLevel, 1, shopLevelDatas.Count);

    }

    public List<ShopLevelData> GetAllShopLevelInfo() {
        return shopLevelDatas;
    }

    /// <summary>
    /// Returns the first level whose MinSnackLv..MaxSnackLv contains lv, so the lower level wins
    /// where ranges overlap. Returns null when no range contains it.
    /// </summary>
    public ShopLevelData GetShopLevelInfoBySnackLv(int lv)
    {
        ShopLevelData info = null;
        foreach (var item in shopLevelDatas)
        {
            if (lv >= item.MinSnackLv && lv <= item.MaxSnackLv)
            {
                info = item;
                break;
            }
        }
        return info;
    }

    public ShopLevelData GetShopLevelData(int lv) => (lv > 0 && lv <= shopLevelDatas.Count) ? shopLevelDatas[lv - 1] : null;

    /// <summary>
    /// Returns false without charging if an upgrade is running or CanLevelUp fails. Otherwise it
    /// charges the current level's Cost and sets the finish time LevelUpTime seconds from now.
    /// </summary>
    public bool StartLevelUp()
    {
        if (IsUpgrading || !CanLevelUp)
            return false;
        if (!GetModule<StateModel>().MinusMoney(CurrentInfo.StoreLevelInfo.Cost))
            return false;
        levelUpTime = TimeManager.Now.AddSeconds(CurrentInfo.StoreLevelInfo.LevelUpTime);
        isUpgrading = true;
        return true;
    }

    /// <summary>
    /// Only moves the finish time earlier; the level still changes only through FinishLevelUp.
    /// </summary>
    public void SpeedUpUpgrade(int second)
    {
         levelUpTime -= new TimeSpan(0, 0, second);
    }

    /// <summary>
    /// Requires the finish time to be strictly before now.
    /// </summary>
    public bool CanFinishLevelUp => isUpgrading && LevelUpTime < TimeManager.Now;

    /// <summary>
    /// StoreLevel is raised before SetSkinsByStoreLevel, so the skins and the analytics event both
    /// use the new level. When the upgrade cannot finish yet, nothing happens.
    /// </summary>
    public void FinishLevelUp()
    {
        if (CanFinishLevelUp)
        {
            isUpgrading = false;
            StoreLevel++;
            SetSkinsByStoreLevel(CurShopLevel);
            Dorrimex.Analysis.AnalysisManager.Instance.Event("StoreLevel", ("Level", StoreLevel));
            Dispatch(ShopEvent.OnShopLevelUp);

        }
    }

    public bool CanBuyElementByFree()
    {
        var state = GetModule<StateModel>();
        var sinceLastVideo = TimeManager.Now - lastVideoTime;
        // Four conditions must all hold: the video reward level is at least 5, StoreVideoSpacing
        // seconds have passed since the last video, the highest element level is at least 3 above
        // the current MinSnackLv, and an interstitial ad is ready.
        return VideoRewardLevel >= 5 && sinceLastVideo.TotalSeconds > Singleton<ConfigManager>.Instance.BasicConfig.StoreVideoSpacing && (int)shopCom.MaxElementLevel - CurrentInfo.MinSnackLv >= 3 && ADInterface.Instance.IsInterstitialReady();
    }

    /// <summary>
    /// A price of 1000 with a 0.2 discount gives 800.
    /// </summary>
    public double GetGoodsPrice(Goods goods)
    {
        float priceFactor = 1 - CurrentInfo.DiscountRate;
        return goods.originalPrice * priceFactor;
    }

    /// <summary>
    /// Levels below 1 are ignored, and levels above the current MaxSnackLv only raise a message.
    /// The ad path acts only for the level equal to VideoRewardLevel. Its reward and timestamp are
    /// set in the callback given to ShowInterstitial, not here.
    /// </summary>
    public void BuyElement(int level, BuyType buyType)
    {
        if (level < 1)
            return;
        if (level > CurrentInfo.MaxSnackLv) {
            Dispatch(GameEvent.GameMessage, MessageType.ShopLevelLimt);
            return;
        }
        if (buyType == BuyType.AdReward)
        {
            if (CanBuyElementByFree() && level == VideoRewardLevel)
            {
                ADInterface.Instance.ShowInterstitial("Shop",()=> {
                    lastVideoTime = TimeManager.Now;
                    GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.Shop) { type = RewardType.Element, value = level });
                    Dispatch(ShopEvent.OnLastFreeTimeChange);
                    Dorrimex.Analysis.AnalysisManager.Instance.Event("SnackOutput",("Type", "RewardVedio"),("Level", level),("DiamondUsed", 0));

                });
            }
        }
        else
        {
            // The empty slot is checked before any currency is taken, so a full table costs
            // nothing.
            TableSlot emptyTable = shopCom.FindEmptyTableSlot();
            if (emptyTable == null)
            {
                Dispatch(GameEvent.GameMessage, MessageType.NoTableSlot);
                return;
            }

            ElemtValue elementVo = this.GetConfig<ElemtValueCfg>()[level];
            Goods goods = GetGoodsByLevel(level);
            double totalCoin = GetGoodsPrice(goods);

            int diamondsUsed = 0;
            // Gold buys are capped by MaxGlodCanBuyLevel, pay the discounted goods price, and
            // alone count buyTimes. Diamond buys pay the config's sanckDemond instead.
            if (buyType == BuyType.Glod)
            {
                if (level > MaxGlodCanBuyLevel || !GetModule<StateModel>().MinusMoney(totalCoin)) {
                    AnalysisManager.Instance.Event("CoinLacking", ("Level", level));
                    return;
                }
                    
                goods.buyTimes += 1;
            }
            if (buyType == BuyType.Dimond)
            {
                if (level > MaxDimondCanBuyLevel || !GetModule<StateModel>().MinusDiamond(elementVo.sanckDemond))
                    return;
                diamondsUsed = elementVo.sanckDemond;
                AnalysisManager.Instance.Event("DiamondUsed", ("Type", "SnackLevel"), ("Count",  elementVo.sanckDemond));
            }

            HasBuy= true;
            Element element = new Element();
            element.Level = level;
            element.state = Element.State.Boxing;
            element.sourceType = Element.SourceType.Buy;
            shopCom.AddElementOnTable(element, emptyTable);
            Dispatch(ShopEvent.OnBuyGoods, goods);

            AnalysisManager.Instance.Event("SnackOutput", ("Type", "SnackShop"), ("Level", level), ("DiamondUsed", diamondsUsed));

            // The crit roll is made only for gold buys of level 5 or more whose level + 2 fits
            // both the shop's MaxSnackLv and the config. On success it records the time and
            // dispatches OnCrit with the element for UpgradeElement to handle.
            if (CanFreeUpElementLv(element) && level >= 5 &&level+2<= CurrentInfo.MaxSnackLv && level + 2 <= this.GetConfig<ElemtValueCfg>().Count && buyType==BuyType.Glod)
            {
                if (Singleton<ConfigManager>.Instance.BasicConfig.Crit.RandomRange(0, 0.1f))
                {
                    lastElementFreeLeveUpTime = TimeManager.Now;
                    Dispatch(ShopEvent.OnCrit, element);
                }
            }
        }
    }

    /// <summary>
    /// Take a highest level of 10: a count of 9 or more gives 10, 5 to 8 gives 9, and anything less
    /// gives 8. The result is then raised to at least MinSnackLv and 2.
    /// </summary>
    public int MaxDimondCanBuyLevel{
        get {
            Property<int> maxLevel = shopCom.MaxElementLevel;
            Property<int> maxLevelCount = shopCom.maxLvElementCount;
            int level=0;

            if (maxLevelCount>=9)
                level = maxLevel;
            else if (maxLevelCount >= 5)
                level = maxLevel - 1;
            else
                level = maxLevel-2;
            
            level= Mathf.Min(level, maxLevel);
            level = Mathf.Max(CurrentInfo.MinSnackLv, level, 2);
            return level;
        }
    }
    /// <summary>
    /// Two below the diamond cap, for example 10 gives 8, with the same floors, so both caps can be
    /// equal when a floor applies.
    /// </summary>
    public int MaxGlodCanBuyLevel
    {
        get
        {
            int level = MaxDimondCanBuyLevel - 2;

            level = Mathf.Min(level, shopCom.MaxElementLevel.Value);
            level = Mathf.Max(CurrentInfo.MinSnackLv, level, 2);
            return level;
        }
    }

    /// <summary>
    /// The free ad level is the same as the gold cap.
    /// </summary>
    public int VideoRewardLevel => MaxGlodCanBuyLevel;

    /// <summary>
    /// True once LevelUpSpacing seconds have passed since the last free level-up and a rewarded
    /// video is ready.
    /// </summary>
    public bool CanFreeUpElementLv(Element element)
    {
        var state = GetModule<StateModel>();
        var sinceLastFreeLevelUp = TimeManager.Now - lastElementFreeLeveUpTime;

        return sinceLastFreeLevelUp.TotalSeconds > Singleton<ConfigManager>.Instance.BasicConfig.LevelUpSpacing && ADInterface.Instance.IsRewardedVideoReady();
    }

    /// <summary>
    /// Replaces the element with a reward element two levels higher. The free path charges nothing,
    /// and the paid path does nothing if CritDiamondPrice diamonds cannot be taken.
    /// </summary>
    public void UpgradeElement(Element element,bool isFree)
    {
        if (isFree)
        {
            shopCom.RemoveElement(element);
            GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.UpgradeElement) { type = RewardType.Element, value = element.Level + 2 });
            AnalysisManager.Instance.Event("SnackOutput", ("Type", "UpgradeElement"), ("Level",  element.Level), ("DiamondUsed", 0));

        }
        else
        {
            if (GetModule<StateModel>().MinusDiamond(Singleton<ConfigManager>.Instance.BasicConfig.CritDiamondPrice))
            {
                shopCom.RemoveElement(element);
                GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.UpgradeElement) { type = RewardType.Element, value = element.Level + 2 });
                AnalysisManager.Instance.Event("SnackOutput", ("Type", "UpgradeElement"), ("Level",  element.Level), ("DiamondUsed", Singleton<ConfigManager>.Instance.BasicConfig.CritDiamondPrice));

            }
        }
    }

    public void QuickBuy()
    {
        // The level comes from the box config row for the current highest element level, and the
        // buy then follows the normal gold path with its checks.
        int level = this.GetConfig<BoxValueCfg>()[shopCom.MaxElementLevel].QuickBuy;
        BuyElement(level, BuyType.Glod);
    }

    public void BuyBoosts(Boosts boosts)
    {
        if (GetModule<StateModel>().MinusDiamond(boosts.diamond))
        {
            AnalysisManager.Instance.Event("DiamondUsed", ("Type", "TimeMachine"), ("Count",  boosts.diamond));
            // Earning speed times hours times 3600; for example, 5 per second for 2 hours gives
            // 36000 gold.
            var offlineGold = shopCom.GetOffLineEarningSpeed() * boosts.hour * 3600d;
            var rewardData = new RewardData(RewardSource.Boosts) { type = RewardType.Glod, value = offlineGold };
            GetCom<RewardComponent>().AddReward(rewardData);
        }


    }

    /// <summary>
    /// Lists Normal-quality goods from the current MinSnackLv up to the last config level. As a
    /// side effect, it creates any missing goods entries.
    /// </summary>
    public List<Goods> GetSellingGoods()
    {
        List<Goods> sellingGoods = new List<Goods>();
        int max = this.GetConfig<ElemtValueCfg>().Count;
        for (int i = CurrentInfo.MinSnackLv; i <= max; i++)
        {
            var goods = GetGoodsByLevel(i);
            if (goods.quality == QualityType.Normal)
                sellingGoods.Add(goods);
        }
        return sellingGoods;
    }

    /// <summary>
    /// Creates and stores a missing entry on demand. For a level past the config count it returns
    /// null.
    /// </summary>
    public Goods GetGoodsByLevel(int level)
    {
        Goods goods = datas.Find((a) => { return a.level == level; });

        if (goods == null && level <= this.GetConfig<ElemtValueCfg>().Count)
        {
            goods = new Goods() { level = level };
            datas.Add(goods);
        }
        return goods;

    }

    /// <summary>
    /// Takes the avatars whose id modulo 100 equals the level's skin group, for example 205 for
    /// group 5. Each is granted and then selected, in config order.
    /// </summary>
    public void SetSkinsByStoreLevel(int level)
    {
        var id = this.GetConfig<StoreLevelInfoCfg>()[level].SkinGroupID;
        IEnumerable<AvatarInfo> avatars = this.GetConfig<AvatarInfoCfg>().Where(a => a.id % 100 == id);
        foreach (var item in avatars)
        {
            GetCom<AvatarComponent>().GetAvatar(item.id);
            GetCom<AvatarComponent>().SelectAvatar(item.id);
        }
        
    }

    /// <summary>
    /// Uses the same id modulo 100 match as SetSkinsByStoreLevel, but only returns the avatars.
    /// </summary>
    public List<AvatarInfo> GetStoreLevelAvatars(int level) {
        var info = GetShopLevelData(level);
        var id = info.StoreLevelInfo.SkinGroupID;
        List<AvatarInfo> avatars = this.GetConfig<AvatarInfoCfg>().Where(a => a.id % 100 == id).ToList();
        return avatars;
    }
    #region 事件处理
    /// <summary>
    /// Refreshes the new-element marker to the current diamond cap whenever the highest element
    /// level changes.
    /// </summary>
    [ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
    void OnElementMaxLevelUpdate(int level) {
        newElementFlag = MaxDimondCanBuyLevel;

    }

    [ListenEventType(GuideEvent.OnGuideEnd)]
    void OnGuideEnd(GuideStep step) {
        if (step == GuideStep.StartGuide) {
            HasBuy = false;
        }
    }

    #endregion
}
