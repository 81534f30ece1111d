/*
 * A popup shown on a crit that offers a free element upgrade after an interstitial ad. OnShow
 * reads the Element from ViewData and shows its current level next to level + 2, with the diamond
 * figure taken from the level + 1 config row. After the ad, PlayAnim plays the merge animation,
 * waits 1.2 seconds, closes the window and calls UpgradeElement with true. Close is ignored for
 * half a second after the window is enabled and while the animation runs, so taps cannot dismiss
 * it early.
 */
using System.Collections;
using GameConfig;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dorrimex.Util;
using Dorrimex.Analysis;

public class FreeUpgradeView : UIWindow
{
    public Button freeBtn;
    public Image origin;
    public Image target;
    public Text name0;
    public Text name1;
    public Text lv0;
    public Text lv1;
    public Text diamond;
    public GameObject container;
    public Animator animator;
    Element element;
    float time;
    bool isAnim;

    [Inject]
    private StoreComponent StoreComponent { get; set; }

    protected override void Awake()
    {
        base.Awake();
        freeBtn.onClick.AddListener(delegate ()
        {	
            ADInterface.Instance.ShowInterstitial("LevelUp",()=>StartCoroutine(PlayAnim()));
        });
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        time = Time.time;
        AnalysisManager.Instance.Event("RewardVideo","Type", "LevelUp", "State", "Ready");
    }

    public override void Close()
    {
        // PlayAnim calls base.Close directly, which skips this guard once the animation ends.
        if (Time.time - time < 0.5f || isAnim)
            return;
        base.Close();
    }

    public override void OnShow()
    {
        base.OnShow();
        element = ViewData as Element;
        freeBtn.gameObject.SetActive(true);
        SetElementInfo(element.Level, origin, name0, lv0);
        SetElementInfo(element.Level+2, target, name1, lv1);
        diamond.text = GetConfig<ElemtValueCfg>()[element.Level + 1].sanckDemond.ToString();
        animator.Play("ElementLvUpAnim");
        AudioManager.PlayClip(AudioManager.Clip.暴击);
    }

    void SetElementInfo(int level,Image image,Text name,Text lv)
    {
        var cfg = GetConfig<ElemtValueCfg>();
        SpriteConfig.Instance.SetSprite(cfg[level], image);
        name.text = cfg[level].SanckName;
        lv.text = "LV." + level;
    }

    IEnumerator PlayAnim()
    {
        isAnim = true;
        animator.Play("mergeAnim");
        yield return new WaitForSeconds(1.2f);
        isAnim = false;
        base.Close();
        StoreComponent.UpgradeElement(element, true);

    }
}
