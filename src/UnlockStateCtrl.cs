/*
 * Keeps a UI entry greyed out and ignoring taps until its unlock type is unlocked, refreshing on
 * enable and on a matching OnNewUIOpen, which also plays the optional effect. While the main
 * window is current and the type is unlocked, the shop level-up entry also plays its effect when
 * an upgrade can be finished or a new one can be afforded and started.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.Event;
using Dorrimex.Extension;
using GameConfig;

public class UnlockStateCtrl : GameBehaviour
{
    public UnlockType unlockType;

    public GameObject Effect;

    protected override bool ListenEventOnlyActive
    {
        get { return true; }
    }
    [Inject]
    private UnLockComponent UnLockComponent { get; set; }

    [Inject]
    private StoreComponent StoreComponent { get; set; }

    [Inject]
    private StateModel stateModel { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateState();
    }

    [ListenEventType(ViewEvent.OnNewUIOpen)]
    private void OnUnlock(UnLockData data)
    {
        if (data.UnlockType == unlockType)
        {
            if(Effect)
            {
                BaseScriptConfig<EffectConfig>.Instance.PlayEffect(Effect, transform);
            }
            UpdateState();
        }
    }

    private void UpdateState()
    {
        var isUnlocked = UnLockComponent.IsUnlock(unlockType);
        Image image = GetComponent<Image>();
        if (image)
        {
            // With raycastTarget off, taps do not reach a locked entry.
            image.raycastTarget = isUnlocked;
        }

        // The grey look is applied while locked and removed once unlocked.
        GreySpriteToggle.SetValue(gameObject, !isUnlocked);
    }

    [ListenEventType(UIEvent.OnCurrentUIChange)]
    private void OnUIChange(UIWindow window)
    {
        if (window.Type != WindowType.Main || !UnLockComponent.IsUnlock(unlockType))
        {
            return;
        }

        if (unlockType == UnlockType.ShopLevelUp)
        {
            // Two cases: an upgrade in progress that can be finished, or no upgrade running with
            // level-up allowed and current money at least the next store level's cost.
            if((StoreComponent.IsUpgrading && StoreComponent.CanFinishLevelUp) ||
                (StoreComponent.CanLevelUp && !StoreComponent.IsUpgrading && stateModel.CurrentMoney.Value >= new BigInteger(StoreComponent.CurrentInfo.StoreLevelInfo.Cost)))
            {
                BaseScriptConfig<EffectConfig>.Instance.PlayEffect(Effect, transform);
            }
        }
    }
}
