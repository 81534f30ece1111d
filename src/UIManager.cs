/*
 * Manages every window. It loads each window prefab once per WindowType and keeps the open windows
 * in a stack whose last entry is the current window. Canvas sorting orders are assigned by stack
 * position. Main is kept as the bottom entry and cannot be closed; opening another window onto an
 * empty stack opens Main first, and closing the current window makes the new top current. A shared
 * mask sits just below the current window when that window asks for one. Queued actions and the
 * task queue run only while Main is current, no guide is running and the link game is not playing.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.UI;
using Dorrimex.UI;
using Dorrimex.Util;

/// <summary>
/// 管理ui的显示，关闭，ui加载
/// </summary>
public class UIManager : GameBehaviour
{

    /// <summary>
    /// 状态机
    /// 界面窗口UIWindow的管理逻辑为，最常用的界面为主界面，主界面下层面板为MainMenu，可以关闭所有弹出UI
    /// 新UI打开后，将看新UI显示在最上层，将新UI push 到最上， 如果重新打开旧UI则重新拖到最上层显示
    /// 关闭当前UI时，下层UI显示，
    /// </summary>

    List<UIWindow> stack = new List<UIWindow>();
    
    /// <summary>
    /// 业务窗口
    /// </summary>
    List<UIWindow> windows = new List<UIWindow>();

    //需要在主界面出现时，执行的列队操作
    Queue<Action> mainUIActions = new Queue<Action>();

    public static UIManager Instance;

    public Image mask;
    public Canvas UIRoot, GuideRoot;

    /// <summary>
    /// 当前UI窗口
    /// </summary>
    public static UIWindow CurrentWindow { get; private set; }
    public static WindowType CurrentWindowType { get; private set; }

    [Inject]
    SigninComponent signinComponent { get; set; }

    [Inject]
    RewardComponent rewardComponent { get; set;}

    [Inject]
    StateModel stateModel { get; set; }

    [Inject]
    GuideModel GuideModel { get; set; }

    [Inject]
    UnLockComponent lockComponent { get; set; }

    float nextInterstitialTime;

    List<UIController> controllers = new List<UIController>();

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        UIEventListener.Get(mask.gameObject).onClick = (GameObject go, UnityEngine.EventSystems.PointerEventData data) =>
        {
            // Mask clicks go to the current window, which decides whether to close.
            CurrentWindow.OnClickMask();
        };

        CreateAllController();
        CreateGuideView();
        ResetADtimer();
    }

    protected override void Start()
    {
        base.Start();
        // Main opens first so later windows stack above it. If both the sign-in and offline reward
        // windows open, the offline one ends on top.
        ShowView(WindowType.Main);

        if (signinComponent.NeedSignin && stateModel.Level >= 3)
        {
            ShowView(WindowType.Signin);
        }

        if (rewardComponent.OffLineReward > 0)
        {
            ShowView(WindowType.OffLineReward);
        }
    }


    public void AddActionOnBackMainUI(Action action)
    {
        mainUIActions.Enqueue(action);
    }

    void FireAction()
    {
        var action = mainUIActions.Dequeue();
        action();
    }

    void Update()
    {
        
        // The condition is checked again before each action, so an action that opens another
        // window stops the draining and leaves the rest queued.
        while(mainUIActions.Count > 0 && CurrentWindowType == WindowType.Main && !GuideView.IsGuiding && !LinkGameManager.Ins.IsPlaying)
        {
            FireAction();
        }

        if (CurrentWindowType == WindowType.Main && !GuideView.IsGuiding && !LinkGameManager.Ins.IsPlaying)
        {            
            Singleton<TaskQueueManager>.Instance.Execute();
        }
    }

    void CreateAllController()
    {
        // One component is added to this object for each type returned, so the controllers live as
        // long as the manager.
        var subTypes = TypeExtend.GetSubTypes(typeof(UIController));
        foreach (var controllerType in subTypes)
        {
            var controller = gameObject.AddComponent(controllerType) as UIController;
            controllers.Add(controller);
        }
    }

    void CreateGuideView()
    {
        if (GameSetting.openGuide && BaseScriptConfig<GuideConfig>.Instance.guideView)
        {
            Instantiate(BaseScriptConfig<GuideConfig>.Instance.guideView, GuideRoot.transform);
        }
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="type">界面类型</param>
    /// <param name="viewData"></param>
    public UIWindow ShowView(WindowType type, object viewData = null)
    {
        // Windows are cached by type, so a prefab is loaded and instantiated only the first time.
        // A missing prefab makes this return null.
        var win = windows.Find((window) => { return window.Type == type; });
        if (win == null)
        {
            var prefab = LoadAsset<GameObject>(GetUIPath(type));
            if (prefab)
            {
                var instance = Instantiate(prefab, UIRoot.transform);
                win = instance.GetComponent<UIWindow>();
                win.Type = type;
                windows.Add(win);
            }
        }
        if (win == null)
            return null;

        // ViewData is replaced on every call, even for a window that is already open.
        win.ViewData = viewData;
        ShowView(win);
        return win;
    }

    public string GetUIPath(WindowType type)
    {
        // Both placeholders take the type name; Main gives Prefabs/UI/Main/MainView.
        return string.Format("Prefabs/UI/{0}/{1}View", type, type.ToString());
    }

    public void ShowView(UIWindow window)
    {
        // Reopening the current window only refreshes it. UnLockElement is the exception: it is
        // closed and pushed again, so it goes through a fresh open with OnShow.
        if (window == CurrentWindow && window.Type != WindowType.UnLockElement)
        {
            window.RefreshView();
            return;
        }

        if(window.Type == WindowType.UnLockElement)
        {
            CloseView(window);
        }

        PushWindow(window);
        Dispatch(UIEvent.OnOpenUI, window);
        Dorrimex.Analysis.AnalysisManager.Instance.Event("UI_Interview", "Type", window.name);
    }

    void PushWindow(UIWindow window)
    {
        // Main is ignored once anything is stacked. A first non-Main window opens Main through
        // ShowView first, which keeps Main at the bottom.
        if (stack.Count > 0 && window.Type == WindowType.Main) return;
        if (stack.Count == 0 && window.Type != WindowType.Main)
        {
            ShowView(WindowType.Main);
        }
        // A window already in the stack moves to the top without OnShow. A new window gets its
        // transform reset and OnShow.
        if (stack.Contains(window))
        {
            stack.Remove(window);
            stack.Add(window);
            SetCurrentWin(window, false);
        }
        else
        {
            stack.Add(window);
            SetCurrentWin(window, true);

        }
    }

    void SetCurrentWin(UIWindow window, bool isInit)
    {
        // Selecting the current window again does nothing, not even RefreshView.
        if (window == CurrentWindow) return;
        Log("Open View :" + window.name);
        CurrentWindowType = window.Type;
        CurrentWindow = window;
        window.transform.SetAsLastSibling(); //置顶UI  因为检查可能相互覆盖的面版也是scoket组件的子物体，所以只能通过排序决定它的层级
        window.gameObject.SetActive(true);
        window.IsShowing = true;
        if (isInit)
        {
            window.transform.localPosition = Vector3.zero;
            window.transform.localScale = Vector3.one;
            window.OnShow();
        }

        window.RefreshView();
        if (window.Type == CurrentWindowType)
        {
            SortWindowLayer();
            if (window.mask && window.Type != WindowType.Main)
            {
                mask.gameObject.SetActive(true);
                // The mask goes 10 below the window. With a root order of 0 and a stack of [Main,
                // Setting], the orders are 100 and 200, so the mask sits at 190: above Main but
                // under the window.
                mask.GetComponent<Canvas>().sortingOrder = window.sortingOrder - 10;
            }
            else
            {
                mask.gameObject.SetActive(false);
            }
        }

        Dispatch(UIEvent.OnCurrentUIChange, window);

        if (CurrentWindowType == WindowType.Main)
        {
            // Pending rewards are confirmed whenever Main becomes current, including on return
            // from another window.
            rewardComponent.ConfirmAllRewards();
        }
    }

    public void SortWindowLayer()
    {
        // Order starts at 1, so even the bottom window sits 100 above the UI root. SortLayer runs
        // only for windows whose order changed.
        int order = 1;
        foreach (var window in stack)
        {
            int sorting = order * 100 + UIRoot.sortingOrder;
            if (window.sortingOrder != sorting)
            {
                window.sortingOrder = order * 100 + UIRoot.sortingOrder;
                window.SortLayer();
            }
            order++;
        }
    }

    public UIWindow FindWindowInStack(WindowType windowType)
    {
        UIWindow window = null;
        // Keeps the last match, which is the one nearest the top of the stack.
        foreach (var win in stack)
        {
            if (win.Type == windowType)
                window = win;
        }
        return window;
    }

    public void CloseView(WindowType windowType)
    {
        UIWindow window = FindWindowInStack(windowType);
        if (window) CloseView(window);
    }

    public void CloseView(UIWindow window)
    {
        // Null and Main are ignored, and windows that are not in the stack are left alone.
        if (window == null || window.Type == WindowType.Main) return;
        if (stack.Contains(window))
        {
            window.OnClose();
            stack.Remove(window);
            window.gameObject.SetActive(false);
            window.IsShowing = false;
            Dispatch(UIEvent.OnCloseUI, window);

            //当前类型退出，出栈
            if (window == CurrentWindow && stack.Count > 0)
            {
                // Only closing the current window changes it. The new top comes back without
                // OnShow but with RefreshView and a sorting and mask update.
                UIWindow topWindow = stack[stack.Count - 1];//栈顶窗口
                SetCurrentWin(topWindow, false);
            }
        }
    }

    public void Back()
    {
        CloseView(CurrentWindow);
    }

    void ShowInterstitialAd(WindowType windowType, bool isOpen)
    {
        // Returns early while no interstitial is ready, the interval set by ResetADtimer has not
        // passed, or a guide is running.
        if (!ADInterface.Instance.IsInterstitialReady() || nextInterstitialTime > Time.time || GuideModel.IsGuiding)
        {
            return;
        }

        if(windowType == WindowType.Setting && !isOpen)
        {
            Dorrimex.Analysis.AnalysisManager.Instance.Event("InterVideo", "Type",windowType, "State", "Show");
        }
    }

    void ResetADtimer()
    {
        // The next interstitial is allowed only after the configured interval from now.
        nextInterstitialTime = Time.time + Singleton<ConfigManager>.Instance.BasicConfig.InterstitialAdInterval;
        Debug.Log(string.Format("Reset ad timer {0} !", nextInterstitialTime));
    }

}
