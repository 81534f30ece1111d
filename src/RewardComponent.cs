/*
 * Holds the queue of pending rewards and applies each one to the game when it is confirmed.
 * Purchases, level-ups, VIP days, boosts and charm buys add RewardData entries through AddReward,
 * which dispatches OnAddReward. ConfirmReward later removes an entry and applies it by type to the
 * shop, buffs, state model or avatars. Offline earnings are kept apart in OffLineReward until the
 * player picks a payout option. Daily counters reset on the new-day event, and pending rewards,
 * lottery counts and VIP diamonds are serialized with the component.
 */
using System;
using System.Collections.Generic;
using GameConfig;
using UnityEngine;
using DG.Tweening;
using Dorrimex.Framework;
using Dorrimex.Analysis;

[System.Serializable]
public class RewardData : Base, System.Runtime.Serialization.ISerializable
{
    [Serialize(Key = "RewardType", IsProperty = false)]
    public RewardType type;
    [Serialize(Key = "value", IsProperty = false)]
    public double value;
    [Serialize(Key = "RewardSource", IsProperty = false)]
    public RewardSource source;


    public RewardData(RewardSource source)
    {
        this.source = source;
    }

    public RewardData(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context)
    {
        this.Deserialize(info);
    }

    /// <summary>
    /// Purchase and offline rewards report that they cannot be doubled; every other source can.
    /// </summary>
    public bool CanDouble
    {
        get { return source != RewardSource.IAP && source != RewardSource.OffLineReward; }
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context)
    {
        this.Serialize(info);
    }

}

[System.Serializable]
public class RewardComponent : EntityComponent
{
    [Serialize(Key = "rewards", IsProperty = false)]
    public readonly List<RewardData> rewards = new List<RewardData>();
    [Serialize(Key = "FirstFreeLottery", IsProperty = false)]
    public bool FirstFreeLottery = true;
    [Serialize(Key = "LotteryTimes", IsProperty = false)]
    public int LeftLotteryTimes { get; set; }

    [Serialize(Key = "VipDiamondReward", IsProperty = false)]
    public Property<int> VipDiamondReward = new Property<int>(0);

    /// <summary>
    /// Queue of level config ids whose diamond reward has not been collected yet; GiveLvUpDiamond
    /// consumes it from the front.
    /// </summary>
    [Serialize(Key = "levelDiamonds", IsProperty = false)]
    public readonly List<int> levelDiamonds = new List<int>();
    [Serialize(Key = "OffLineReward", IsProperty = false)]
    public readonly Property<double> OffLineReward = new Property<double>(0);

    public RewardComponent() { }

