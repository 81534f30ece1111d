/*
 * Acts as a drop target that deletes a dropped element through the shop's ShopComponent, and opens
 * an animated lid while a drag hovers over it. Begin and end drag events set a shared isDragging
 * flag. Each frame, Update reads the pointer data held by DragableComponent to test whether the
 * pointer lies inside this rect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DeleteSlotItem : GameBehaviour, IDropable
{
    [Inject]
    ShopRoom shopRoom { get; set; }
    public Animator animator;

    /// <summary>
    /// Deletion needs a view that holds a non-null element. The method returns false in every case.
    /// </summary>
    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        var item = obj.GetComponent<ElementItemView>();
        if (item && item.element != null )
        {
            this.shopRoom.GetComponent<ShopComponent>().DeleteElement(item.element);
            BaseScriptConfig<EffectConfig>.Instance.PlayEffect(EffectConfig.EffectAsset.DeleteElement, transform);
            AudioManager.PlayClip(AudioManager.Clip.垃圾桶);
        }
        return false;
    }
    RectTransform rectTransform;
    protected override void Awake()
    {
        base.Awake();
        // The rect is cached here because Update tests it every frame while a drag is active.
        rectTransform = GetComponent<RectTransform>();
    }
    bool isDragging;
    [ListenEventType(InputEvent.OnBeginDrag)]
    public void OnBeginDrag()
    {
        this.isDragging = true;
    }
    [ListenEventType(InputEvent.OnEndDrag)]
    public void OnEndDrag()
    {
        this.isDragging = false;
    }

    Vector3[] corners = new Vector3[4];
    List<RaycastResult> raycastResults = new List<RaycastResult>();
    /// <summary>
    /// Nothing happens without an animator. While dragging with no current event data, the lid
    /// keeps its last state instead of closing.
    /// </summary>
    private void Update()
    {
        if (!animator)
        {
            return;
        }
        if (isDragging)
        {
            var ev = DragableComponent.currentEventData;
            if (ev != null)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(rectTransform, ev.position, ev.pressEventCamera))
                {
                    SetAnimValue(true);
                }
                else
                {
                    SetAnimValue(false);
                }
            }
        }
        else
        {
            SetAnimValue(false);
        }
    }
    /// <summary>
    /// The bool is written only when it differs from the current value, so the opening clip plays
    /// once per transition and not every frame the pointer stays inside.
    /// </summary>
    void SetAnimValue(bool value)
    {
        if (animator && animator.GetBool("open") != value)
        {
            animator.SetBool("open", value);
            if (value)
            {
                AudioManager.PlayClip(AudioManager.Clip.垃圾桶打开);
            }
        }
    }
}
