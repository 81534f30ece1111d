/*
 * Base for every window UIManager shows. It carries the type, sorting order, open flag and view
 * data that the manager sets, and the hooks the manager calls on show, refresh and close.
 * SortLayer applies the manager's order to the window canvas, its child canvases and its effects.
 * Close, the close button and mask clicks all end in UIManager.CloseView.
 */
using UnityEngine;
using Dorrimex.UI;
using Dorrimex.Mvc;
using Dorrimex.Util;
using UnityEngine.UI;

public class UIWindow : View
{
    public Button close;

    //需要挡住UI时，mask为true， close_onclick_mask 为点击空白关闭
    public bool mask = false;
    public bool close_onclick_mask = true;
    public bool isShowTopBar = true;

    public WindowType Type { get; set; }
    /// <summary>
    /// Assigned by UIManager.SortWindowLayer before SortLayer is called.
    /// </summary>
    public int sortingOrder { get; set; }

    /// <summary>
    /// Invoked from OnClose when the manager closes the window. Overrides of OnClose must call base
    /// to keep it.
    /// </summary>
    public System.Action onClose { get; set; }
    /// <summary>
    /// 判断界面的开启状态
    /// 主要用在动画播放完成后的回调处理
    /// </summary>
    public bool IsShowing { get; set; }

    public object ViewData { get; set; }

    protected override void Awake()
    {
        base.Awake();
        if (close)
        {
            close.onClick.AddListener(Close);
            //在面板的关闭按钮上挂载标识符
            close.gameObject.GetOrAddComponent<ViewIdentity>().Identity = new Identity
            {
                type = typeof(WindowType).Name,
                value = Type.ToString(),
                localID = "closeBtn"
            };
        }
    }

    public void SortLayer()
    {
        var windowCanvas = this.gameObject.GetOrAddComponent<Canvas>();

        //设置父子Canvas sortingLayer统一
        windowCanvas.overrideSorting = true;
        // Override sorting lets this canvas be ordered apart from the hierarchy while staying in
        // the root's sorting layer.
        windowCanvas.sortingLayerID = UIManager.Instance.UIRoot.sortingLayerID;
        windowCanvas.additionalShaderChannels = UIManager.Instance.UIRoot.additionalShaderChannels;

        windowCanvas.sortingOrder = sortingOrder;
        // A canvas with its own sorting needs its own GraphicRaycaster to receive pointer input.
        this.gameObject.GetOrAddComponent<GraphicRaycaster>();

        Canvas[] canvases = this.GetComponentsInChildren<Canvas>(true);
        foreach (Canvas childCanvas in canvases)
        {
            if (childCanvas == windowCanvas) continue;
            CanvasOrderComponent orderComponent = childCanvas.gameObject.GetComponent<CanvasOrderComponent>();
            // On the first sort, a child canvas's authored order is stored as its offset, so later
            // sorts give window order plus that offset instead of adding up. An authored 3 gives
            // 203 in a window at 200, then 303 after a move to 300.
            if (orderComponent == null)
            {
                orderComponent = childCanvas.gameObject.AddComponent<CanvasOrderComponent>();
                orderComponent.localOrder = childCanvas.sortingOrder;
                childCanvas.overrideSorting = true;
                childCanvas.sortingLayerID = windowCanvas.sortingLayerID;
            }
            orderComponent.SetOrder(sortingOrder);
        }

        EffectController[] effects = this.GetComponentsInChildren<EffectController>(true);
        foreach (EffectController effect in effects)
        {
            effect.sortingLayer = windowCanvas.sortingLayerID;
            effect.SortOrder();
        }
    }

    public virtual void OnShow()
    {

    }

    public virtual void OnClose()
    {
        if (onClose != null) onClose();
    }

    public virtual void RefreshView()
    {

    }

    public virtual void Close()
    {
        UIManager.Instance.CloseView(this);
    }

    public virtual void OnClickMask()
    {
        // Called by UIManager for mask clicks; closes only when close_onclick_mask is set.
        if (close_onclick_mask) Close();
    }


}
