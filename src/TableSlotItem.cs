/*
 * Shows one table slot that holds at most one element and accepts dropped elements. A single
 * ElementItemView is spawned once and reused. It is shown whenever the bound TableSlot holds an
 * element and hidden otherwise, and the slot's value-change event drives each refresh. Drops and
 * clicks go to the owning TableSlotItemController, and global drag events switch a merge hint
 * image on and off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorrimex.EBTExpand;

/// <summary>
/// 表格独立空位，可以接受拖拽元素玩法
/// </summary>
public class TableSlotItem : GameBehaviour, IDropable
{
    //要放置道具的位置
    public Transform pos;
    //道具的prefab
    public GameObject prefab;
    public Image flag_Image;
    TableSlotItemController _tableSlotItemController;

    //当前物品
    public ElementItemView curElement { get; private set; }
    //当前空位信息
    public TableSlot tableSlot { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // The view is created once here and kept for the item's whole life. Later changes only
        // rebind its data.
        curElement = Spawn(prefab, pos).GetComponent<ElementItemView>();
        curElement.transform.localScale = Vector3.one;
        curElement.transform.localPosition = Vector3.zero;

        //注册下单按钮
        curElement.onClick = () =>
        {
            // Relies on SetData having stored the controller before the first click.
            _tableSlotItemController.shop.ClickTableElement(curElement.element);
        };
        curElement.gameObject.SetActive(false);
    }

    //设置该独立位置的索引
    public void SetData(TableSlot slot, TableSlotItemController tableSlotItemController)
    {
        _tableSlotItemController = tableSlotItemController;
        // Rebinds only when the slot object changes. The value-change subscription moves off the
        // old slot, so a stale slot can no longer refresh this item.
        if (tableSlot != slot)
        {
            if (tableSlot != null)
            {
                tableSlot.element.OnValueChange -= OnElementValueChange;
            }
            tableSlot = slot;
            tableSlot.element.OnValueChange += OnElementValueChange;
            UpdateView();
        }
    }

    void OnElementValueChange(Element oldValue, Element newValue)
    {
        UpdateView();
    }

    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        var ele = obj.GetComponent<ElementItemView>();
        // Drops of this item's own view are ignored, and false is returned in every case.
        if (ele && ele != curElement)
        {
            _tableSlotItemController.MoveElemToSlot(ele, this);
        }
        return false;
    }

    //刷新该位置的元素
    public void UpdateView()
    {
        if (tableSlot.element.Value != null)
        {
            curElement.gameObject.SetActive(true);
            // The view is put back under pos at its origin before its data is loaded.
            curElement.transform.SetParent(pos);
            curElement.transform.localScale = Vector3.one;
            curElement.transform.localPosition = Vector3.zero;
            curElement.SetData(tableSlot.element.Value, tableSlot);
        }
        else
        {
            curElement.Reset();
            curElement.gameObject.SetActive(false);
        }
    }

    public void OnExchangeElement(TableSlotItem origin)
    {
        var originPos = origin.pos.transform.position;
        curElement.ShowExchangeAnim(originPos);
    }
   
    [ListenEventType(InputEvent.OnBeginDrag)]
    void OnBeginDrag(Element element)
    {
        //设置合成提示图像 是否开启
        if (tableSlot != null && tableSlot.element.Value != null && element.Level == tableSlot.element.Value.Level
            && element != tableSlot.element.Value)
        {
            // The hint lights only for a different element of the same Level as the one held here.
            // For example, starting to drag a level-2 element lights every slot that holds another
            // level-2 element.
            flag_Image.enabled = true;
        }
    }

    [ListenEventType(InputEvent.OnEndDrag)]
    void OnEndDrag(Element element)
    {
        flag_Image.enabled = false;
    }
}
