/*
 * Shows one shelf slot: either a lock marker or the element stored in it. It stays in sync by
 * subscribing to the slot's element and isLock values. Drops of element views are forwarded to
 * onDrop, which the owning ShelfItemView sets to move the element onto this slot.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShelfSlotItem : GameBehaviour, IDropable
{
    public ShelElementItem curElement;
    public GameObject lockObj;
    public Transform effectPos;
    public ShelfSlot shelfSlot { get; private set; }

    public Action<ElementItemView> onDrop;
    /// <summary>
    /// Any object with an ElementItemView is forwarded, even one whose element is null. It returns
    /// false.
    /// </summary>
    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        var item = obj.GetComponent<ElementItemView>();
        if (item)
        {
            onDrop?.Invoke(item);
        }
        return false;
    }

    public void SetData(ShelfSlot data)
    {
        // Binding the same slot again is ignored. This stops repeated shelf refreshes from
        // subscribing twice or replaying the placement.
        if (this.shelfSlot == data)
        {
            return;
        }
        Reset();
        shelfSlot = data;
        shelfSlot.element.OnValueChange += Element_OnValueChange;
        shelfSlot.isLock.OnValueChange += IsLock_OnValueChange;
        // The first display is treated as setup, so no placement sound or announcement is made.
        UpdateView(true);
    }

    private void IsLock_OnValueChange(bool wasLocked, bool isLocked)
    {
        UpdateView();
    }

    public void Reset()
    {
        if (shelfSlot != null)
        {
            shelfSlot.element.OnValueChange -= Element_OnValueChange;
            shelfSlot.isLock.OnValueChange -= IsLock_OnValueChange;
            shelfSlot = null;
        }
        // The shown element is cleared even when no slot was bound.
        curElement.Reset();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Reset();
    }

    private void Element_OnValueChange(Element oldElement, Element newElement)
    {
        UpdateView();
    }

    /// <summary>
    /// isInit suppresses the on-shelf and off-shelf clips, but the placement effect still plays. A
    /// locked slot hides its element view without resetting it.
    /// </summary>
    public void UpdateView(bool isInit = false)
    {
        if(shelfSlot == null)
        {
            return;
        }
        if (shelfSlot.isLock)
        {
            this.lockObj.gameObject.SetActive(true);
            this.curElement.gameObject.SetActive(false);
            return;
        }
        this.lockObj.gameObject.SetActive(false);
        if (shelfSlot.element.Value != null)
        {
            curElement.gameObject.SetActive(true);
            curElement.SetData(shelfSlot.element.Value,isInit);
            BaseScriptConfig<EffectConfig>.Instance.PutOnEffect(effectPos);
            if (!isInit)
            {
                AudioManager.PlayClip(AudioManager.Clip.上架);
            }
        }
        else
        {
            this.curElement.Reset();
            curElement.gameObject.SetActive(false);
            if (!isInit)
            {
                AudioManager.PlayClip(AudioManager.Clip.下架);
            }
        }
    }
}
