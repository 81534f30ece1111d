/*
 * Tracks which competitor the player currently faces and which daily earning rewards have been
 * claimed, and persists both. Rewards come in groups of three per shop level. Advancing to the
 * next competitor needs all three of the current level's rewards claimed and the shop's total
 * earning at least the competitor's NextThreshold. Claiming a reward queues a snack element
 * through RewardComponent.
 */
using System.Collections.Generic;
using System.Linq;
using GameConfig;
using System.Numerics;
using UnityEngine;
using DG.Tweening;
using Dorrimex.Framework;
using Dorrimex.Analysis;
using Dorrimex.Extensions;

[System.Serializable]
public class CompetitorComponent : EntityComponent
{
    [Serialize(Key ="CurCompetitorID",IsProperty =false)]
    private int CurCompetitorID =1;

    [Serialize(Key = "earningRewarded", IsProperty = false)]
    private HashSet<int> earningRewarded = new HashSet<int>();

    public readonly Property<CompetitorDef> CurCompetitor = new Property<CompetitorDef>();

    public CompetitorComponent() { }

    public CompetitorComponent(System.Runtime.Serialization.SerializationInfo info,
       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override void Init(IEntity parent)
    {
        base.Init(parent);
        CurCompetitor.Value = GetConfig<CompetitorDefCfg>()[CurCompetitorID];
        // Installed after the initial load, so later assignments write the new competitor's id
        // back into the serialized CurCompetitorID.
        CurCompetitor.Setter = c => {
            CurCompetitorID = c.id;
            return c; };
    }

    public bool CanChangeCompetitor()
    {
        // An id at or above the config count means the last competitor is current, so there is no
        // next one.
        if (CurCompetitorID >= GetConfig<CompetitorDefCfg>().Count)
        {
            return false;
        }
        var rewards = GetRewards(CurCompetitor.Value.ShopLevel);
        foreach (var reward in rewards)
        {
            if (!DidRewardGive(reward.id)) { return false; }
        }
        if (GetCom<ShopComponent>().TotleEarning.Value < new BigInteger(CurCompetitor.Value.NextThreshold)) { return false; }
        return true;
    }

    /// <summary>
    /// 获得每日赚钱奖励
    /// </summary>
    public List<EarningReward> GetRewards(int level)
    {
        var list = new List<EarningReward>();
        var rewardCfgs = GetConfig<EarningRewardCfg>().ToList();
        // Rewards are laid out three per level in config order: level 1 reads entries 0 to 2, and
        // level 2 reads entries 3 to 5.
        int firstIndex = 3 * (level - 1);
        for (int j = 0; j < 3; j++)
        {
            var reward = rewardCfgs[firstIndex + j];
            if (reward != null)
            {
                list.Add(reward);
            }
        }
        return list;
    }

    public void NextCompetitor()
    {
        if (CanChangeCompetitor())
        {
            // The current competitor's TotleEarning is added to the shop total before switching.
            // The setter then moves CurCompetitorID to the next id.
            GetCom<ShopComponent>().TotleEarning.Value += new BigInteger(CurCompetitor.Value.TotleEarning);
            CurCompetitor.Value = GetConfig<CompetitorDefCfg>()[CurCompetitorID + 1];

        }
    }

    public CompetitorDef GetCurCompetitor()
    {
        return CurCompetitor.Value;
    }

    public void GiveReward(int id)
    {
        // An already claimed reward is ignored silently. One that fails CanTakeReward produces a
        // CantGiveReward message instead.
        if (earningRewarded.Contains(id)) { return; }

        if (CanTakeReward(id))
        {
            earningRewarded.Add(id);
            var reward = GetConfig<EarningRewardCfg>()[id];
            GetCom<RewardComponent>().AddReward(new RewardData(RewardSource.DailyPaper) { type = RewardType.Element, value = reward.SnackID });
            // The analytics type is the reward's position within its group of three: id 4 reports
            // 1, and id 6 reports 3.
            AnalysisManager.Instance.Event("Daily", "Day", GetModule<GameModel>().Day.Value, "Level", CurCompetitor.Value.ShopLevel, "Type", (id % 3 == 0 ? 3 : id % 3));
        }
        else
        {
            Dispatch(GameEvent.GameMessage, MessageType.CantGiveReward);
        }
    }

    public bool DidRewardGive(int id)
    {
        return earningRewarded.Contains(id);
    }

    public bool CanTakeReward(int id)
    {
        var reward = GetConfig<EarningRewardCfg>()[id];
        if (reward == null || earningRewarded.Contains(id)) { return false; }
        var need = new BigInteger(reward.TotleEarning);
        var shop = GetCom<ShopComponent>();
        // A reward is claimable when it is unclaimed, the shop's total earning reaches its
        // TotleEarning and the highest element level reaches NeedMaxSnackLv.
        if (need <= shop.TotleEarning && reward.NeedMaxSnackLv <= shop.MaxElementLevel.Value) { return true; }
        return false;
    }

    public EarningReward GetFirstCanTakeReward()
    {
        var com = GetCom<ShopComponent>();
        foreach (var reward in GetConfig<EarningRewardCfg>())
        {
            var need = new BigInteger(reward.TotleEarning);
            // Scans in config order and returns the first claimable reward, or null when none is.
            if (CanTakeReward(reward.id)) { return reward; }
        }
        return null;
    }

}
