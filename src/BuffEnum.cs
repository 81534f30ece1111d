/// <summary>
/// Defines buff lifecycle events and buff kinds. SuperShelfViewCtrl checks AdvanceShelf before
/// keeping Advance-quality snacks on the shelves.
/// </summary>
[EventTag]
public enum BuffEvent
{
    OnAddBuff,
    OnBuffUpdate,
    OnRemoveBuff,
}
public enum BuffType
{
    /// <summary> 收银台金币倍数 </summary>
    EarningsMultiplied = 1,
    /// <summary> 加速 </summary>
    SpeedMultiplied = 2,
    /// <summary> 自动操作 </summary>
    AutoMerge = 3,
    /// <summary> 增加休息的顾客耐心 </summary>
    Heart = 4,
    AdvanceShelf = 5,
}