    public RewardComponent(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override void Init(IEntity parent)
    {
        base.Init(parent);
        // A freshly created component starts with the configured SkipLimit lottery count, while a
        // loaded one keeps its saved count.
        if (!isLoadData)
        {
            LeftLotteryTimes = Singleton<ConfigManager>.Instance.BasicConfig.SkipLimit;
        }
        // Offline earnings are checked on every Init, so loading after a long absence fills
        // OffLineReward straight away.
        CheckOffLineReward();
    }

    public RewardData GetReward()
    {
        if (rewards.Count > 0)
        {
            // The list works as a queue: the oldest pending reward is returned without being
            // removed.
            return rewards[0];
        }
        return null;
    }

    public void AddBoostsReward(int hours)
    {
        // Gold is the offline earning speed per second times the hours in seconds; a speed of 5
        // for 2 hours gives 36000.
        var addGold = GetCom<ShopComponent>().GetOffLineEarningSpeed() * hours * 3600;
        var reward = new RewardData(RewardSource.Boosts) { type = RewardType.Glod, value = addGold };
        AddReward(reward);
    }

    public void AddReward(RewardData reward)
    {
        rewards.Add(reward);
        Dispatch(RewardEvent.OnAddReward, reward);
    }

    public void AddRewards(List<RewardData> rewards)
    {
        foreach (var reward in rewards)
        {
            AddReward(reward);
        }
    }



    public bool RemoveReward(RewardData reward)
    {
        return rewards.Remove(reward);
    }

    /// <summary>
    /// 领取升级钻石奖励
    /// </summary>
    public void GiveLvUpDiamond()
    {
        if (levelDiamonds.Count > 0)
        {
            var cfg = GetConfig<GameConfig.LevelValueCfg>()[levelDiamonds[0]];
            levelDiamonds.RemoveAt(0);
            AddReward(new RewardData(RewardSource.LevelTask) { type = RewardType.Dimond, value = cfg.DiamondsReward });
            AnalysisManager.Instance.Event("DiamondOutPut", "Type", "Task", "Count", cfg.DiamondsReward);
            Dispatch(RewardEvent.OnOpenLevelReward);
        }
    }

    /// <summary>
    /// 领取离线奖励
    /// </summary>
    public void GetOfflineReward(OffLineRewardType type)
    {
        if (OffLineReward > 0)
        {
            Debug.Log("On Confirm Offline Reward--->" + type);
            // Normal pays the pending amount once, Diamond spends 5 diamonds to pay three times
            // that amount, and FreeVideo pays twice the amount. Each option clears the pending
            // amount afterwards. If the diamond spend fails, nothing is paid and the amount stays
            // pending.
            switch (type)
            {
                case OffLineRewardType.Normal:
                    Dispatch(RewardEvent.OnGetOffLineReward);
                    AddReward(new RewardData(RewardSource.OffLineReward) { type = RewardType.Glod, value = OffLineReward });
                    OffLineReward.Value = 0;
                    break;
                case OffLineRewardType.Diamond:
                    if (GetModule<StateModel>().MinusDiamond(5))
                    {
                        AnalysisManager.Instance.Event("DiamondUsed", "Type", "OfflineReward", "Count", 5);
                        Dispatch(RewardEvent.OnGetOffLineReward);
                        AddReward(new RewardData(RewardSource.OffLineReward) { type = RewardType.Glod, value = OffLineReward * 3 });
                        OffLineReward.Value = 0;
                    }
                    break;
                case OffLineRewardType.FreeVideo:
                    Dispatch(RewardEvent.OnGetOffLineReward);
                    AddReward(new RewardData(RewardSource.OffLineReward) { type = RewardType.Glod, value = OffLineReward * 2 });
                    OffLineReward.Value = 0;
                    break;

            }

        }
    }

    public void BuyCharm(bool isFree)
    {
        var buffTime = GetCom<BuffComponent>().GetBuffTimeByType(BuffType.SpeedMultiplied);
        var maxT = GetConfig<GameConfig.BuffVauleCfg>()[2].BuffMaxTime;
        // GetBuffTimeByType returns -1 when there is no speed buff, so the purchase goes ahead. It
        // stops only when the remaining time already reaches the configured maximum.
        if (maxT <= buffTime) { return; }
        if (!isFree) {
            if (!GetModule<StateModel>().MinusDiamond(Singleton<ConfigManager>.Instance.BasicConfig.CharmPrice)) { return; }
            AnalysisManager.Instance.Event("DiamondUsed", "Type", "Charm", "Count", Singleton<ConfigManager>.Instance.BasicConfig.CharmPrice);
        }
        var reward = new RewardData(RewardSource.Charm) { type = RewardType.Buff, value = 2 };

        AddReward(reward);
        // The charm reward is confirmed right after being queued, so it becomes an AddBuff call
        // that extends an existing buff up to its cap.
        ConfirmReward(reward);
    }

    public void ConfirmAllRewards()
    {
        // Copied first because ConfirmReward removes each entry from the list being walked.
        var snapshot = rewards.ToArray();
        foreach (var reward in snapshot)
        {
            ConfirmReward(reward);
        }
    }

    public void ConfirmReward(RewardData reward)
    {
        // A null argument means confirm the oldest pending reward.
        if (reward == null) { reward = GetReward(); }
        if (reward == null) { return; }
        // The reward is removed before it is applied. An Element reward with an out-of-range
        // level, or a reward of an unhandled type, is therefore dropped without the OnHandleReward
        // dispatch.
        RemoveReward(reward);
        switch (reward.type)
        {
            case RewardType.Element:
                {
                    var max = Singleton<ConfigManager>.Instance.GetConfig<GameConfig.ElemtValueCfg>().Count;
                    if (reward.value < 1 || reward.value > max) { return; }
                    var element = new Element() { Level = (int)reward.value, sourceType = Element.SourceType.Reward, state = Element.State.Boxing };
                    GetCom<ShopComponent>().AddElementToQueue(element);
                    break;
                }

            case RewardType.Buff:
                {
                    GetCom<BuffComponent>().AddBuff((int)reward.value);
                    break;
                }
            case RewardType.Dimond:
                {
                    // The value is a double and is truncated to a whole number of diamonds.
                    GetModule<StateModel>().Diamond.Value += (long)reward.value;
                    break;
                }
            case RewardType.Glod:
                {
                    GetModule<StateModel>().AddMoney(reward.value);
                    break;
                }
            case RewardType.Box:
                {
                    // The box element level comes from the BoxValueCfg row for the shop's highest
                    // element level, and value elements of that level are queued.
                    int level = GetConfig<BoxValueCfg>()[(int)GetCom<ShopComponent>().MaxElementLevel].GoldBoxReward;
                    for (int i = 0; i < reward.value; i++)
                    {
                        GetCom<ShopComponent>().AddElementToQueue(new Element() { Level = level, sourceType = Element.SourceType.Reward, state = Element.State.Boxing });
                        AnalysisManager.Instance.Event("SnackOutput", "Type", "SnackGift", "Level", level, "DiamondUsed", 0);
                    }
                    break;
                }
            case RewardType.TableSlot: {
                    for (int i = 0; i < reward.value; i++)
                    {
                        GetCom<ShopComponent>().AddTableSlot();
                    }
                    break;
                }
            case RewardType.ShelfSlot:
                {
                    for (int i = 0; i < reward.value; i++)
                    {
                        GetCom<ShopComponent>().AddShelfSlot();
                    }
                    break;
                }
            case RewardType.Avatar:
                {
                    GetCom<AvatarComponent>().GetAvatar((int)reward.value);
                    break;
                }
            default:
                return;
        }
        Dispatch(RewardEvent.OnHandleReward, reward);

    }

    public void GetVipDailyReward()
    {
        // Set each new day for VIP players, paid out once as a queued diamond reward and then
        // cleared.
        if (VipDiamondReward > 0)
        {
            AddReward(new RewardData(RewardSource.VIP) { type = RewardType.Dimond, value = VipDiamondReward });
            AnalysisManager.Instance.Event("DiamondOutPut", "Type", "Member", "Count", VipDiamondReward);
            VipDiamondReward.Value = 0;
        }
    }


    /// <summary>
    /// 离线时间奖励
    /// </summary>
    private void CheckOffLineReward()
    {
        var lastTime = GetModule<StateModel>().LastLeaveTime;
        Debug.Log("lastTime-->" + lastTime);
        var span = TimeManager.Now - lastTime;
        if (span.TotalSeconds >= 60)
        {
            // Time away counts only from 60 seconds and is capped at OfflineMax hours. With
            // OfflineMax 2 and three hours away, 7200 seconds are paid at the offline earning
            // speed.
            var offlineSeconds = Math.Min(span.TotalSeconds, Singleton<ConfigManager>.Instance.BasicConfig.OfflineMax * 3600f);
            var addMoney = GetCom<ShopComponent>().GetOffLineEarningSpeed() * offlineSeconds;
            // Added rather than assigned, so unclaimed earnings from an earlier check are kept.
            OffLineReward.Value += addMoney;
            Dispatch(GameStateEvent.OnOffLineReward);
        }
    }

    [ListenEventType(GameStateEvent.OnNewDay)]
    private void OnNewDay()
    {
        LeftLotteryTimes = Singleton<ConfigManager>.Instance.BasicConfig.SkipLimit;
        if (GetModule<StateModel>().Vip)
        {
            // Replaces any unclaimed VIP diamonds rather than adding to them.
            VipDiamondReward.Value = Singleton<ConfigManager>.Instance.BasicConfig.MemberReward;
            Dispatch(RewardEvent.OnVipDailyReward);
        }
    }

    [ListenEventType(GameStateEvent.OnApplicationPause)]
    private void OnApplicationPause(bool isPause)
    {
        // Resuming the app, not pausing it, triggers another offline check.
        if (!isPause)
        {
            CheckOffLineReward();
        }
    }
}
