/*
 * Shows or hides its own GameObject by whether a rewarded video is ready, checked in Awake and
 * again on every ADInterface.Event. With activeOnReady false the logic is inverted, so the object
 * appears only while no video is ready.
 */
using UnityEngine;

public class AdButtonState : GameBehaviour {

    public bool activeOnReady = true;

    protected override void Awake()
    {
        base.Awake();

        UpdateState();
    }

    [ListenAllEvent(typeof(ADInterface.Event))]
    void UpdateState()
    {
        if (ADInterface.Instance.IsRewardedVideoReady())
        {
            gameObject.SetActive(activeOnReady);
        }
        else
        {
            gameObject.SetActive(!activeOnReady);
        }
    }
}
