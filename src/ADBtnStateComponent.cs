/*
 * Shows exactly one of several ad buttons, picked by state: Guide while a guide is running, NoAD
 * when the video check reports no video, otherwise Ready. RefreshStatus hides every button,
 * chooses the state and shows the matching button if one is mapped. It runs on enable and is
 * tagged with the guide start and end event types. Clicks on any mapped button are forwarded
 * through onClickBtn with that button's state.
 */
using Dorrimex.Analysis;
using RotaryHeart.Lib.SerializableDictionary;
using System;
using UnityEngine.UI;

public class ADBtnStateComponent : GameBehaviour {
    public enum BtnState
    {
        Guide,
        Ready,
        NoAD,
    }

    /// <summary>
    /// Concrete subclass of the generic dictionary so Unity can serialize the state-to-button map
    /// in the inspector.
    /// </summary>
    [Serializable]
    public class EffectAssetDic : SerializableDictionaryBase<BtnState, Button>
    {
    }

    public EffectAssetDic buttons;
    public string eventName;
    /// <summary>
    /// When left null, the video is treated as available and the state falls through to Ready.
    /// </summary>
    public System.Func<bool> IsVideoReady;

    public System.Action<BtnState> OnStateChange;
    public System.Action<BtnState> onClickBtn;

    BtnState _state;
    /// <summary>
    /// _state starts at Guide, the first enum value, so a first refresh that lands on Guide does
    /// not raise OnStateChange.
    /// </summary>
    public BtnState State
    {
        get { return _state; }
        set { if(_state != value)
            {
                _state = value;
                if (OnStateChange != null)
                    OnStateChange(_state);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Each listener captures its own entry, so a click reports the key of the button actually
        // pressed.
        foreach (var btn in buttons)
        {
            btn.Value.onClick.AddListener(() =>
            {
                if (onClickBtn != null)
                    onClickBtn(btn.Key);
            });
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshStatus();

        // The analytics event is sent only on enable, not on later refreshes, and only when
        // eventName is set.
        if(!string.IsNullOrEmpty(eventName))
            if(State == BtnState.Ready)
                AnalysisManager.Instance.Event("RewardVideo", "Type", eventName, "State", "Ready");
    }


    [ListenEventType(GuideEvent.OnGuideStart)]
    [ListenEventType(GuideEvent.OnGuideEnd)]
    public BtnState RefreshStatus()
    {
        foreach (var btn in buttons)
        {
            btn.Value.gameObject.SetActive(false);
        }

        if (GuideView.IsGuiding)
            State = BtnState.Guide;
        else if (IsVideoReady != null && !IsVideoReady())
            State = BtnState.NoAD;
        else
            State = BtnState.Ready;

        // States with no mapped button leave every button hidden.
        if (buttons.ContainsKey(State))
        {
            buttons[State].gameObject.SetActive(true);
        }

        return State;
    }
}
