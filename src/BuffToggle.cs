/*
 * Shows its game object only while the buff of the configured buffType is active, re-checking on
 * enable and on any BuffEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffToggle : GameBehaviour
{
    [Inject] private BuffComponent BuffComponent { get; set; }
    public BuffType buffType;

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
    }

    [ListenAllEvent(typeof(BuffEvent))]
    void UpdateView()
    {
        bool hasBuff = BuffComponent.HasBuff(buffType);
        gameObject.SetActive(hasBuff);
    }
}
