/*
 * On Init, builds one UnLockData for each UnlockType value from the UnlockInfoCfg row at that
 * enum's integer value, then checks the conditions at once. CheckUnlock compares each threshold
 * with either the player level from StateModel or MaxElementLevel from ShopComponent. The first
 * time a threshold is met, it sets the flag and raises OnUnlock. datas has no Serialize attribute
 * and is rebuilt on every Init, so unlock state comes from the conditions each time.
 */
using GameConfig;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class UnLockComponent : EntityComponent
{
    public UnLockComponent() { }

    public UnLockComponent(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    private Dictionary<UnlockType, UnLockData> datas;

    public override void Init(IEntity parent)
    {
        base.Init(parent);
        datas = new Dictionary<UnlockType, UnLockData>();

        foreach (var item in Enum.GetValues(typeof(UnlockType)))
        {
            var type = (UnlockType)item;
            var info = this.GetConfig<UnlockInfoCfg>()[(int)type];

            UnLockData data = new UnLockData(info);
            datas[type] = data;
        }
        CheckUnlock();
    }

    public bool IsUnlock(UnlockType type)
    {
        return datas[type].IsUnlock;
    }

    public UnLockData GetInfo(UnlockType type)
    {
        return datas[type];
    }

    /// <summary>
    /// Nothing here re-runs this when the levels change, so callers must; entries with any other
    /// condition never unlock.
    /// </summary>
    public void CheckUnlock()
    {
        foreach (var item in datas.Values)
        {
            switch (item.Condition)
            {
                case UnlcokCondition.UserLevel:
                    // With a threshold of 5, the entry unlocks once the player level is 5 or
                    // higher.
                    if(item.Vo.Value <= GetModule<StateModel>().Level)
                    {
                        SetUnlock(item.UnlockType);
                    }
                    break;
                case UnlcokCondition.SnackLevel:
                    if(item.Vo.Value <= GetCom<ShopComponent>().MaxElementLevel)
                    {
                        SetUnlock(item.UnlockType);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void SetUnlock(UnlockType type)
    {
        var unLockInfo = datas[type];
        // Ensures OnUnlock is raised only once per type, although CheckUnlock may run many times.
        if (unLockInfo.IsUnlock)
            return;
        unLockInfo.IsUnlock = true;
        Dispatch(UnlockEvent.OnUnlock, unLockInfo);
    }
}

/// <summary>
/// Pairs a config row with a mutable unlock flag; type, condition and threshold are read through
/// from the row.
/// </summary>
public class UnLockData
{
    public UnLockData(UnlockInfo info)
    {
        Vo = info;
    }

    public UnlockType UnlockType => (UnlockType)Vo.Type;

    public bool IsUnlock { get; set; }

    public UnlcokCondition Condition => (UnlcokCondition)Vo.Condition;

    public UnlockInfo Vo { get; set; }

    public int Value => Vo.Value;
}
