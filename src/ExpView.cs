/*
 * Shows experience as a whole number and as slider progress toward the current level's
 * requirement. On each merge, an exp effect starts at the merged element's position and moves to
 * local zero over one second. Its completion finishes the effect, refreshes the view and plays the
 * exp-up effect at head, so the displayed value catches up only after the fly-in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExpView : GameBehaviour
{
    public Text text;
    public Slider slider;
    public Transform head;

    [Inject]
    private StateModel stateModel { get; set; }

    protected override void Awake()
    {
        base.Awake();
        UpdateView();
    }

    [ListenEventType(ViewEvent.OnMerge)]
    void OnValueUpdate(ElementItemView element)
    {
        var effect = BaseScriptConfig<EffectConfig>.Instance.ExpEffect(head);

        effect.transform.position = element.transform.position;
        effect.transform.DOLocalMove(Vector3.zero, 1).OnComplete(() =>
        {
            effect.GetComponent<EffectController>().Finished();
            UpdateView();
            BaseScriptConfig<EffectConfig>.Instance.ExpUpEffect(head);
        });
    }

    void UpdateView()
    {
        if (text)
            text.text = ((long)stateModel.Exp).ToString();

        if (slider)
            slider.value = (float)(stateModel.Exp.Value / GetConfig<GameConfig.LevelValueCfg>()[(int)stateModel.Level].exp);
    }
}
