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
        var state = UnLockComponent.IsUnlock(unlockType);
        var text = GetComponent<Text>();
        if (text)
        {
            text.enabled = !state;
            if(!state)
            {
                var info = UnLockComponent.GetInfo(unlockType);
                TextConfig.SetParam(text, new string[] { "value", info.Value.ToString() });
            }
        }
    }
}
