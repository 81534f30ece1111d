/*
 * Drives the scrolling ticker that shows LanterData's queued messages, and feeds that queue from
 * timers, earnings changes and listened events. Start hands the injected components to the
 * LanterData singleton, schedules the repeating rival messages and starts a per-second check of
 * the store upgrade. Update runs a state machine: Idel waits for a message, ShowLanter fades in,
 * MoveLanter scrolls the head message left, RemoveData drops it and shows the next, and
 * CloseLanter fades out back to Idel, with Null parking it while a fade runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameConfig;
using System.Linq;
using System.Collections.Generic;


public class LanternView : GameBehaviour
{
    [Inject]
    private StoreComponent StoreComponent { get; set; }
    [Inject]
    private ShopComponent ShopComponent { get; set; }
    [Inject]
    private CompetitorComponent CompetitorComponent { get; set; }
    [Inject]
    private GameModel GameModel { get; set; }

    public Text text;

    /// <summary>
    /// Step of the ticker state machine; it is written only through SetState.
    /// </summary>
    private State lanterState;
    /// <summary>
    /// Next EarningReward threshold to watch; once it is null, EarningChange adds no more messages.
    /// </summary>
    private GameConfig.EarningReward TargetRival;
    int time;
    float shopearning; 
    private float speed = 100f;
    /// <summary>
    /// Offset applied to both the start and end positions of the scroll; being negative, it
    /// shortens the path at each end.
    /// </summary>
    private float spacing = -35f;
    protected override void Start()
    {
        base.Start();
        // These must be set before messages that need them arrive, since CheckLevelData and
        // RivalIncomeMessage read these components.
        LanterData.instance.StoreComponent = this.StoreComponent;
        LanterData.instance.ShopComponent = this.ShopComponent;
        LanterData.instance.CompetitorComponent = this.CompetitorComponent;
        this.CompetitorComponent.CurCompetitor.OnValueChange += this.Level_OnValueChange;
        this.ShopComponent.TotleEarning.OnChange += this.EarningChange;

        // CompetitorGetBuff first runs after 180 s and then every 180 s, CompetitorGetAuto every
        // 600 s, and RivalIncome first after 20 s then every 180 s; InvokeRepeating finds them by
        // name, so renaming those methods stops the messages.
        InvokeRepeating("CompetitorGetBuff", 3 * 60, 3 * 60);
        InvokeRepeating("CompetitorGetAuto", 10 * 60, 10 * 60);
        InvokeRepeating("RivalIncome", 20,  3 * 60);
        StartCoroutine(UpdateTime());
        GetCurRival();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.CompetitorComponent.CurCompetitor.OnValueChange -= this.Level_OnValueChange;
        this.ShopComponent.TotleEarning.OnChange -= this.EarningChange;
    }
    /// <summary>
    /// Picks the first EarningReward, in list order, whose TotleEarning is at or above current shop
    /// earnings; if none qualifies, TargetRival stays as it was.
    /// </summary>
    public void GetCurRival()
    {
        float shopearning = (float)this.ShopComponent.TotleEarning.Value;
        List<EarningReward> earningRewards = this.GetConfig<EarningRewardCfg>().ToList();

        for (int i = 0; i < earningRewards.Count; i++)
        {
            if (earningRewards[i].TotleEarning >= shopearning)
            {
                this.TargetRival = earningRewards[i];
                return;
            }
        }
    }
    IEnumerator UpdateTime()
    {
        while (true)
        {
            
            this.time = (int)(this.StoreComponent.LevelUpTime - TimeManager.Now).TotalSeconds;
            // A priority message is queued only on a tick where the remaining whole seconds equal
            // the level's BroadcastTime; the duplicate check in LanterData blocks a second copy
            // with the same text while one is still queued.
            if(this.StoreComponent.IsUpgrading && this.StoreComponent.CurrentInfo.StoreLevelInfo.BroadcastTime == time)
            {
                LanterData.instance.AddData(LanterEvent.ShopLevelUping, false, true, Color.red, FormatHours(time));
            }
            

            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Whole hours for an hour or more, otherwise a one-decimal fraction of an hour: 5400 gives "1"
    /// by integer division, and 1800 gives "0.5".
    /// </summary>
    public string FormatHours(int time)
    {
        string hours;
        if (time >= 3600)
        {
            hours = (time / 3600).ToString();
        }
        else
        {
            hours = (time / 3600f).ToString("f1");
        }
        return hours;
    }
    private void EarningChange(System.Numerics.BigInteger totalEarning)
    {
        this.shopearning = (float)this.ShopComponent.TotleEarning.Value;
        if (this.TargetRival != null && this.shopearning >= this.TargetRival.TotleEarning)
        {
            // The rival's id modulo 3 picks the message: 1 gives DailyPaper_1 with competitor
            // earnings minus shop earnings, 2 gives DailyPaper_2 with the reverse, and 0 gives
            // DailyPaper_3 with the competitor's name.
            int messageVariant = this.TargetRival.id % 3;
            if (messageVariant == 1)
            {
                LanterData.instance.AddData(LanterEvent.DailyPaper_1, false, true, Color.green,
                   (this.CompetitorComponent.CurCompetitor.Value.TotleEarning - shopearning).NumberToString(false));
            }
            if (messageVariant == 2)
            {
                LanterData.instance.AddData(LanterEvent.DailyPaper_2, false, true, Color.green,
                   (shopearning- this.CompetitorComponent.CurCompetitor.Value.TotleEarning).NumberToString(false));
            }
            if (messageVariant == 0)
            {
                LanterData.instance.AddData(LanterEvent.DailyPaper_3, false, true, Color.green, this.CompetitorComponent.CurCompetitor.Value.Name);
            }
            // The next target is the entry at position TargetRival.id: id 3 with five entries
            // moves to earningRewards[3], while an id at or past the count clears the target.
            List<EarningReward> earningRewards = this.GetConfig<EarningRewardCfg>().ToList();
            if (this.TargetRival.id < earningRewards.Count)
            {
                this.TargetRival = earningRewards[TargetRival.id];
            }
            else
            {
                this.TargetRival = null;
            }
        }
    }
    private void Level_OnValueChange(GameConfig.CompetitorDef arg1, GameConfig.CompetitorDef arg2)
    {
    }
    private void CompetitorGetBuff()
    {
        // The two calls differ in their info string, so the duplicate check in LanterData lets
        // both into the queue.
        LanterData.instance.AddData(LanterEvent.RivalGetBuff, false, false, Color.green,
            "Incomex2");
        LanterData.instance.AddData(LanterEvent.RivalGetBuff, false, false, Color.green,
            "earningx5");
    }
    private void CompetitorGetAuto()
    {
        LanterData.instance.AddData(LanterEvent.RivalGetAutoMerge, false, false, Color.green,
          "");
    }
    private void RivalIncome()
    {
        // LanterData rewrites info[0] with current competitor earnings, and CheckRivalIncome works
        // out the shown gap again when the message is displayed.
        LanterData.instance.AddData(LanterEvent.RivalIncome, false, false, Color.green,
            this.CompetitorComponent.CurCompetitor.Value.TotleEarning.NumberToString(false));
    }

    [ListenEventType(LanterMes.BuffEnd)]
    public void BuffTime(BuffType buffType)
    {
        if(buffType == BuffType.EarningsMultiplied)
        {
            LanterData.instance.AddData(LanterEvent.IncomeBuffEnd, false, false, Color.red, "");
        }
        if (buffType == BuffType.SpeedMultiplied)
        {
           LanterData.instance.AddData(LanterEvent.CoinsBuffEnd, false, false, Color.red, "");
        }
        if (buffType == BuffType.AutoMerge)
        {
            LanterData.instance.AddData(LanterEvent.AutoMergeBuffEnd, false, false, Color.red, ""); 
            this.Dispatch(ViewEvent.OnAutoOpen);
        }
    }
    [ListenEventType(LanterMes.ShopCanLevelUP)]
    public void ShopCanUp()
    {
        // Queued as cyclic, so after it scrolls past it is re-added 15 s later; LanterData accepts
        // it only while the store can level up and is not upgrading.
        LanterData.instance.AddData(LanterEvent.ShopCanLevelUP, true, false, Color.red, "");
    }
    [ListenEventType(LanterMes.SnackLevelUp)]
    public void SnackUp(string level)
    {
        LanterData.instance.AddData(LanterEvent.SnackLevelUp, false, false, Color.red, level);
    }
    private void Update()
    {
        switch (lanterState)
        {
            case State.Idel:
                LanterIdle();
                break;
            case State.ShowLanter:
                LanterShow();
                break;
            case State.MoveLanter:
                Move();
                break;
            case State.RemoveData:
                DataRemove();
                break;
            case State.CloseLanter:
                LanterClose();
                break;
            case State.Null:
                break;
            default:

                break;

        }
    }
    public void LanterIdle()
    {
        if (LanterData.instance.LanterMessage.Count == 0)
        {
            return;
        }
        SetState(State.ShowLanter);
    }
    public void ShowComplete()
    {
        // The head of the queue is the one shown; DataRemove later removes that same element.
        ShowMessage(LanterData.instance.LanterMessage[0]);

        // Places the text past the right edge: with a preferred text width of 300 and a ticker
        // width of 600, x = 150 + 300 - 35 = 415.
        text.GetComponent<RectTransform>().anchoredPosition = new Vector2(LayoutUtility.GetPreferredSize(text.GetComponent<RectTransform>(), 0) / 2 + this.GetComponent<RectTransform>().sizeDelta.x / 2 + spacing, text.GetComponent<RectTransform>().anchoredPosition.y);
        SetState(State.MoveLanter);
    }
    public void Move()
    {

        // Stops at the mirror position on the left, using the text's sizeDelta width: with
        // sizeDelta 300 and ticker 600 the limit is -150 - 300 + 35 = -415, so the text travels
        // 830 units, about 8.3 s at speed 100.
        if (text.GetComponent<RectTransform>().anchoredPosition.x > (-(text.GetComponent<RectTransform>().sizeDelta.x / 2) - this.GetComponent<RectTransform>().sizeDelta.x / 2 - spacing))
        {
            text.GetComponent<RectTransform>().anchoredPosition -= new Vector2(speed, 0) * Time.deltaTime;
        }
        else
        {
            SetState(State.RemoveData);
        }


    }
    public void DataRemove()
    {
        // A cyclic message is copied and re-queued after 15 s through AddData, so it is dropped
        // then if a duplicate is queued or its level check fails.
        if (LanterData.instance.IsCycle(LanterData.instance.LanterMessage[0]))
        {
            LanterMessage lanterMessage = LanterData.instance.LanterMessage[0];
            StartCoroutine(AddAgainData(lanterMessage));
        }
        LanterData.instance.ClearData(LanterData.instance.LanterMessage[0]);
        // The next message is shown straight away without a fade; only an empty queue fades the
        // ticker out.
        if (LanterData.instance.LanterMessage.Count > 0)
        {
            ShowComplete();
        }
        else
        {
            SetState(State.CloseLanter);
        }

    }
    private IEnumerator AddAgainData(LanterMessage lantermessage)
    {
        yield return new WaitForSeconds(15);
        LanterData.instance.AddData(lantermessage);
    }
    public void LanterClose()
    {
        // The state goes to Null right after the tween starts, so Update does nothing until the
        // fade ends and its callback moves to Idel.
        transform.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(() =>
        {
            SetState(State.Idel);
            
        });
        SetState(State.Null);
    }
    public void LanterShow()
    {
        transform.GetComponent<CanvasGroup>().DOFade(1, 0.4f).OnComplete(() =>
        {
            ShowComplete();
        });
        SetState(State.Null);
    }
    public void SetState(State state)
    {
        lanterState = state;
    }
    public void ShowMessage(LanterMessage lantermessage)
    {
        // Only Color.red and Color.green select a tint; any other color leaves the text color as
        // it was.
        if (lantermessage.color == Color.red)
        {
            text.color = new Color(250f / 255f, 88f / 255f, 51f / 255f);
        }
        else if (lantermessage.color == Color.green)
        {
            text.color = new Color(82f / 255f, 245f / 255f, 255 / 255f);
        }
        this.SendMessage(lantermessage);
    }
    public void SendMessage(LanterMessage lanterMessage)
    {
        // Each event picks a text term and fills its placeholders from info, so SuperSnake needs
        // two info entries; RivalIncome is worked out live, and unhandled events blank the text.
        switch (lanterMessage.lanterEvent)
        {
            case LanterEvent.NewGameStart:
                TextConfig.SetTextTerm(text, "UI/lanter_1");
                break;
            case LanterEvent.AutoMergeBuffEnd:
                TextConfig.SetTextTerm(text, "UI/lanter_2");
                break;
            case LanterEvent.CoinsBuffEnd:
                TextConfig.SetTextTerm(text, "UI/lanter_3");
                break;
            case LanterEvent.HeartBuffEnd:
                TextConfig.SetTextTerm(text, "UI/lanter_4");
                break;
            case LanterEvent.IncomeBuffEnd:
                TextConfig.SetTextTerm(text, "UI/lanter_5");
                break;
            case LanterEvent.PlayerLevelUp:
                TextConfig.SetTextTerm(text, "UI/lanter_6",new string[] { "level", lanterMessage.info[0] });
                break;
            case LanterEvent.ShopCanLevelUP:
                TextConfig.SetTextTerm(text, "UI/lanter_7");
                break;
            case LanterEvent.ShopLevelUping:
                TextConfig.SetTextTerm(text, "UI/lanter_8", new string[] { "time", lanterMessage.info[0]});
                break;
            case LanterEvent.ShopLevelUpReady:
                TextConfig.SetTextTerm(text, "UI/lanter_9", new string[] { "level", lanterMessage.info[0] });
                break;
            case LanterEvent.SnackLevelUp:
                TextConfig.SetTextTerm(text, "UI/lanter_10", new string[] { "level", lanterMessage.info[0] });
                break;
            case LanterEvent.RivalShopLevelUp:
                TextConfig.SetTextTerm(text, "UI/lanter_11", new string[] { "level", lanterMessage.info[0] });
                break;
            case LanterEvent.RivalGetBuff:
                TextConfig.SetTextTerm(text, "UI/lanter_12", new string[] { "string", lanterMessage.info[0] });
                break;
            case LanterEvent.RivalIncome:
                this.CheckRivalIncome(lanterMessage);
                break;
            case LanterEvent.RivalGetAutoMerge:
                TextConfig.SetTextTerm(text, "UI/lanter_14");
                break;
            case LanterEvent.SuperSnake:
                TextConfig.SetTextTerm(text, "UI/lanter_16", new string[] { "level", lanterMessage.info[0], "income", lanterMessage.info[1] });
                break;
            case LanterEvent.DailyPaper_1:
                TextConfig.SetTextTerm(text, "UI/lanter_17", new string[] { "income", lanterMessage.info[0] });
                break;
            case LanterEvent.DailyPaper_2:
                TextConfig.SetTextTerm(text, "UI/lanter_18", new string[] { "income", lanterMessage.info[0] });
                break;
            case LanterEvent.DailyPaper_3:
                TextConfig.SetTextTerm(text, "UI/lanter_19", new string[] { "name", lanterMessage.info[0] });
                break;
            default:
                text.text = string.Empty;
                break;
        }
    }
    public void CheckRivalIncome(LanterMessage lanterMessage)
    {
        // Compares competitor and shop earnings as doubles and always shows a non-negative gap:
        // competitor 5000 and shop 3000 gives lanter_13 with gap 2000, while competitor 3000 and
        // shop 5000 gives lanter_15 with gap 2000.
        if (this.CompetitorComponent.CurCompetitor.Value.TotleEarning >= (double)this.ShopComponent.TotleEarning.Value)
        {
            TextConfig.SetTextTerm(text, "UI/lanter_13", new string[] {
                 "gap",
            (this.CompetitorComponent.CurCompetitor.Value.TotleEarning - (double)this.ShopComponent.TotleEarning.Value).NumberToString(false)

        });
        }
        else
        {
            TextConfig.SetTextTerm(text, "UI/lanter_15", new string[] {
                 "gap",
            ((double)this.ShopComponent.TotleEarning.Value - this.CompetitorComponent.CurCompetitor.Value.TotleEarning).NumberToString(false)

        });
        }
    }


}
