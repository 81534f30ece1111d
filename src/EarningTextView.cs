/*
 * Shows a floating label for each money-earned event. The handler plays a coin sound and a coin
 * effect at startPos. After a 0.9 s delay it spawns a copy of the text prefab, fills it with the
 * amount, and moves it to endPos over one second before despawning it. The label is green or red
 * by sign, or yellow with a scale punch when the amount is doubled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EarningTextView : GameBehaviour
{
    public Text prefab;
    public Transform startPos;
    public Transform endPos;
    public Color add;
    public Color minus;
    public DOTweenAnimation dOTweenAnimation;
    public Animator srAnim;

    [ListenEventType(GameStateEvent.OnEarnMoney)]
    void OnEarningMoney(double value, bool isDouble = false)
    {
        AudioManager.PlayClip(AudioManager.Clip.获得金币, 0.5f);
        BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.Coins, startPos);

        // The label and the "open" state of srAnim start together, 0.9 s after the sound and
        // effect. srAnim is optional, so an unassigned Animator only skips its animation.
        DoAction(() =>
        {
            ShowText(value, isDouble);
            if (srAnim)
                srAnim.Play("open", 0, 0);
        }, 0.9f);
    }

    void ShowText(double value, bool isDouble)
    {
        var label = Spawn(prefab.gameObject, transform);

        label.transform.SetParent(transform);
        label.transform.position = startPos.position;
        label.transform.localScale = Vector3.one;
        label.gameObject.SetActive(true);

        var text = label.GetComponent<Text>();
        text.text = value.NumberToString(true);

        // Zero counts as a gain and takes the add colour.
        if (value >= 0)
            text.color = add;
        else
            text.color = minus;

        // A doubled amount overrides the sign colour, so a doubled negative value is still shown
        // yellow.
        if (isDouble)
        {
            text.color = Color.yellow;
            label.transform.DOPunchScale(Vector3.one, 1, 1);
        }

        // Each label is despawned when its own one-second move finishes, so labels from rapid
        // events overlap and do not interrupt each other.
        label.transform.DOMove(endPos.position, 1).OnComplete(() =>
        {
            DeSpawn(label);
        });

        dOTweenAnimation.DORestart();
    }
}
