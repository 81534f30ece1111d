/*
 * GuideView.Awake creates a trigger from GuideConfig for each step GuideModel has not finished.
 * Each GuideTrigger subclass decides when to call Play, which freezes time, shows the mask and
 * starts the step. Next shows the trigger's child GuideItems one at a time as
 * GuideView.currentGuide. After the last one, Next thaws time, marks the step finished and
 * destroys the trigger. GuideMask blocks raycasts except inside registered holes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A spawned customer gets a hole and hand that follow it. When its PosIndex reaches 3, all actors
/// stop and a talk shows. After the talk, the hand and holes appear, and the third AddBoxSpeed call
/// ends the step.
/// </summary>
public class GuideCustomer : GuideItem
{
    private bool isPlaying;

    private CustomerActor actor;

    /// <summary>
    /// 0 waits for PosIndex 3, and 1 means the talk was closed. -1 idles, so each stage runs once
    /// from Update.
    /// </summary>
    private int state;

    public Identity targetID;

    public RectTransform mask;

    public RectTransform mask2;

    public RectTransform hand;

    public string talkText;

    public Vector2 size;

    public Vector3 offset;

    private int clickCount;

    public override void PlayAnim()
    {
        base.PlayAnim();
        isPlaying = true;
        // The spawned customer is the one the mask follows, so it must exist before UpdateMaskPos.
        actor = ActorFactory.Instance.AddActor();
        mask.gameObject.SetActive(true);
        mask.sizeDelta = size;
        UpdateMaskPos();
        state = 0;
    }

    public override void StopAnim()
    {
        base.StopAnim();
        actor = null;
        // Restores the speed that Update sets to 0 while the customer waits.
        Actor.GlobalSpeed = 1f;
    }

    private void Update()
    {
        if (isPlaying && actor != null)
        {
            UpdateMaskPos();
            // Stops every actor, and state -1 keeps this from firing again on later frames while
            // the talk is open.
            if (state == 0 && actor.PosIndex == 3)
            {
                Actor.GlobalSpeed = 0f;
                guideView.SetTalk(talkText, delegate
                {
                    state = 1;
                });
                state = -1;
            }
            else if (state == 1)
            {
                hand.gameObject.SetActive(true);
                GuideMask.Instance.AddMask(mask);
                mask2.gameObject.SetActive(true);
                state = -1;
            }
        }
    }

    private async void AddBoxSpeed(CustomerActor actor)
    {
        // Pre-increment: the first two calls only count, and the third runs the ending.
        if (++clickCount >= 3)
        {
            eventRegister.DeRegister();
            GuideMask.Instance.RemoveMask(mask);
            hand.gameObject.SetActive(false);
            mask.gameObject.SetActive(false);
            isPlaying = false;
            // isPlaying is already false, so Update stops moving the mask while the target is
            // awaited.
            GameObject target = await Singleton<IdentityManager>.Instance.Get(targetID);
            mask2.DOMove(target.transform.position, 1f).onComplete = delegate
            {
                // Stop runs one second after mask2 reaches the target.
                DoAction(Stop, 1f);
            };
        }
    }

    private void UpdateMaskPos()
    {
        // z comes only from offset, and the hand sits on the hole.
        mask.position = new Vector3(actor.transform.position.x, actor.transform.position.y, 0f) + offset;
        hand.position = mask.position;
    }
}
/// <summary>
/// Zooms GuideView's highlight onto this item's own rect, then stops after show_time seconds.
/// </summary>
public class MaskGuideItemView : GuideItem
{
    [Tooltip("显示时间")]
    public float show_time;

    [Tooltip("结束时是否关闭遮罩")]
    public bool close_on_disable;

    public override void PlayAnim()
    {
        base.PlayAnim();
        guideView.ShowMaskAnim(base.transform as RectTransform);
        DoAction(Stop, show_time);
    }
}
/// <summary>
/// Plays story group groupID and stops when the story view finishes its last line.
/// </summary>
public class StoryGuideItemView : GuideItem
{
    public int groupID;

    public override void PlayAnim()
    {
        base.PlayAnim();
        guideView.storyView.StartTalk(groupID, delegate
        {
            Stop();
        });
    }
}
/// <summary>
/// Shows talkText in the guide's talk box and stops when the box is clicked closed.
/// </summary>
public class TalkGuideItemView : GuideItem
{
    [TextArea]
    public string talkText;

    public override void PlayAnim()
    {
        base.PlayAnim();
        guideView.SetTalk(talkText, Stop);
    }
}
/// <summary>
/// A graphic that draws nothing and catches raycasts everywhere except inside hole rects. Instance
/// is the one that woke last.
/// </summary>
public class GuideMask : MaskableGraphic, ICanvasRaycastFilter
{
    public static GuideMask Instance;

    /// <summary>
    /// A set, so a rect added twice is still one hole, and one RemoveMask clears it.
    /// </summary>
    private HashSet<RectTransform> masks = new HashSet<RectTransform>();

    protected override void Awake()
    {
        Instance = this;
    }

    public void AddMask(RectTransform rect)
    {
        if (!masks.Contains(rect))
        {
            masks.Add(rect);
        }
    }

    public void RemoveMask(RectTransform rect)
    {
        if (masks.Contains(rect))
        {
            masks.Remove(rect);
        }
    }

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // During a drag, every point counts as a hit on the mask, holes included.
        if (DragableComponent.currentEventData != null)
        {
            return true;
        }
        foreach (RectTransform mask in masks)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(mask, screenPoint, eventCamera))
            {
                // False means the point is not on this graphic, so the raycast reaches what lies
                // under the hole.
                return false;
            }
        }
        return true;
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
    }
}
/// <summary>
/// Makes its own rect a hole while enabled. If no GuideMask exists when it is enabled, nothing is
/// added and nothing retries.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class GuideMaskItem : MonoBehaviour
{
    private void OnEnable()
    {
        if (GuideMask.Instance)
        {
            GuideMask.Instance.AddMask(base.transform as RectTransform);
        }
    }

    private void OnDisable()
    {
        if (GuideMask.Instance)
        {
            GuideMask.Instance.RemoveMask(base.transform as RectTransform);
        }
    }
}
/// <summary>
/// One guide step, whose child GuideItems play in sibling order.
/// </summary>
public class GuideTrigger : GameBehaviour
{
    public string eventMessage;

    /// <summary>
    /// The number of items started, which is also the sibling index of the next child.
    /// </summary>
    protected int index;

    protected GuideView guideView;

    /// <summary>
    /// Lets Play succeed at most once per trigger instance.
    /// </summary>
    private bool isFired;

    public GuideStep guideStep { get; set; }

    [Inject]
    private GameModel GameModel { get; set; }

    [Inject]
    private GuideModel guideModel { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // Items start hidden, and Next activates each in turn.
        GuideItem[] componentsInChildren = GetComponentsInChildren<GuideItem>(includeInactive: true);
        foreach (GuideItem guideItem in componentsInChildren)
        {
            guideItem.gameObject.SetActive(false);
        }
    }

    public void Init(GuideView guideView)
    {
        this.guideView = guideView;
        GuideItem[] componentsInChildren = GetComponentsInChildren<GuideItem>(includeInactive: true);
        foreach (GuideItem guideItem in componentsInChildren)
        {
            guideItem.Init(guideView, this);
        }
    }

    public bool Play()
    {
        // Any current item, from any trigger, blocks every Play.
        if (GuideView.IsGuiding || isFired)
        {
            return false;
        }
        isFired = true;
        if (!string.IsNullOrEmpty(eventMessage))
        {
            // Calls the named method on GuideView's object, and does nothing if no component there
            // has it.
            guideView.SendMessage(eventMessage, SendMessageOptions.DontRequireReceiver);
        }
        guideView.mask.gameObject.SetActive(true);
        GameModel.FreezeTime();
        guideModel.StartGuide(guideStep);
        Next();
        return true;
    }

    public virtual void Next()
    {
        if (index < base.transform.childCount)
        {
            GuideItem nextItem = base.transform.GetChild(index).GetComponent<GuideItem>();
            index++;
            // The previous item is hidden before the new one shows, so at most one item is active.
            if (GuideView.currentGuide)
            {
                GuideView.currentGuide.gameObject.SetActive(false);
            }
            GuideView.currentGuide = nextItem;
            nextItem.gameObject.SetActive(true);
            nextItem.Play();
            // Saved after the start, so the first item stores 1; the analytics Step is the same
            // number.
            guideModel.SetCurrentIndex(index);
            Dorrimex.Analysis.AnalysisManager.Instance.Event("Guide", "Type", base.gameObject.name, "Step", index);
        }
        else
        {
            // Clearing currentGuide makes IsGuiding false, so other triggers can start.
            GuideView.currentGuide.gameObject.SetActive(false);
            GuideView.currentGuide = null;
            guideView.mask.gameObject.SetActive(false);
            GameModel.ThawTime();
            OnGuideEnd();
            guideModel.FinishGuide(guideStep);
            AudioManager.PlayClip(AudioManager.Clip.引导结束, 1f);
            // GuideView.Awake skips steps that GuideModel reports finished, so FinishGuide keeps a
            // later GuideView from recreating this trigger.
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    protected virtual void OnGuideEnd()
    {
    }
}
/// <summary>
/// Fires on the Main window once the max element level has hit unlockLv and at least two idle table
/// elements share a level. It shows the auto-merge buttons.
/// </summary>
public class AutoMergeGuideTrigger : GuideTrigger
{
    public GameObject btn;

    public GameObject btn2;

    private bool levelReached;

    private int unlockLv = 2;

    [Inject]
    private ShopComponent ShopComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // The buttons show at once if the level is already reached, and otherwise stay hidden
        // until the guide fires.
        if (ShopComponent.MaxElementLevel >= unlockLv)
        {
            btn2.gameObject.SetActive(true);
            btn.gameObject.SetActive(true);
        }
        else
        {
            btn2.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
        }
    }

    [ListenEventType(GameEvent.OnElementMaxLevelUpdate, 0)]
    public void OnElementMaxLevelUpdate()
    {
        // An exact match: only the update that makes the max level exactly unlockLv (2) arms the
        // trigger.
        if (ShopComponent.MaxElementLevel == unlockLv)
        {
            levelReached = true;
        }
    }

    /// <summary>
    /// LOW priority runs this after other window-change listeners. Returning true stops the
    /// dispatch.
    /// </summary>
    [ListenEventType(UIEvent.OnCurrentUIChange, EventType.EventPriority.LOW)]
    public bool OnOpenView(UIWindow window)
    {
        return CheckTrigger();
    }

    private void OnElementUpdate()
    {
        CheckTrigger();
    }

    private bool CheckTrigger()
    {
        if (levelReached && UIManager.CurrentWindow.Type == WindowType.Main)
        {
            List<Element> idleElements = (from a in ShopComponent.GetTableElements()
                                  where a.state == Element.State.Idle
                                  select a).ToList();
            if (idleElements.Count == 0)
            {
                return false;
            }
            // After the sort, equal levels sit next to each other, so comparing each element with
            // the one before finds a pair. For example, levels 3,1,3 sort to 1,3,3 and match at i
            // = 2.
            idleElements.Sort((Element a, Element b) => a.Level.CompareTo(b.Level));
            Element element = idleElements[0];
            for (int i = 1; i < idleElements.Count; i++)
            {
                if (element.Level == idleElements[i].Level)
                {
                    // Disarmed before Play, so this check fires once.
                    levelReached = false;
                    btn.gameObject.SetActive(true);
                    btn2.gameObject.SetActive(true);
                    Play();
                    return true;
                }
                element = idleElements[i];
            }
        }
        return false;
    }

    protected override void OnGuideEnd()
    {
        base.OnGuideEnd();
        eventRegister.DeRegister();
    }
}
/// <summary>
/// Starts on the event "QuickBuyGuideEvent" when no guide item is showing.
/// </summary>
public class CharmGuideTrigger : GuideTrigger
{
    [ListenEventType("QuickBuyGuideEvent", 0)]
    private bool QuickBuy()
    {
        // Returns false so the dispatch goes on; the trigger keeps listening for the next event.
        if (GuideView.currentGuide)
        {
            return false;
        }
        eventRegister.DeRegister();
        return Play();
    }
}
public class LevelUpGuideTrigger : GuideTrigger
{
    public int level;

    [Inject]
    private StateModel stateModel { get; set; }

    /// <summary>
    /// Polled every frame. After the first successful Play, isFired makes later calls return false.
    /// </summary>
    private void Update()
    {
        if (UIManager.CurrentWindowType == WindowType.Main && level <= stateModel.Level.Value && Play())
        {
        }
    }
}
public class MaxElementLvUpGuideTrigger : GuideTrigger
{
    public int level;

    private bool levelReached;

    [ListenEventType(GameEvent.OnElementMaxLevelUpdate, 0)]
    private void OnLevelUpdate(int level)
    {
        // Any max level at or above level arms it.
        if (this.level <= level)
        {
            levelReached = true;
        }
    }

    [ListenEventType(UIEvent.OnCurrentUIChange, EventType.EventPriority.LOW)]
    private bool OnCurrentUIChange(UIWindow win)
    {
        // Disarms only when Play succeeds, so a start blocked by another guide is tried again on
        // the next window change. Returning true ends that dispatch.
        if (win.Type == WindowType.Main && levelReached && Play())
        {
            levelReached = false;
            return true;
        }
        return false;
    }
}
public class StartGuideTrigger : GuideTrigger
{
    /// <summary>
    /// Tries once, at Start; a start blocked by another guide is not tried again.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        Play();
    }
}
public class UnlockGuideTrigger : GuideTrigger
{
    public UnlockType type;

    [ListenEventType(ViewEvent.OnNewUIOpen, 0)]
    private void OnNewUIOpen(UnLockData data)
    {
        // Reacts only to this trigger's unlock type, and stops listening at the first match.
        if (!GuideView.currentGuide && type == data.UnlockType)
        {
            eventRegister.DeRegister();
            Play();
        }
    }
}
/// <summary>
/// Hosts the guide overlay: it creates pending triggers, runs the talk box and the highlight zoom,
/// and holds the shared currentGuide.
/// </summary>
public class GuideView : UIBehaviour, IDropable
{
    /// <summary>
    /// The item now playing across all triggers; null means no guide is running.
    /// </summary>
    public static GuideItem currentGuide;

    public static GuideView Instance;

    public RectTransform maskItem;

    public Image clickFinger;

    public Image dragFinger;

    public GameObject triggerRoot;

    public GameObject mask;

    public GameObject blackBg;

    public Text talkText;

    public TypewritingEffect typewriting;

    public GameObject talkObj;

    public StoryView storyView;

    /// <summary>
    /// True for the half second before the text appears; clicks do nothing then.
    /// </summary>
    private bool waitTalk;

    private Action talkCallback;

    public static bool IsGuiding => currentGuide != null;

    [Inject]
    private GuideModel GuideModel { get; set; }

    [Inject]
    private StateModel stateModel { get; set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        mask.gameObject.SetActive(false);
        maskItem.gameObject.SetActive(false);
        foreach (KeyValuePair<GuideStep, GuideTrigger> trigger in BaseScriptConfig<GuideConfig>.Instance.triggers)
        {
            // Skips empty config entries and finished steps.
            if (!(trigger.Value == null) && !GuideModel.IsFinished(trigger.Key))
            {
                GameObject triggerObject = UnityEngine.Object.Instantiate(trigger.Value.gameObject, triggerRoot.transform);
                GuideTrigger guideTrigger = triggerObject.GetComponent<GuideTrigger>();
                guideTrigger.guideStep = trigger.Key;
                if (guideTrigger)
                {
                    guideTrigger.Init(this);
                }
            }
        }
    }

    /// <summary>
    /// Shows an empty box and types the text in half a second later. callBack replaces any earlier
    /// one.
    /// </summary>
    public void SetTalk(string text, Action callBack)
    {
        talkObj.gameObject.SetActive(true);
        talkText.text = string.Empty;
        waitTalk = true;
        talkCallback = callBack;
        DoAction(delegate
        {
            talkText.text = text;
            typewriting.StartWriting();
            waitTalk = false;
        }, 0.5f);
    }

    /// <summary>
    /// A click during typing completes the text, and the next click closes the box and runs the
    /// callback.
    /// </summary>
    public void OnClickTalkMask()
    {
        if (!waitTalk)
        {
            if (typewriting.isShowing)
            {
                typewriting.StopWriting();
            }
            else
            {
                talkObj.gameObject.SetActive(false);
                talkCallback?.Invoke();
            }
        }
    }

    public void ShowMaskAnim(RectTransform target)
    {
        maskItem.gameObject.SetActive(true);
        maskItem.sizeDelta = target.sizeDelta;
        maskItem.position = target.position;
        // Starts at ten times the target's size and shrinks to it over half a second.
        maskItem.localScale = Vector3.one * 10f;
        maskItem.DOScale(Vector3.one, 0.5f);
    }

    public bool OnDrop(GameObject obj, PointerEventData eventData)
    {
        return false;
    }
}
/// <summary>
/// Plays one TalkInfoCfg group line by line. A click advances only while tSpeak is disabled. After
/// the last line, it calls the finish callback and hides.
/// </summary>
public class StoryView : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
    public UnityEngine.UI.Text left_name;

    public UnityEngine.UI.Text rigth_name;

    public UnityEngine.UI.Image left_head;

    public UnityEngine.UI.Image right_head;

    public UnityEngine.UI.Image arrow;

    public GameObject left_obj;

    public GameObject right_obj;

    public LivelyTextGlyphs.LTSpeak tSpeak;

    public UnityEngine.U2D.SpriteAtlas headAtlas;

    private int index;

    private List<GameConfig.TalkInfo> talks;

    private Action finishCallback;

    public void StartTalk(int groupID, Action onFinish = null)
    {
        finishCallback = onFinish;
        base.gameObject.SetActive(true);
        // Keeps the config order. An empty group runs the callback at once in Next.
        talks = (from a in Singleton<ConfigManager>.Instance.GetConfig<GameConfig.TalkInfoCfg>()
                 where a.GroupID == groupID
                 select a).ToList();
        index = 0;
        Next();
    }

    private void Next()
    {
        if (index >= talks.Count)
        {
            finishCallback?.Invoke();
            base.gameObject.SetActive(false);
            return;
        }
        GameConfig.TalkInfo talkInfo = talks[index++];
        // Pos 0 uses the left speaker, and any other value uses the right.
        left_obj.SetActive(talkInfo.Pos == 0);
        right_obj.SetActive(talkInfo.Pos != 0);
        if (talkInfo.Pos == 0)
        {
            left_name.text = talkInfo.Name;
            left_head.sprite = headAtlas.GetSprite(talkInfo.Head);
            left_head.SetNativeSize();
        }
        else
        {
            rigth_name.text = talkInfo.Name;
            right_head.sprite = headAtlas.GetSprite(talkInfo.Head);
            right_head.SetNativeSize();
        }
        // Re-enabling runs tSpeak's enable handling again with the new text.
        tSpeak.enabled = false;
        tSpeak.Text = talkInfo.Text;
        tSpeak.enabled = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!tSpeak.enabled)
        {
            Next();
        }
    }
}
