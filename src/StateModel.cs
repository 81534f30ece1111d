/*
 * Holds the player's saved state as observable properties, each stored under its Serialize key.
 * Init seeds gold and gems from the basic config only when isLoadData is false, then subscribes to
 * property changes so that each change dispatches a game state event. Spending goes through
 * MinusMoney and MinusDiamond, which check the balance before deducting. Update calls CheckTime on
 * every tick to detect a new calendar day against LastLeaveTime. OnApplicationPause clears pending
 * notifications, and on pause it schedules offline-earning, daily-reward and spin reminders, timed
 * with GetNextDateAtHour.
 */
using Dorrimex;
using Dorrimex.Common;
using System;
using System.Runtime.Serialization;
using System.Numerics;
using UnityEngine;

[Serializable]
public class StateModel : Module
{
    [Serialize("IsVipGiftGived")]
    public bool IsVipGiftGived;

    [Serialize("Level")]
    public readonly Property<int> Level = new Property<int>(1);

    [Serialize("Diamond")]
    public readonly Property<long> Diamond = new Property<long>();

    [Serialize("Exp")]
    public readonly Property<double> Exp = new Property<double>();

    [Serialize("vip")]
    public readonly Property<bool> Vip = new Property<bool>(false);

    [Serialize("IsMark")]
    public readonly Property<bool> IsMark = new Property<bool>(false);

    [Serialize("IsMarkShowed")]
    public readonly Property<bool> IsMarkShowed = new Property<bool>(false);

    /// <summary>
    /// The MaxValue default makes the first CheckTime comparison against year 9999 and day 365
    /// report no new day in almost every case, and that call then overwrites it with the current
    /// time.
    /// </summary>
    [Serialize("LastLeaveTime")]
    public DateTime LastLeaveTime { get; set; } = DateTime.MaxValue;

    [Serialize("bgmState")]
    public Property<bool> bgmState = new Property<bool>(true);

    [Serialize("clipState")]
    public Property<bool> clipState = new Property<bool>(true);

    [Serialize("CurrentMoney")]
    public Property<BigInteger> CurrentMoney = new Property<BigInteger>();

    /// <summary>
    /// AddMoney is the only shown code that changes this, and it only ever adds to it, so it totals
    /// all money gained and never drops when money is spent.
    /// </summary>
    [Serialize("TotleMoney")]
    public readonly Property<BigInteger> TotleMoney = new Property<BigInteger>();

