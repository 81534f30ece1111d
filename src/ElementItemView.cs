/*
 * Displays one element in a table slot: its level labels, sprites, box state and drag visuals.
 * SetData subscribes to the element's state and level triggers, and Reset unsubscribes, so a view
 * moved to another element stops reacting to the old one. A level change plays a split-and-merge
 * DOTween sequence, and leaving the Boxing state plays a box-opening sequence. Each sequence is
 * built once with auto-kill off and restarted on later changes. Drag start and end from the
 * DragableComponent are re-dispatched as input events that carry the element, which every view
 * uses to show or clear a same-level warning.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameConfig;

public class ElementItemView : UIBehaviour, IPointerClickHandler
{
    private GameObject dragEffect;
    public Text levelText;
    public Text levelText2;
    public Image snacksImage;
    public Image backImage;
    public Image shadowImage;
    public Image leftAnim;
    public Image rightAnim;
    public Image boxImage;
    public Image boxShadowImage;
    public Image img_star;
    public GameObject boxingObj;
    public GameObject dragItem;
    public GameObject warningObj;
    public Vector3 boxStartPos;
    public DragableComponent drag;

    public Element element { get; private set; }
    public SpriteAtlas snacksAtlas;

    protected override void Awake()
    {
        base.Awake();
        // These drag callbacks are hooked before any data is set, so a drag event can be
        // dispatched while element is still null.
        drag.onBeginDrag += OnBeginDrag;
        drag.onEndDrag += OnEndDrag;
    }

    void OnBeginDrag()
    {
        backImage.gameObject.SetActive(true);
        AddCanvas(drag.gameObject);
        // The effect is kept so OnEndDrag can finish it when the drag ends.
        dragEffect = BaseScriptConfig<EffectConfig>.Instance.DragElementEffect(drag.transform);
        Dispatch(InputEvent.OnBeginDrag, element);
    }
    void OnEndDrag()
    {
        // Snaps the dragged item back to the slot's centre before the canvas added in OnBeginDrag
        // is removed.
        dragItem.transform.localPosition = Vector3.zero;
        RemoveCanvas(drag.gameObject);
        backImage.gameObject.SetActive(false);
        if (dragEffect)
        {
            dragEffect.GetComponent<EffectController>().Finished();
        }

        Dispatch(InputEvent.OnEndDrag, element);
        Debug.Log("OnEndDrag");
    }

    protected override void Start()
    {
        base.Start();
        AddCanvas(gameObject);
    }
    public void SetData(Element data, TableSlot slot)
    {
        // Reset runs first so the previous element's handlers are removed before the new ones are
        // added. Otherwise the old element would keep driving this view.
        Reset();
        element = data;
        element.stateTrigger.OnValueChange += OnStateChange;
        element.levelTrigger.OnValueChange += OnLevelChange;
        UpdateLevel();
        UpdateState();
    }
    void UpdateLevel()
    {
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(levelText, element.Level);
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(levelText2, element.Level);
        SpriteConfig.Instance.SetSprite(element, snacksImage, shadowImage);
        SpriteConfig.Instance.SetSprite(element, backImage);
        // The star is shown only for Advance quality.
        img_star.enabled = element.quality == QualityType.Advance;
    }
    Sequence sequence;
    Sequence boxOpenSequence;
    /// <summary>
    /// Places the item at the given world position, then slides it back to its local origin over
    /// 0.3 s.
    /// </summary>
    public void ShowExchangeAnim(Vector3 pos)
    {
        dragItem.transform.position = pos;
        dragItem.transform.DOLocalMove(Vector3.zero, 0.3f);
    }
    /// <summary>
    /// Ends any active drag and completes a running merge sequence. Both happen before element is
    /// cleared, because the sequence's final callback reads element.
    /// </summary>
    public void Reset()
    {
        if (drag.IsDragging)
        {
            drag.OnEndDrag(null);
        }
        if (element != null)
        {
            element.stateTrigger.OnValueChange -= OnStateChange;
            element.levelTrigger.OnValueChange -= OnLevelChange;
        }
        if (sequence!=null && sequence.IsPlaying())
        {
            sequence.Complete();
        }
        snacksImage.transform.parent.gameObject.SetActive(true);
        element = null; 
        rightAnim.transform.parent.gameObject.SetActive(false);
    }
    void OnLevelChange(int oldLevel, int newLevel)
    {
        if (element == null)
        {
            return;
        }
        // A running box-open sequence is completed and the state refreshed first, so the merge
        // animation starts from unboxed visuals.
        if (boxOpenSequence != null && boxOpenSequence.IsPlaying())
        {
            boxOpenSequence.Complete();
            UpdateState();
        }
        if (this.sequence == null)
        {
            this.sequence = DOTween.Sequence().SetAutoKill(false);
            sequence.AppendCallback(() =>
            {
                // The config is indexed by Level - 1, so level 3 reads entry 2. The callback reads
                // element when it plays, so a restarted sequence shows the current level's icon.
                var sp = snacksAtlas.GetSprite(GetConfig<GameConfig.ElemtValueCfg>()[element.Level - 1].IconName);
                leftAnim.sprite = sp;
                rightAnim.sprite = sp;
                rightAnim.transform.parent.gameObject.SetActive(true);
                snacksImage.transform.parent.gameObject.SetActive(false);
            });
            // Both halves move out 80 units and back (two Yoyo loops of 0.2 s, 0.4 s in total),
            // side by side.
            sequence.Append(leftAnim.transform.DOLocalMoveX(-80, 0.2f).SetLoops(2, LoopType.Yoyo));
            sequence.Join(rightAnim.transform.DOLocalMoveX(80, 0.2f).SetLoops(2, LoopType.Yoyo));
            // After the split, the real icon is refreshed, the merge effect and OnMerge dispatch
            // fire, and the scale is reset before the pop below.
            sequence.AppendCallback(() =>
            {
                rightAnim.transform.parent.gameObject.SetActive(false);
                UpdateLevel();
                UpdateState();
                BaseScriptConfig<EffectConfig>.Instance.MergeEffect(transform);
                Dispatch(ViewEvent.OnMerge, this);
                snacksImage.transform.parent.gameObject.SetActive(true);
                snacksImage.transform.parent.localScale = Vector3.one;
                AudioManager.PlayClip(AudioManager.Clip.合成);
            });
            // Pops the icon to 1.2× and back over 0.4 s.
            sequence.Append(snacksImage.transform.parent.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo));
        }
        else
        {
            // Replays the same sequence from the start. Its callbacks re-read the element, so the
            // newest level is shown.
            sequence.Restart();
        }
    }
    void OnStateChange(Element.State oldState, Element.State newState)
    {
        // The box-opening animation plays only when leaving Boxing, and UpdateState runs at its
        // end. Any other transition refreshes at once.
        if (oldState == Element.State.Boxing)
        {
            if (boxOpenSequence == null)
            {
                this.boxOpenSequence = DOTween.Sequence().SetAutoKill(false);
                boxOpenSequence.AppendCallback(() => {
                    boxingObj.gameObject.SetActive(true);
                    this.dragItem.gameObject.SetActive(false);
                    backImage.gameObject.SetActive(false);
                    AudioManager.PlayClip(AudioManager.Clip.开箱子);
                });
                // Shakes the box 50 units horizontally for 0.25 s with vibrato 50 and elasticity
                // 1.
                boxOpenSequence.Append(boxingObj.transform.DOPunchPosition(new Vector3(50, 0, 0), 0.25f, 50, 1f));
                boxOpenSequence.AppendCallback(() =>
                {
                    UpdateState();
                });
            }
            else
            {
                boxOpenSequence.Restart();
            }
        }
        else
        {
            UpdateState();
        }
    }
    void UpdateState()
    {
        if(element == null)
        {
            return;
        }
        if (warningObj)
        {
            warningObj.SetActive(false);
        }
        // Any state refresh cancels an active drag of this item.
        if (drag.IsDragging)
        {
            drag.OnEndDrag(null);
        }
        if (element.state == Element.State.Boxing)
        {
            SpriteConfig.Instance.SetBoxSprite(element, boxImage, boxShadowImage);
            boxingObj.gameObject.SetActive(true);
            dragItem.gameObject.SetActive(false);
            AudioManager.PlayClip(AudioManager.Clip.箱子出现);
            BaseScriptConfig<EffectConfig>.Instance.BoxBornEffect(transform);
        }
        else
        {
            dragItem.gameObject.SetActive(true);
            dragItem.transform.localPosition = Vector3.zero;
            boxingObj.gameObject.SetActive(false);
            // Idle elements are dimmed to half alpha over 0.1 s. Every other non-boxing state is
            // shown fully opaque.
            if (element.state == Element.State.Idle)
            {
                snacksImage.CrossFadeAlpha(0.5f, 0.1f, false);
            }
            else
            {
                snacksImage.CrossFadeAlpha(1f, 0.1f, false);
            }
        }
    }

    public Action onClick;
    public void OnPointerClick(PointerEventData eventData)
    {
        if(onClick == null)
        {
            return;
        }
        onClick();
    }
    [ListenEventType(InputEvent.OnBeginDrag)]
    void OnElementBeginDrag(Element draggedElement)
    {
        // Warns on a different idle element whose level equals the dragged one's. The dragged
        // element itself is skipped.
        if (this.element != null && this.element != draggedElement && draggedElement.Level == this.element.Level && this.element.state == Element.State.Idle&& warningObj)
        {
            warningObj.SetActive(true);
            return;
        }
    }

    [ListenEventType(InputEvent.OnEndDrag)]
    void OnElementEndDrag(Element draggedElement)
    {
        // Any drag end clears the warning, whichever element was dragged.
        if (warningObj)
        {
            warningObj.SetActive(false);
        }
    }
}
