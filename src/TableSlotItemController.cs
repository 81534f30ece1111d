/*
 * Keeps a fixed set of child TableSlotItem objects in step with ShopComponent's table slots, so
 * the item at index i shows shop slot i. It refreshes all items on Start, a single item when the
 * shop adds a slot, and the animations of both items when two slots exchange elements. It also
 * places the add button over the first unused item or hides it.
 */
using UnityEngine;
using Dorrimex.Config;
using Dorrimex.EBTExpand;

/// <summary>
/// 负责某一组TableSlotItem的刷新
/// </summary>
public class TableSlotItemController : GameBehaviour
{
    [Inject]
    public ShopComponent shop { get; set; }

    [Inject]
    StateModel StateModel { get; set; }

    //根据当前位数决定加号上下架状态
    public GameObject addButton;

    public Identity identity;

    //当前控制的独立功能空位
    TableSlotItem[] slotItems;

    protected override void Awake()
    {
        base.Awake();
        // Child order fixes the mapping, and index i is also written as the identity localID.
        slotItems = this.GetComponentsInChildren<TableSlotItem>();
        for (int i = 0; i < slotItems.Length; i++)
        {
            var viewIdentity = slotItems[i].gameObject.AddComponent<ViewIdentity>();
            viewIdentity.Identity = identity;
            viewIdentity.Identity.localID = i.ToString();
        }

        // Subscribed here and removed in OnDestroy, so a destroyed controller gets no more add
        // notifications.
        shop.tableSlots.OnAddItem += UpdateItem;

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        shop.tableSlots.OnAddItem -= UpdateItem;
    }


    protected override void Start()
    {
        base.Start();
        UpdateView();
    }

    public TableSlotItem FindTableSlotByElement(Element element)
    {
        foreach (var slot in slotItems)
        {
            // Returns the first item whose view holds the element, or null if none does.
            if (slot.curElement.element == element)
            {
                return slot;
            }
        }

        return null;
    }


    public void UpdateView()
    {
        for (int i = 0; i < slotItems.Length; i++)
        {
            var item = slotItems[i];
            // Items with no shop slot at their index are hidden.
            var tableSlot = shop.GetTableSlot(i);
            if (tableSlot != null)
            {
                item.SetData(tableSlot, this);
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        UpdateAddButtonPos();
    }

    public void MoveElemToSlot(ElementItemView ele, TableSlotItem slot)
    {
        shop.DropElementToTableSlot(ele.element, slot.tableSlot);
    }

    private void UpdateAddButtonPos()
    {
        var inTableList = shop.tableSlots;
        // Hidden when every item already has a slot or the player is VIP. Otherwise it sits on the
        // first free item: five items and three slots put it over slotItems[3].
        if (inTableList.Count >= slotItems.Length || StateModel.Vip)
        {
            addButton.gameObject.SetActive(false);
        }
        else if (slotItems.Length > inTableList.Count)
        {
            addButton.gameObject.SetActive(true);
            addButton.transform.position = slotItems[inTableList.Count].transform.position;
        }
    }

    private void UpdateItem(TableSlot slot)
    {
        // Slot positions beyond the item array are ignored.
        if (slotItems.Length <= slot.pos)
        {
            return;
        }
        var item = slotItems[slot.pos];
        item.SetData(slot, this);
        item.gameObject.SetActive(true);
        UpdateAddButtonPos();
    }

    [ListenEventType(GameEvent.OnExchangeElement)]
    void OnElementMoved(TableSlot slot1, TableSlot slot2)
    {
        var origin = slotItems[slot1.pos];
        var target = slotItems[slot2.pos];
        // Each item animates its element in from the other item's position.
        origin.OnExchangeElement(target);
        target.OnExchangeElement(origin);
    }
}
