/*
 * Runs a day cycle. Each Update scales the elapsed time by TimeScale, updates the world and adds
 * to Time. When the day's length is reached, the model moves to Ending, raises OnDayEnd, resets
 * Time and increments Day. It then waits in Ending until NextDay is called, and the next Update
 * returns to running and raises OnDayStart. While FreezeTime calls outnumber ThawTime calls,
 * Update does nothing, not even the base update. Init must run before Update so that world exists.
 */
using System;
using System.Runtime.Serialization;


[Serializable]
public class GameModel : Module
{
    public float TimeScale {  get; set; } = 1f;
    public enum Event
    {
        OnDayStart,
        OnDayEnd,
    }
    public enum DayState:int
    {
        Start,
        Runing,
        Ending,
    }

    public DayState dayState { get; private set; } = DayState.Runing;

    public GameModel() { }

    public GameModel(SerializationInfo info, StreamingContext context) : base(info, context) { }

    [Serialize("world")]
    public World world;

    [Serialize("Day")]
    public readonly Property<int> Day = new Property<int>(1);

    public float Time { get; private set; }

    public float DayTimeRemaining => secondsPerDay - Time;

    /// <summary>
    /// Fraction of the day still left, from 1 down to 0; on day one with Time 30 it is (120 - 30) /
    /// 120 = 0.75.
    /// </summary>
    public float DayPercent => (secondsPerDay - Time) / secondsPerDay;

    /// <summary>
    /// Day one has a fixed length of 120 seconds; every later day takes its length from the basic
    /// config.
    /// </summary>
    private int secondsPerDay => Day.Value == 1 ? 120 : Singleton<ConfigManager>.Instance.BasicConfig.SecondPreDay;

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
    }

    public override void Init()
    {
        base.Init();
        if (world == null)
        {
            world = new World();
        }
        world.Init();
    }

    /// <summary>
    /// Only leaves Ending; returns false while the day is still running or already starting.
    /// </summary>
    public bool NextDay()
    {
        if (dayState == DayState.Ending)
        {
            dayState = DayState.Start;
            return true;
        }
        return false;
    }

    private int freezeCount = 0;

    public override void Update(float deltaTime)
    {
        if (freezeCount > 0)
            return;

        base.Update(deltaTime);
        switch (dayState)
        {
            case DayState.Start:
                dayState = DayState.Runing;
                Dispatch(Event.OnDayStart);
                break;
            case DayState.Runing:
                deltaTime *= TimeScale;
                world.Update(deltaTime);
                Time += deltaTime;
                // Time can overshoot the day length, and the excess is lost because Time is reset
                // to 0.
                if (Time >= secondsPerDay)
                {
                    dayState = DayState.Ending;
                    Dispatch(Event.OnDayEnd);
                    Time = 0;
                    // Incremented after OnDayEnd is raised, so handlers still see the finished
                    // day's number; the new value also decides the next day's length.
                    Day.Value++;
                }
                break;
            case DayState.Ending:
                break;
            default:
                break;
        }
    }

    public void FreezeTime()
    {
        freezeCount++;
    }

    public void ThawTime()
    {
        // An extra thaw is ignored instead of making the counter negative, which would otherwise
        // need extra freezes to stop time.
        freezeCount--;
        if(freezeCount < 0)
        {
            freezeCount = 0;
        }
    }
}
