/*
 * A spin-wheel lottery panel. A draw is either free (the first free spin, or a rewarded video that
 * consumes one remaining draw time) or paid with diamonds at the configured skip price. StartDraw
 * picks a prize by weighted random choice over the lottery config and rotates the wheel toward it
 * with a DOTween tween. When the tween completes, DrawLottery(Lottery, bool) charges the cost,
 * builds the matching reward and dispatches OnGetLottery, which refreshes the counters. The isAnim
 * flag blocks new draws while the wheel turns.
 */
using System.Linq;
using DG.Tweening;
using GameConfig;
using UnityEngine;
using UnityEngine.UI;

public class LotteryView : View
{
    [Inject] private StateModel stateModel { get; set; }
    [Inject] private BuffComponent buffModel { get; set; }
    [Inject] private ShopComponent gameModel { get; set; }
    [Inject] private RewardComponent RewardComponent { get; set; }


    public Ease ease = Ease.OutSine;
    public float duration = 5;
    /// <summary>
    /// Full circles subtracted from the target angle in StartDraw.
    /// </summary>
    public int turns = 6;
    public GameObject lightEffect;
    public GameObject mask;

    public Button drawBtn;
    public Button firstFreeBtn;
    public Text timesText;
    public Text diamondText;
    public Transform spin;
    /// <summary>
    /// Indexed by lottery id minus one; each entry is the z angle in degrees that StartDraw uses
    /// for that prize.
    /// </summary>
    public int[] idMap;
    public ADBtnStateComponent aDBtnState;

    /// <summary>
    /// Set while the wheel tween runs; DrawLottery(bool) returns at once while it is true.
    /// </summary>
    public bool isAnim { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        aDBtnState.eventName = "LotteryView";
        // The AD button counts as ready while the first free spin is unused, even without a loaded
        // video.
        aDBtnState.IsVideoReady = () =>
        {
            if (RewardComponent.FirstFreeLottery) return true;
            return ADInterface.Instance.IsRewardedVideoReady();
        };
        // Only the Ready state starts a draw; Guide and NoAD clicks are ignored here.
        aDBtnState.onClickBtn = state =>
        {
            switch (state)
            {
                case ADBtnStateComponent.BtnState.Guide:
                    break;
                case ADBtnStateComponent.BtnState.Ready:
                    DrawLottery(true);
                    break;
                case ADBtnStateComponent.BtnState.NoAD:
                    break;
            }
        };

        // drawBtn pays with diamonds; firstFreeBtn takes the free path, which uses the first free
        // spin when one is left.
        drawBtn.onClick.AddListener(() => { DrawLottery(false); });
        firstFreeBtn.onClick.AddListener(() => { DrawLottery(true); });
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateView();
        if (aDBtnState.RefreshStatus() == ADBtnStateComponent.BtnState.Ready)
        {
            Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("RewardVideo",
                new EventProperties {{"Type", "Lottery"}, {"State", "Ready"}});
        }
    }

    void UpdateView()
    {
        firstFreeBtn.gameObject.SetActive(RewardComponent.FirstFreeLottery);
        // Shows remaining draw times over the configured SkipLimit, e.g. "(3/5)".
        timesText.text = string.Format("({0}/{1})", RewardComponent.LeftLotteryTimes,
            Singleton<ConfigManager>.Instance.BasicConfig.SkipLimit);
        diamondText.text = Singleton<ConfigManager>.Instance.BasicConfig.SkipPrice.ToString();
    }

    [ListenEventType(RewardEvent.OnGetLottery)]
    void OnDrawLottery(RewardData reward)
    {
        UpdateView();
    }

    /// <summary>
    /// Checks that the draw can be paid for but charges nothing; the cost is taken in
    /// DrawLottery(Lottery, bool) once the spin ends.
    /// </summary>
    void DrawLottery(bool isFree)
    {
        if (isAnim) return;
        if (isFree)
        {
            if (RewardComponent.FirstFreeLottery)
            {
                StartDraw(true);
            }
            else if (RewardComponent.LeftLotteryTimes <= 0)
            {
                Dispatch(GameEvent.GameMessage, MessageType.NoEnoughDrawTimes);
            }
            else
            {
                // The spin starts only from the video's completion callback; the remaining-times
                // count is decremented later, after the spin.
                ADInterface.Instance.ShowRewardedVideo("Lottery", () => { StartDraw(true); });
                aDBtnState.RefreshStatus();
            }
        }
        else
        {
            // Only compares the price with the balance; the diamonds are deducted after the
            // animation.
            if (Singleton<ConfigManager>.Instance.BasicConfig.SkipPrice <= stateModel.Diamond)
            {
                StartDraw(false);
            }
            else
            {
                Dispatch(GameEvent.GameMessage, MessageType.NoEnoughDiamond);
            }
        }
    }

