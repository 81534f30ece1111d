/*
 * Rebuilds the scrolling shop list from the selling goods and centres it on the highest
 * gold-buyable level. This happens on enable and whenever the free time, max element level, max
 * level count or shop level changes. A shop level-up also queues the bar effect.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorrimex.Event;

public class ShopBarView : GameBehaviour
{
    public ScrollLoop scrollLoop;

    public GameObject itemPrefab;

    public GameObject effectObj;
    [Inject]
    private StoreComponent StoreComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
    }

    [ListenEventType(ShopEvent.OnLastFreeTimeChange)]
    [ListenEventType(GameEvent.OnElementMaxLevelUpdate)]
    [ListenEventType(GameEvent.OnMaxLevelCountUpdate)]
    [ListenEventType(ShopEvent.OnShopLevelUp)]
    private void UpdateView()
    {
        List<Goods> sellingList = StoreComponent.GetSellingGoods();
      
        // Each cell is filled by index from the list captured in this call.
        scrollLoop.InitChilds(sellingList.Count, itemPrefab, (i, cell) =>
        {
            var item = cell.GetComponent<ShopBarItem>();
            item.SetData(sellingList[i]);
        });
        // FindIndex gives -1 when no goods sit at the max gold level, and that value goes to
        // SetMiddleIndex unchanged.
        var toSelectIndex = sellingList.FindIndex(g => g.level == StoreComponent.MaxGlodCanBuyLevel);
        scrollLoop.SetMiddleIndex(toSelectIndex);
    }

    [ListenEventType(ShopEvent.OnShopLevelUp)]
    private void OnShopLevelUp()
    {
        // The effect is activated through the task queue under the "ShopBarEffect" key rather than
        // directly.
        Singleton<TaskQueueManager>.Instance.Enqueue("ShopBarEffect",()=> {
            effectObj.SetActive(true);
        },0);
    }
}
