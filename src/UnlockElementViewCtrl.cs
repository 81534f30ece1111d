/*
 * Opens the unlock window each time the highest element level changes.
 */
using UnityEngine;

public class UnlockElementViewCtrl : UIController
{
    [ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
    public void OnLevelChanage()
    {
        ShowWindow(WindowType.UnLockElement, null);
    }
}
