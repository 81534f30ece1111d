/// <summary>
/// Lists gameplay events for the event system. OnElementMaxLevelUpdate refreshes the store and
/// opens the unlock window. NoSuperShelfBuff carries an element and a shelf slot to the super-shelf
/// controller.
/// </summary>
[EventTag]
public enum GameEvent
{
    OnAddShelfSlot,
    OnAddTableSlot,
    OnAddElement,
    OnAddCustomer,
    OnExchangeElement,
    OnElementMerged,
    OnElementMaxLevelUpdate,
    OnShelfSlotUpdate,
    OnRemoveElement,
    OnCustomerOut,

    GameMessage,
    OnDeleteElement,
    OnMaxLevelCountUpdate,
    OnAddGameCustomer,
    OnLinkGameOpen,
    OnLinkGameStart,
    OnLinkGameWin,
    OnLinkGameLose,
    OnLinkGameClose,
    NoSuperShelfBuff,
}
