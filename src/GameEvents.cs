/// <summary>
/// Event keys grouped by game area: input, rewards, sharing, shop, sign-in, technology, windows,
/// unlocking and view changes. Only InputEvent and TechnologyEvent carry the EventTag attribute.
/// Every value is explicit, so reordering members leaves the stored numbers unchanged.
/// </summary>
[EventTag]
public enum InputEvent
{
    OnBeginDrag = 0,
    OnEndDrag = 1,
    AutoMerge = 2,
}

public enum RewardEvent
{
    OnAddReward = 0,
    OnGetLottery = 1,
    OnHandleReward = 2,
    OnGetOffLineReward = 3,
    OnVipDailyReward = 4,
    OnOpenLevelReward = 5,
}

public enum ShareEvent
{
    OnShare = 0,
}

public enum ShopEvent
{
    OnBuyGoods = 0,
    OnCrit = 1,
    OnLastFreeTimeChange = 2,
    OnShopLevelUp = 3,
}

public enum SigninEvent
{
    OnSignined = 0,
}

[EventTag]
public enum TechnologyEvent
{
    OnCurLevelUpdate = 0,
}

public enum UIEvent
{
    OnOpenUI = 0,
    OnCurrentUIChange = 1,
    OnCloseUI = 2,
}

public enum UnlockEvent
{
    OnUnlock = 0,
}

public enum ViewEvent
{
    OnMerge = 0,
    OnNewUIOpen = 1,
    OnAutoClose = 2,
    OnAutoOpen = 3,
}
