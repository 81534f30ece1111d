/*
 * Opens the free upgrade window with the crit element whenever a crit event fires.
 */
using UnityEngine;

public class FreeUpgradeViewCtrl : UIController
{
    [ListenEventType (ShopEvent.OnCrit)]
    void OnCrit(Element element)
    {
        ShowWindow (WindowType.FreeUpgrade, element);
    }
}
