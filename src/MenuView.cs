/*
 * Menu panel whose first child opens only once the lottery is unlocked and whose second opens only
 * once the time machine is unlocked; every other child is open.
 */
using GameConfig;
using UnityEngine;
using UnityEngine.UI;

public class MenuView : UIPanel
{
    [Inject] private StateModel StateModel { get; set; }
    [Inject] private UnLockComponent UnLockComponent { get; set; }

    protected override bool IsChildOpen(int index)
    {
        if (index == 0)
            return UnLockComponent.IsUnlock(UnlockType.Lottery);
        if (index == 1)
            return UnLockComponent.IsUnlock(UnlockType.TimeMachine);
        return true;
    }
}
