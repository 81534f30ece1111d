/*
 * Shows an element placed on a shelf as a set of sprite renderers that pop in one after another,
 * plus a level label. SetData subscribes to the element's level trigger, and Reset unsubscribes,
 * stops the pop-in coroutine and hides the renderers. For Advance-quality idle elements it adds an
 * entry to LanterData, but only when the view was empty before SetData or the level has changed,
 * and never during initial setup.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.EventSystems;

public class ShelElementItem : GameBehaviour, IPointerClickHandler
{
    public Transform spriteRoot;
    public SpriteAtlas spriteAtlas;
    public TextMeshPro text;

    Element element;
    SpriteRenderer[] spriteRenderers;
    protected override void Awake()
    {
        base.Awake();
        spriteRenderers = this.spriteRoot.GetComponentsInChildren<SpriteRenderer>(true);
    }

    public void SetData(Element data,bool isInit)
    {
        // shouldAnnounce is set before Reset, because Reset clears element and a later check would
        // find null. A first placement sets it true, while replacing an existing element leaves it
        // false.
        this.shouldAnnounce = false;
        if (element == null)
        {
            shouldAnnounce = true;
        }
        Reset();
        element = data;
        // SetData does not check whether data is the element already shown, so Reset must
        // unsubscribe first to avoid a duplicate handler.
        element.levelTrigger.OnValueChange += LevelTrigger_OnValueChange;
        UpdateState(isInit);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Reset();
    }
    private void LevelTrigger_OnValueChange(int oldLevel, int newLevel)
    {
        this.shouldAnnounce = true;
        UpdateState();
    }
    Coroutine coroutine;
    bool shouldAnnounce;
    void UpdateState(bool isInit= false)
    {
        if (element.quality == QualityType.Advance && element.state == Element.State.Idle  && !isInit && shouldAnnounce)
        {
            double earning = element.Vo.SecondEarning;
            LanterData.instance.AddData(LanterEvent.SuperSnake, false, true, Color.green, element.Level.ToString(), earning.NumberToString());
        }
        this.text.text = this.element.Level.ToString();
        spriteRoot.gameObject.SetActive(true);
        // The previous pop-in is stopped so two coroutines never write to the same renderers.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(PlayAnim());
    }

    /// <summary>
    /// Each renderer scales from 0 to 1 over 0.3 s with OutBack, started 0.1 s after the one
    /// before. With three renderers, the last starts 0.2 s after the first.
    /// </summary>
    IEnumerator PlayAnim()
    {
        var sprite = spriteAtlas.GetSprite(element.Vo.IconName);
        foreach (var image in spriteRenderers)
        {
            image.sprite = sprite;
            image.enabled = true;
            image.transform.localScale = Vector3.zero;
            image.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void Reset()
    {
        if (this.element != null)
        {
            this.element.levelTrigger.OnValueChange -= LevelTrigger_OnValueChange;
            element = null;
        }
        if (this.coroutine != null)
        {
            StopCoroutine(coroutine);
            this.coroutine = null;
        }
        if (this.spriteRenderers != null)
        {
            foreach (var image in spriteRenderers)
            {
                image.enabled = false;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
