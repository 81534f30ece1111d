/*
 * Shows the player level, the day number and an in-game clock built from GameModel.DayPercent.
 * Level and day use change handlers that Awake calls once with an old value of 0, so they start
 * filled in. Update turns DayPercent into a time span, rotates the clock pointer and formats the
 * time every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStateView : GameBehaviour
{
    public Text lab_level;
    public Text lab_day;
    public Text lab_time;
    public Transform clockPointer;

    /// <summary>
    /// 1440 minutes, or 86400 seconds, in a full day.
    /// </summary>
    const int daySecond = 1440 * 60;
    /// <summary>
    /// 1080 minutes, or 64800 seconds, which DayPercent spreads across.
    /// </summary>
    const int openSecond = 1080 * 60;

    [Inject]
    private GameModel GameModel { get; set; }

    [Inject]
    private StateModel StateModel { get; set; }

    TimeSpan CurrentTime
    {
        get { return new TimeSpan(0, 0, (int)(GameModel.DayPercent * 24)); }
    }

    protected override void Awake()
    {
        base.Awake();

        StateModel.Level.OnValueChange += Level_OnValueChange;
        GameModel.Day.OnValueChange += Day_OnValueChange;

        Level_OnValueChange(0, StateModel.Level.Value);
        Day_OnValueChange(0, GameModel.Day.Value);
    }

    private void Day_OnValueChange(int oldDay, int newDay)
    {
        lab_day.text = "Day" + newDay;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StateModel.Level.OnValueChange -= Level_OnValueChange;
        GameModel.Day.OnValueChange -= Day_OnValueChange;
    }

    TimeSpan daySpan
    {
        // Seconds are (1 - DayPercent) × 64800 + 21600. A DayPercent of 0 gives 86400 s, 0.5 gives
        // 54000 s (15:00), and 1 gives 21600 s (06:00).
        get { return TimeSpan.FromSeconds((1f - GameModel.DayPercent) * openSecond + (daySecond * 0.25f)); }
    }

    void Update()
    {
        var span = daySpan;
        // The factor of 2 gives two full turns per 86400 s. At 54000 s the angle is (1 - 0.625) ×
        // 720 = 270°.
        var angle = (1f - span.TotalSeconds / daySecond) * 360 * 2;
        clockPointer.localRotation = Quaternion.Euler(0, 0, (float)angle);

        // span.Hours is printed as 0–23 with only an am/pm suffix added, so 54000 s reads "15:00
        // pm". At 86400 s Hours wraps to 0 and reads "00:00 am".
        lab_time.text = "{0:00}:{1:00} {2}".Format(span.Hours, span.Minutes, span.Hours < 12 ? "am" : "pm");
    }

    private void Level_OnValueChange(int oldLevel, int newLevel)
    {
        BaseScriptConfig<TextConfig>.Instance.SetLevelText(lab_level, newLevel);
    }
}
