/*
 * Keeps the entity's active timed buffs keyed by config id, counts their timers down each frame,
 * removes expired ones and sums buff values by kind for other components. Adding an id that is
 * already present extends its timer instead of creating a second entry, so stacking changes
 * duration, not value. Changes are reported both as dispatched BuffEvent messages and through the
 * OnBuffChange event. While an AutoMerge buff is active, Update also drives the shop's automatic
 * merging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameConfig;
using System.Numerics;
using Dorrimex.Framework;

[System.Serializable]
public class BuffComponent : EntityComponent
{
    [Serialize(Key = "buffs", IsProperty = false)]
    public readonly Dictionary<int, BuffData> buffs = new Dictionary<int, BuffData>();
    /// <summary>
    /// Scratch list filled during Update with expired buffs. They are removed only after the
    /// dictionary loop, because removing from a Dictionary while enumerating it throws.
    /// </summary>
    public List<BuffData> removeList = new List<BuffData>();

    public BuffComponent() { }

    public BuffComponent(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    public event System.Action OnBuffChange;

    public void AddBuff(int id)
    {
        var buff = new BuffData();
        buff.id = id;
        // A new buff starts with the configured BuffTime as its remaining seconds.
        buff.timer = buff.Vo.BuffTime;
        AddBuff(buff);
    }

    public void AddBuff(BuffData buff)
    {
        if (!buffs.ContainsKey(buff.id))
        {
            buffs.Add(buff.id, buff);
            Dispatch(BuffEvent.OnAddBuff, buff);
        }
        else
        {
            // Stacking example: an existing timer of 100 plus an incoming 300 is 400, which a
            // BuffMaxTime of 360 caps to 360.
            var existing = buffs[buff.id];
            existing.timer += buff.timer;
            existing.timer = Mathf.Min(buff.Vo.BuffMaxTime, existing.timer);
            Dispatch(BuffEvent.OnBuffUpdate, existing);
        }
        OnBuffChange?.Invoke();
    }

    public BuffData GetBuff(int id)
    {
        if (buffs.ContainsKey(id))
        { 
            return buffs[id];
        }
        return null;
     
    }

    public bool HasBuff(BuffType buffType)
    {
        return GetBuffsByType(buffType).Count > 0;
    }

    public bool HasBuff(int id)
    {
        return buffs.ContainsKey(id);
    }

    public void RemoveBuff(int id)
    {
        if (buffs.ContainsKey(id))
        {
            var data = buffs[id];
            buffs.Remove(id);
            Dispatch(BuffEvent.OnRemoveBuff, data);
            OnBuffChange?.Invoke();
        }
    }

    public float GetValueByType(BuffType type)
    {

        // Sums Vaule over every buff whose config kind matches, then adds fixed VIP bonuses and,
        // for earnings, any positive store rate. For example, two earnings buffs worth 1 each plus
        // VIP give 2.2 before the store rate.
        var typeBuffs = buffs.Where(a => a.Value.Vo.BuffKind.Equals((int)type)).Select(a=>a.Value);

        var total = 0f;
        foreach (var buff in typeBuffs)
        {
            total += buff.Vo.Vaule;
        }
        if (GetModule<StateModel>().Vip)
        {
            if (type == BuffType.EarningsMultiplied)
            {
                total += 0.2f;
            }
            else if (type == BuffType.SpeedMultiplied)
            {
                total += 0.5f;
            }
        }

        if (type == BuffType.EarningsMultiplied)
        {
            var rate = GetCom<StoreComponent>().CurrentInfo.EarningRate;
            if (rate > 0)
            {
                total += rate;
            }
        }
        return total;
    }

    public float GetBuffTimeByType(BuffType type)
    {
        var typeBuffs = GetBuffsByType(type);
        // Returns the longest remaining timer among buffs of this kind, or -1 when there are none.
        var time = -1f;
        if (typeBuffs.Count > 0)
        {
            time = typeBuffs.Max(a => a.timer);
        }
        return time;
    }

    public List<BuffData> GetBuffsByType(BuffType type)
    {
        return buffs.Where(a => a.Value.Vo.BuffKind.Equals((int)type)).Select(a => a.Value).ToList();
    }

    float autoMergeTimer = 0;
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        foreach (var entry in buffs)
        {
            entry.Value.timer -= deltaTime;
            if (entry.Value.timer <= 0)
            {
                removeList.Add(entry.Value);
            }

            // The shared merge timer advances once per AutoMerge buff per frame, and only while
            // the main window is shown and no guide runs. It triggers one shop AutoMerge each time
            // it reaches 1.5 seconds.
            if (entry.Value.BuffType.Equals(BuffType.AutoMerge))
            {
                if (UIManager.CurrentWindowType.Equals(WindowType.Main) && !GetModule<GuideModel>().IsGuiding)
                {
                    autoMergeTimer += deltaTime;
                }

                if (autoMergeTimer >= 1.5f)
                {
                    GetCom<ShopComponent>().AutoMerge();
                    autoMergeTimer = 0f;
                }

            }

        }

        if (removeList.Count > 0)
        {
            foreach (var buff in removeList)
            {
                // The end message carries the buff type and is sent before RemoveBuff, which then
                // dispatches its own removal events.
                Dispatch(LanterMes.BuffEnd, buff.BuffType);
                RemoveBuff(buff.id);
            }
            removeList.Clear();
        }

    }

}
