/*
 * Gift-box timer bar plus a "table full" marker. Each frame the slider shows how far the box
 * countdown has progressed. The full marker is recomputed in Awake and whenever an element is
 * added, deleted or merged, or a table slot is added, because those change whether an empty slot
 * exists.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GameConfig;

public class BoxTimeSlider : GameBehaviour
{
    [Inject]
    ShopComponent ShopComponent { get; set; }
    [Inject]
    StateModel stateModel { get; set; }
    public Slider slider;
    public Image fullImage;
    public DOTweenAnimation do_animation;
    public EffectController m_effect;
    private bool isFull;
    protected override void Awake()
    {
        base.Awake();
        UpdateFullState();
    }
    private void Update()
    {
        // Clamped at 0 so an overdue timer cannot push the bar past 1.
        var time = Mathf.Max(0, ShopComponent.boxTimer);
        // Progress is 1 minus remaining over the box interval. For example, 15 left of 60 gives
        // 0.75.
        slider.value = 1f - time / Singleton<ConfigManager>.Instance.BasicConfig.GetBoxSpacng;
    }

    [ListenEventType(GameEvent.OnDeleteElement)]
    [ListenEventType(GameEvent.OnElementMerged)]
    [ListenEventType(GameEvent.OnAddElement)]
    [ListenEventType(GameEvent.OnAddTableSlot)]
    private void UpdateFullState()
    {
        // Full means FindEmptyTableSlot returned null.
        isFull = ShopComponent.FindEmptyTableSlot() == null;
        fullImage.gameObject.SetActive(isFull);
    }
    private void PlayAnim()
    {
        do_animation.DORestart();
        m_effect.Play();
    }
}
