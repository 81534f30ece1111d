/*
 * Defines the data and states behind the scrolling lantern message. LanterEvent names what a
 * message reports, and LanterMes is the smaller tagged event set.
 */
using UnityEngine;

public enum LanterEvent
{
    NewGameStart = 0,
    ShopCanLevelUP = 1,
    ShopLevelUping = 2,
    ShopLevelUpReady = 3,
    IncomeBuffEnd = 4,
    AutoMergeBuffEnd = 5,
    CoinsBuffEnd = 6,
    HeartBuffEnd = 7,
    PlayerLevelUp = 8,
    SnackLevelUp = 9,
    RivalShopLevelUp = 10,
    RivalIncome = 11,
    RivalGetBuff = 12,
    RivalGetAutoMerge = 13,
    SuperSnake = 14,
    DailyPaper_1 = 15,
    DailyPaper_2 = 16,
    DailyPaper_3 = 17,
}

[EventTag]
public enum LanterMes
{
    BuffEnd = 0,
    RivalIncome = 1,
    ShopCanLevelUP = 2,
    SnackLevelUp = 3,
    PlayerLevelUp = 4,
}

/// <summary>
/// Every copy of this struct refers to the same info array, because arrays are reference types.
/// </summary>
public struct LanterMessage
{
    public LanterEvent lanterEvent;
    public bool isCycle;
    public bool isPriority;
    public Color color;
    public string[] info;
}

/// <summary>
/// Idel is zero, so an unset State field starts in Idel, while Null = 5 is a separate named value.
/// </summary>
public enum State
{
    Idel = 0,
    ShowLanter = 1,
    MoveLanter = 2,
    RemoveData = 3,
    CloseLanter = 4,
    Null = 5,
}
