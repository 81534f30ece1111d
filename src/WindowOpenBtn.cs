/*
 * Opens a fixed window type when its button is clicked, after checking unlock and reward
 * conditions. When the window is a UIPanel, it can also select a named tab. A failed check
 * dispatches a GameMessage instead of opening anything.
 */
using Dorrimex.Mvc;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Util;

public class WindowOpenBtn : View
{
    
    public WindowType type;
    public string arg = string.Empty;

    [Inject]
    BuffComponent buffComponent { get; set; }
    [Inject]
    UnLockComponent lockComponent { get; set; }
    [Inject]
    RewardComponent rewardComponent { get; set; }


    protected override void Awake()
    {
        base.Awake();
        // Store buttons get no click listener here, so this component does nothing when they are
        // clicked.
        if (type == WindowType.Store)
        {
            return;
        }

        gameObject.GetOrAddComponent<Button>().onClick.AddListener(OpenWindow);
    }
    
    /// <summary>
    /// Returns false and dispatches a message for a locked ShopLevelUp window, a locked LotteryView
    /// or BoostsView tab of Menu, or an empty offline reward. Every other case passes.
    /// </summary>
    public bool IsViewUnLock(WindowType type, string childName)
    {
        if (type == WindowType.ShopLevelUp)
        {
            if (!lockComponent.IsUnlock(UnlockType.ShopLevelUp))
            {
                Dispatch(GameEvent.GameMessage, MessageType.NeedUnLock);
                return false;
            }
        }
        else if(type == WindowType.Menu)
        {
            if(childName == "LotteryView" && !lockComponent.IsUnlock(UnlockType.Lottery))
            { 
                Dispatch(GameEvent.GameMessage, MessageType.NeedUnLock);
                return false;
            }
            else if(childName == "BoostsView" && !lockComponent.IsUnlock(UnlockType.TimeMachine))
            {
                Dispatch(GameEvent.GameMessage, MessageType.NeedUnLock);
                return false;
            }
            
        }
        else if(type == WindowType.OffLineReward)
        {
            if(rewardComponent.OffLineReward.Value == 0)
            {
                Dispatch(GameEvent.GameMessage, MessageType.NoOffLineReward);
                return false;
            }
        }
        return true;
    }

    void OpenWindow()
    {
        if(IsViewUnLock(type,arg) == false)
        {
            return;
        }

        // The AutoMerge window is not opened while its buff is already active.
        if (buffComponent.HasBuff(BuffType.AutoMerge) && type == WindowType.AutoMerge)
        {
            return;
        }

        // Windows that are not a UIPanel cast to null, so arg is ignored for them.
        var winNode =  UIManager.Instance.ShowView(type) as UIPanel;
        if (winNode && !arg.IsNullOrEmpty())
        {
            winNode.SetChildPanel(arg);
        }
    }
}
