/*
 * Button that starts auto-merge and shows how much of the auto-merge boost remains. Clicks either
 * fire the AutoMerge input event or open the window to obtain the boost. UpdateView runs once a
 * second while enabled and on every buff event, and it caches the first AutoMerge buff. Update
 * then reads that cached buff each frame to drain a radial fill.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LinkGame;

public class AutoMergeBtn : UIBehaviour
{
    [Inject]
    StateModel stateModel { get; set; }
    [Inject]
    BuffComponent BuffComponent { get; set; }
    public Text timerText;

    public DOTweenAnimation tweenAnimation;
    public GreySpriteToggle spriteToggle;
    public Image fadeImg;
    public Image tagImg;
    public Image fingerImg;
    public Image mask_bg;
    Vector3 startPos;
    BuffData buff;
    protected override void Awake()
    {
        base.Awake();
        var button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(OnClick);
        }
        // startPos is stored here and not read elsewhere in this file.
        startPos = transform.position;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Refreshes once a second, starting immediately, so the countdown text ticks. CancelInvoke
        // in OnDisable stops it.
        InvokeRepeating("UpdateView", 0, 1);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        CancelInvoke();
    }

    void OnClick()
    {
        // During the guide the click always fires the event, with no VIP or buff check.
        if (GuideView.IsGuiding)
        {
            Dispatch(InputEvent.AutoMerge);
            return;
        }
        // VIP players and holders of an active AutoMerge buff merge directly; everyone else gets
        // the AutoMerge window.
        if (stateModel.Vip.Value|| BuffComponent.HasBuff(BuffType.AutoMerge)==true)
        {
            Dispatch(InputEvent.AutoMerge);
            
        }else
        {
           
            UIManager.Instance.ShowView(WindowType.AutoMerge);
        }
       
    }

    [ListenAllEvent(typeof(BuffEvent))]
    private void UpdateView()
    {
        var buffs = BuffComponent.GetBuffsByType(BuffType.AutoMerge);
        if (buffs.Count > 0)
        {
            // Only the first AutoMerge buff is shown and tracked. While one exists, the tag is
            // hidden and the finger and mask are shown.
            buff = buffs[0];
            var timer = buffs[0].timer; 
            timerText.text = TimeUtil.ToTimeString(timer);
            tagImg.gameObject.SetActive(false);
            fingerImg.gameObject.SetActive(true);
            mask_bg.gameObject.SetActive(true);
        }
        else
        {
            buff = null;
            tagImg.gameObject.SetActive(true);
            fingerImg.gameObject.SetActive(false);
            mask_bg.gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        if (buff != null)
        {
            // Fraction of the boost left, e.g. 30 of a 120 maximum gives a fill of 0.25. It is 0
            // whenever no buff is cached.
            fadeImg.fillAmount = buff.timer / buff.Vo.BuffMaxTime;
        }
        else
        {
            fadeImg.fillAmount = 0;
        }
    }
}
