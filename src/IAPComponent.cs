/*
 * Connects the game to the in-app purchase manager. Init subscribes to its success, failure and
 * initialized callbacks, and purchase requests use the config row id as the product id. A
 * successful product purchase is mapped back to its config row and paid out as diamond and gold
 * rewards. A subscription purchase turns on VIP and grants a one-time slot gift. The component
 * also reports whether the daily repeating growth gift window is open.
 */
using System.Linq;
using GameConfig;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Dorrimex.Framework;
using Dorrimex.Analysis;
using UnityEngine.Purchasing;
using System;

[System.Serializable]
public class IAPComponent : EntityComponent
{
    public IAPComponent() { }

    public IAPComponent(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }

    StateModel stateModel => GetModule<StateModel>();

    ShopComponent shopCom => GetCom<ShopComponent>();

    public override void Init(IEntity parent)
    {
        base.Init(parent);
        UnityIAPManager.Instance.onPurchaseFailed += OnPurchaseFailed;
        UnityIAPManager.Instance.onPurchaseSuccess += ProcessPurchase;
        UnityIAPManager.Instance.onInitialized += OnPurchaseInitialized;

    }

    /// <summary>
    /// 判断礼包是否开启
    /// </summary>
    public bool IsGiftOpen()
    {
        return GetLeftGiftTime() > 0;
    }

    /// <summary>
    /// 返回礼包剩余开启时间
    /// 0表示没开启
    /// </summary>
    public float GetLeftGiftTime()
    {
        var data = GetGiftData();
        if (data == null) { return 0f; }
        var now = TimeManager.Now;
        // A missing gift row, or a non-positive interval or show time, means the gift is never
        // open.
        if (data.Interval <= 0 || data.ShowTime <= 0) { return 0f; }
        var p = (double)now.TimeOfDay.TotalHours / data.Interval;
        // The day is split into windows of Interval hours counted from midnight, and the gift
        // shows for the first ShowTime hours of each. With Interval 6 and ShowTime 2, at 13:30 the
        // window starts at 12 and ends at 14, giving 1800 seconds left; at 15:00 it returns 0.
        var time = Mathf.FloorToInt((float)p) * data.Interval + data.ShowTime;
        // The result is in seconds, converted from the remaining fraction of an hour.
        if (time > now.TimeOfDay.TotalHours) { return 3600 * (time - (float)now.TimeOfDay.TotalHours); }
        return 0;
    }

    /// <summary>
    /// 成长礼包
    /// </summary>
    public GoodsPrice GetGiftData()
    {
        var data = GetConfig<GoodsPriceCfg>().Find(a => a.GoodsKind == (int)GoodsKind.GrownGoods);
        return data;
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    public void BuyGoods(GoodsPrice goods)
    {
        AnalysisManager.Instance.Event("Purchase", "GoodsID", goods.GoodsID, "State", "Show");
        UnityIAPManager.Instance.BuyProduct(goods.id.ToString());
    }

    /// <summary>
    /// 购买vip
    /// </summary>
    public void BuyVip()
    {
        if (stateModel.Vip) { return; }
        var goods = GetConfig<GoodsPriceCfg>().Where(a => a.GoodsKind == (int)GoodsKind.Subscription).First();

        UnityIAPManager.Instance.BuyProduct(goods.id.ToString());
        AnalysisManager.Instance.Event("Member", "State", "Show");
    }

    public void RestoreVipGift()
    {
        if (stateModel.Vip)
        {
            // An active VIP flag is checked first. Otherwise the store's subscription state
            // decides whether VIP is restored.
            Dispatch(GameEvent.GameMessage, MessageType.AlreadyVip);
        }
        else if (IsVip())
        {
            GiveVipGift();
            Dispatch(GameEvent.GameMessage, MessageType.RestoreSuccess);
        }
        else
        {
            Dispatch(GameEvent.GameMessage, MessageType.VipNotPurchased);
        }
    }

    public bool IsVip()
    {
        var goods = GetConfig<GoodsPriceCfg>().Find(a => a.GoodsKind == (int)GoodsKind.Subscription);
        var info = UnityIAPManager.Instance.GetSubscriptionInfo(goods.id.ToString());
        // Only a subscription info reporting Result.True counts as subscribed; a missing info
        // counts as not subscribed.
        if (info == null || info.isSubscribed() != Result.True) { return false; }
        return true;
    }

    private void GiveVipGift()
    {
        if (!stateModel.Vip.Value)
        {
            stateModel.Vip.Value = true;
        }
        // VIP is switched on every time, but IsVipGiftGived guards the slot gift so it is granted
        // at most once.
        if (stateModel.IsVipGiftGived) { return; }
        stateModel.IsVipGiftGived = true;
        // During the guide the slots are added directly. Otherwise two table slots and two shelf
        // slots are queued as IAP rewards to be confirmed later.
        if (GetModule<GuideModel>().IsGuiding)
        {
            shopCom.AddTableSlot();
            shopCom.AddTableSlot();
            shopCom.AddShelfSlot();
            shopCom.AddShelfSlot();
        }
        else
        {
            GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.IAP) { type = RewardType.TableSlot, value = 2 });
            GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.IAP) { type = RewardType.ShelfSlot, value = 2 });
        }
        AnalysisManager.Instance.Event("Member", "State", "Success");
    }

    private void OnPurchaseInitialized()
    {
        // Once the store is ready, a subscription that is no longer active clears the saved VIP
        // flag. This callback never sets the flag.
        if (!IsVip())
        {
            stateModel.Vip.Value = false;
        }
    }

    /// <summary>
    /// 购买东西的回调
    /// </summary>
    private void ProcessPurchase(string idStr)
    {
        if (!string.IsNullOrEmpty(idStr) && int.TryParse(idStr, out int id))
        {
            var goodsDef = GetConfig<GoodsPriceCfg>()[id];
            if (goodsDef == null) { return; }
            // The row's ProducType picks the branch. Other products pay Goods diamonds plus
            // BoostsTime hours of offline earning as gold; for example, a speed of 10 per second
            // for 2 hours gives 72000 gold.
            if (goodsDef.ProducType != (int)GoodsKind.Subscription)
            {
                if (goodsDef.Goods > 0)
                {
                    var reward = new RewardData(RewardSource.IAP) { type = RewardType.Dimond, value = goodsDef.Goods };
                    GetCom<RewardComponent>().AddReward(reward);
                }
                if (goodsDef.BoostsTime > 0)
                {
                    var addGold = shopCom.GetOffLineEarningSpeed() * goodsDef.BoostsTime * 3600;
                    var reward = new RewardData(RewardSource.IAP) { type = RewardType.Glod, value = addGold };
                    GetCom<RewardComponent>().AddReward(reward);
                }
                AnalysisManager.Instance.Event("DiamondOutPut", "Type", "Purchase", "Count", goodsDef.Goods);
                AnalysisManager.Instance.Event("Purchase", "GoodsID", goodsDef.GoodsID, "State", "Success");
            }
            else
            {
                GiveVipGift();
            }
        }
        // Data is saved after every success callback, including ones whose id could not be parsed.
        GameManager.Instance.SaveData();
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    private void OnPurchaseFailed(string id, string reason)
    {
        AnalysisManager.Instance.Event("Purchase", "GoodsID", id, "State", "Failed ,reason:" + reason);
    }
}
