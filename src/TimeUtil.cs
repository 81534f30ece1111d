using System;

/// <summary>
/// Countdown text: "mm:ss", or "hh:mm:ss" from an hour up; parts of a second are dropped.
/// </summary>
public static class TimeUtil
{
    public static string ToTimeString(float seconds)
    {
        var span = TimeSpan.FromSeconds((int)seconds);
        if (span.TotalHours >= 1)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
        return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
    }
}
