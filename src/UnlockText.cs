/*
 * Shows a hint label only while its unlock type is still locked, filling the label's "value"
 * parameter from the unlock info. It refreshes on enable and on every unlock event.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Event;
using Dorrimex.Extension;

public class UnlockText : GameBehaviour
{
    public UnlockType unlockType;

    protected override bool ListenEventOnlyActive
    {
        get { return true; }
    }

    [Inject]
    private UnLockComponent UnLockComponent { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateState();
    }


    [ListenEventType(UnlockEvent.OnUnlock)]
    private void UpdateState()
    {
        var isUnlocked = UnLockComponent.IsUnlock(unlockType);
        var label = GetComponent<Text>();
        if (label)
        {
            // Hidden once unlocked; the requirement parameter is filled in only while the label is
            // visible.
            label.enabled = !isUnlocked;
            if(!isUnlocked)
            {
                var info = UnLockComponent.GetInfo(unlockType);
                TextConfig.SetParam(label, new string[] { "value", info.Value.ToString() });
            }
        }
    }
}
