/*
 * Keeps a persisted level for each technology type and reads each level's price and effect from
 * TechnologyValueCfg. A row matches when its BuffName1 equals the type and its Level equals the
 * level. BuyTechnology accepts only the level directly above the current one. It charges through
 * StateModel, logs an analytics event and raises OnCurLevelUpdate, or raises a NoEnoughMoney
 * message when the charge fails. IsOwned, IsCanBuy and IsLock sort levels into three groups: at or
 * below the current level, exactly one above, and two or more above. The rate getters return 0
 * when no row matches the current level.
 */
using Dorrimex.Analysis;
using GameConfig;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class TechnologyComponent : EntityComponent
{
    [Serialize("curLevels")]
    public readonly Dictionary<TechnologyType, int> curLevels = new Dictionary<TechnologyType, int>();

    public TechnologyComponent()
    {
        // Only these two types get starting entries; indexing curLevels with any other type throws
        // KeyNotFoundException.
        curLevels.Add(TechnologyType.Discount, 0);
        curLevels.Add(TechnologyType.Earnings, 0);
    }

    public TechnologyComponent(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    private StateModel stateModel;

    public override void Init(IEntity parent)
    {
        base.Init(parent);

        // Cached here, so BuyTechnology depends on Init having run first.
        stateModel = this.GetModule<StateModel>();
    }

    public void BuyTechnology(TechnologyValue value)
    {
        int nextLevel = value.Level;
        TechnologyType type = (TechnologyType)value.BuffName1;

        // At level 2, only a value with Level 3 is bought; any other level returns silently
        // without raising an event.
        if(nextLevel == curLevels[type] + 1)
        {
            // The price comes from the config row for this type and level, looked up again rather
            // than taken from the passed value.
            TechnologyValue next = GetTechnologyVo(type, nextLevel);
            if (stateModel.MinusMoney(next.BuffPrice))
            {
                curLevels[type]++;

                if (type == TechnologyType.Earnings)
                {
                    AnalysisManager.Instance.Event("BuffOutput", ("Type", "Earning"), ("Level", curLevels[type]));
                }
                else
                {
                    AnalysisManager.Instance.Event("BuffOutput", ("Type", "Discount"), ("Level", curLevels[type]));

                }

                Dispatch(TechnologyEvent.OnCurLevelUpdate, type, nextLevel);
            }
            else
            {
                Dispatch(GameEvent.GameMessage, MessageType.NoEnoughMoney);
            }
        }
    }

    public TechnologyValue GetCurTechnologyVo(TechnologyType type)
    {
        TechnologyValueCfg valueCfg = this.GetConfig<TechnologyValueCfg>();
        // Returns null when no config row has the current level.
        return valueCfg.Find((a) =>
        {
            return a.BuffName1 == (int)type && a.Level == curLevels[type];
        });
    }

    public List<TechnologyValue> GetCurTechnologies()
    {
        List<TechnologyValue> values = new List<TechnologyValue>();
        TechnologyValueCfg valueCfg = this.GetConfig<TechnologyValueCfg>();

        foreach (var pair in curLevels)
        {
            TechnologyValue value = valueCfg.Find((a) =>
            {
                return a.BuffName1 == (int)pair.Key && a.Level == pair.Value;
            });

            // Types whose current level has no config row are skipped, so the list can be shorter
            // than curLevels.
            if(value != null)
            {
                values.Add(value);
            }
        }

        return values;
    }

    public bool IsOwned(TechnologyValue value) {
        TechnologyType type = (TechnologyType)value.BuffName1;
        int cur = curLevels[type];
        return value.Level <= cur;
    }

    public bool IsLock(TechnologyValue value)
    {
        TechnologyType type = (TechnologyType)value.BuffName1;
        int cur = curLevels[type];
        // At level 1, level 2 can be bought, levels 3 and up are locked, and level 1 and below are
        // owned.
        return value.Level > cur + 1;
    }

    public bool IsCanBuy(TechnologyValue value)
    {
        TechnologyType type = (TechnologyType)value.BuffName1;
        int cur = curLevels[type];
        return value.Level == cur + 1;
    }

    public float GetCurEarningsRate()
    {
        TechnologyValue vo = GetCurTechnologyVo(TechnologyType.Earnings);
        return vo != null ? vo.BuffEffect : 0;
    }

    public float GetCurDiscountRate()
    {
        TechnologyValue vo = GetCurTechnologyVo(TechnologyType.Discount);
        return vo != null ? vo.BuffEffect : 0;
    }

    public TechnologyValue GetTechnologyVo(TechnologyType type, int level)
    {
        TechnologyValueCfg valueCfg = this.GetConfig<TechnologyValueCfg>();
        return valueCfg.Find((a) =>
        {
            return a.BuffName1 == (int)type && a.Level == level;
        });
    }
}