    void StartDraw(bool isFree)
    {
        var config = GetConfig<LotteryCfg>();
        var total = config.Sum(a => a.probability);
        var rnd = Random.Range(0, total);
        Lottery result = null;

        // Weighted pick: with probabilities 10, 30, 60 and rnd 35, the first entry fails (35 ≥ 10)
        // and rnd drops to 25, which is below 30, so the second entry wins.
        foreach (var lottery in config)
        {
            if (rnd < lottery.probability)
            {
                result = lottery;
                break;
            }

            rnd -= lottery.probability;
        }

        // With an empty config total is 0, no entry is picked, and nothing happens, leaving isAnim
        // false.
        if (result != null)
        {
            // With an idMap entry of 45 and turns 6, rotateZ is 45 − 2160 = −2115, a whole number
            // of circles away from the prize angle.
            int rotateZ = idMap[result.id - 1] - turns * 360;
            isAnim = true;
            mask.SetActive(true);
            lightEffect.SetActive(true);
            AudioManager.PlayClip(AudioManager.Clip.抽奖);
            // Completion clears isAnim and the effects before settling the draw with the same
            // result and free flag.
            spin.DOLocalRotate(new Vector3(0, 0, rotateZ), duration).SetEase(ease).OnComplete(() =>
            {
                isAnim = false;
                lightEffect.SetActive(false);
                mask.SetActive(false);
                DrawLottery(result, isFree);
            });
        }
    }

    /// <summary>
    /// Charges for a finished spin and grants its prize. A free spin uses up the first free spin if
    /// it is still set, otherwise one remaining draw time; a paid spin deducts SkipPrice diamonds.
    /// If the charge fails (no times left, or MinusDiamond returns false) it returns without a
    /// reward.
    /// </summary>
    public void DrawLottery(Lottery result, bool isFree)
    {
        if (isFree)
        {
            if (RewardComponent.FirstFreeLottery)
            {
                RewardComponent.FirstFreeLottery = false;
                firstFreeBtn.gameObject.SetActive(false);
                aDBtnState.RefreshStatus();
                Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("SpinOutPut",
                    new EventProperties {{"Type", result.des}, {"Way", "Free"}});
            }
            else
            {
                if (RewardComponent.LeftLotteryTimes <= 0) return;
                RewardComponent.LeftLotteryTimes--;
                // String event for listeners of the remaining-times count.
                Dispatch("LeftLotteryTimesChange");
                Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("SpinOutPut",
                    new EventProperties {{"Type", result.des}, {"Way", "RewardVideo"}});
            }
        }
        else
        {
            if (!stateModel.MinusDiamond(Singleton<ConfigManager>.Instance.BasicConfig.SkipPrice)) return;
            Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("DiamondUsed",
                new EventProperties
                {
                    {"Type", "Lottery"}, {"Count", Singleton<ConfigManager>.Instance.BasicConfig.SkipPrice}
                });
            Singleton<Dorrimex.Analysis.AnalysisManager>.Instance.Event("SpinOutPut",
                new EventProperties {{"Type", result.des}, {"Way", "Diamond"}});
        }


        RewardData rewardData = null;
        // result.type chooses the reward: 0 and 1 give a buff, 2 boxes, 3 diamonds, 4 gold; any
        // other type leaves rewardData null.
        switch (result.type)
        {
            case 0:
            case 1:
                rewardData = new RewardData(RewardSource.Lottery)
                {
                    type = RewardType.Buff,
                    value = result.value
                };
                break;
            case 2:
                rewardData = new RewardData(RewardSource.Lottery)
                {
                    type = RewardType.Box,
                    value = result.value
                };
                break;
            case 3:
                rewardData = new RewardData(RewardSource.Lottery)
                {
                    type = RewardType.Dimond,
                    value = result.value
                };
                break;
            case 4:
                // Gold equals result.value hours of offline earnings: a speed of 2 per second and
                // a value of 1 give 2 × 1 × 3600 = 7200.
                double value = gameModel.GetOffLineEarningSpeed() * result.value * 3600;
                rewardData = new RewardData(RewardSource.Lottery)
                {
                    type = RewardType.Glod,
                    value = value
                };
                break;
        }

        RewardComponent.AddReward(rewardData);
        // Also handled by OnDrawLottery above, which refreshes the free button and the counters.
        Dispatch(RewardEvent.OnGetLottery, rewardData);
    }
}