    /// <summary>
    /// Deserialization constructor; the base class restores the serialized members.
    /// </summary>
    public StateModel(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public StateModel()
    {
    }

    [Serialize("BoxTimer")]
    public float BoxTimer { get; set; }
    [Serialize("ABID")]
    public int ABID{get;set;}

    public override void Init()
    {
        base.Init();

        var basicCfg = ConfigManager.Instance.BasicConfig;
        // When saved data has been loaded, the saved balances are kept and the config's starting
        // values are skipped.
        if (!isLoadData)
        {
            Debug.Log($"ABID--->{ABID}");
            CurrentMoney.Value = (BigInteger)basicCfg.InitialGold;
            Diamond.Value = basicCfg.InitialDiamonds;

        }

        // Handlers are attached after seeding, so setting the initial gold and gems dispatches no
        // update events; the Level event carries only the new value, and the Vip and money events
        // carry no values.
        Diamond.OnValueChange += (v1, v2) => Dispatch(GameStateEvent.OnDiamondUpdate, v1, v2);
        Exp.OnValueChange += (v1, v2) => Dispatch(GameStateEvent.OnExpUpdate, v1, v2);
        Vip.OnValueChange += (v1, v2) => Dispatch(GameStateEvent.OnVipChange);
        CurrentMoney.OnValueChange += (v1, v2) => Dispatch(GameStateEvent.OnMoneyUpdate);
        Level.OnValueChange += (v1, v2) => Dispatch(GameStateEvent.OnLevelUpdate, v2);
    }

    /// <summary>
    /// The double is converted with BigInteger(double), which truncates toward zero, so 12.9
    /// charges 12; NaN or infinity makes that constructor throw OverflowException. On a shortfall
    /// the balance is left unchanged and a NoEnoughMoney message is dispatched.
    /// </summary>
    public bool MinusMoney(double value)
    {
        BigInteger amount = new BigInteger(value);

        if (CurrentMoney.Value >= amount)
        {
            CurrentMoney.Value -= amount;
            return true;
        }
        this.Dispatch(GameEvent.GameMessage, MessageType.NoEnoughMoney);
        return false;

    }

    /// <summary>
    /// Truncates the amount like MinusMoney, then adds it to both the spendable balance and the
    /// running total.
    /// </summary>
    public void AddMoney(double value)
    {
        BigInteger amount = new BigInteger(value);
        CurrentMoney.Value += amount;
        TotleMoney.Value += amount;
    }

    /// <summary>
    /// Deducts only when the balance covers the cost, e.g. 50 gems and cost 60 leaves 50 and
    /// dispatches NoEnoughDiamond.
    /// </summary>
    public bool MinusDiamond(long value)
    {
        if (Diamond.Value >= value)
        {
            Diamond.Value -= value;
            return true;
        }
        this.Dispatch(GameEvent.GameMessage, MessageType.NoEnoughDiamond);
        return false;

    }
    public void OnApplicationQuit()
    {
        this.Dispatch(GameStateEvent.OnApplicationQuit);
    }

    /// <summary>
    /// Both branches first clear and cancel every notification, so resuming drops unsent reminders
    /// and each pause schedules a fresh set. The pause event is dispatched after the scheduling.
    /// </summary>
    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            LocalNotify.Instance.ClearAllNotifications();
            LocalNotify.Instance.CancelAllNotifications();
            ShopRoom curShop = this.GetModule<GameModel>().world.CurShop;
            var offlineSpeed = curShop.GetComponent<ShopComponent>().GetOffLineEarningSpeed();

            //intervals hour offlineEarning    (12,17,20)
            RegisterOffLineRewardNotification(12, offlineSpeed);
            RegisterOffLineRewardNotification(17, offlineSpeed);
            RegisterOffLineRewardNotification(20, offlineSpeed);


            //checkin is not checkin or timeOfday>22hour data 
            if (curShop.GetComponent<SigninComponent>().NeedSignin || TimeManager.Now.TimeOfDay.TotalHours > 22)
            {
                // After 22:00 the next 22:00 falls tomorrow, e.g. pausing at 23:00 gives a delay
                // of 23 hours.
                TimeSpan span = GetNextDateAtHour(22) - TimeManager.Now;
                LocalNotify.Instance.RegisterScheduleNotification(
                    (int)span.TotalSeconds, "Daily rewards are ready! Please come back soon!",
                    "Hi, shopkeeper!", "Ting Ting!!!");
            }
            //if spin times! or timerOfday>15hour data
            if (curShop.GetComponent<RewardComponent>().LeftLotteryTimes > 0 || TimeManager.Now.TimeOfDay.TotalHours > 15)
            {
                //spin tips show the left times
                string des = @"Hi Boss! You've got {0} free spins, a lot of gifts are awaiting you!,Please come back soon!".Format(TimeManager.Now.TimeOfDay.TotalHours > 15 ? Singleton<ConfigManager>.Instance.BasicConfig.SkipLimit : curShop.GetComponent<RewardComponent>().LeftLotteryTimes);

                // The reminder fires at the next 15:00: before 15:00 it counts the spins left at
                // pausing, after 15:00 it falls tomorrow and counts the new day's spins.
                TimeSpan span = GetNextDateAtHour(15) - TimeManager.Now;
                LocalNotify.Instance.RegisterScheduleNotification(
                   (int)span.TotalSeconds, des,
                   "Hi, shopkeeper!", "Ting Ting!!!");
            }
            LocalNotify.Instance.SetScheduleNotification();
        }
        else
        {
            LocalNotify.Instance.ClearAllNotifications();
            LocalNotify.Instance.CancelAllNotifications();
        }
        this.Dispatch(GameStateEvent.OnApplicationPause, isPause);
    }
    /// <summary>
    /// A new day is detected when the year grew or the day of year grew, e.g. last tick on day 40
    /// and now day 41; the year test covers the drop in day of year at a year change. LastLeaveTime
    /// is reset on every call, so OnNewDay fires once per change, and a clock moved backwards never
    /// fires it.
    /// </summary>
    void CheckTime()
    {
        var now = TimeManager.Now;
        if (now.Year > LastLeaveTime.Year || now.DayOfYear > LastLeaveTime.DayOfYear)
        {
            IsMarkShowed.Value = false;
            this.Dispatch(GameStateEvent.OnNewDay);
            Debug.Log("New Day!");
        }
        LastLeaveTime = TimeManager.Now;
    }
    public override void Update(float time)
    {
        base.Update(time);
        CheckTime();
    }

    /// <summary>
    /// The earnings are the speed multiplied by the seconds until the target hour, e.g. pausing at
    /// 10:00 with a speed of 5 and a target of 12 gives 7200 s and 36000. The delay is truncated to
    /// whole seconds, and nothing is registered when the product is not positive.
    /// </summary>
    void RegisterOffLineRewardNotification(double hours, double value)
    {
        DateTime nextDate = GetNextDateAtHour(hours);
        TimeSpan span = nextDate - TimeManager.Now;
        double seconds = span.TotalSeconds;

        value *= seconds;
        if (value > 0)
        {
            string des = @"Hey, boss, the store has earned {0}. Please come back soon!".Format(value.NumberToString(false));
            LocalNotify.Instance.RegisterScheduleNotification(
                 (int)seconds, des, "Hi, shopkeeper!", "Ting Ting!!!");
        }
    }
    /// <summary>
    /// If the hour is still ahead today, the difference is added to now; otherwise the result is
    /// tomorrow at that hour, counted from DateTime.Today. An hour equal to the current time goes
    /// to tomorrow, e.g. at 16:30 an hour of 17 gives now plus 0.5 h, and an hour of 15 gives
    /// tomorrow at 15:00.
    /// </summary>
    public static DateTime GetNextDateAtHour(double hours)
    {
        TimeSpan todaySpan = TimeManager.Now.TimeOfDay;
        if (hours > todaySpan.TotalHours)
        {
            return TimeManager.Now.AddHours(hours - todaySpan.TotalHours);
        }
        else
        {
            return DateTime.Today.AddDays(1).AddHours(hours);
        }
    }

}
