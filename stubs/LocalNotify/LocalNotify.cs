// Stand-in for the device's local notifications (the LocalNotify wrapper). Registered notifications
// wait for SetScheduleNotification, which schedules them; CancelAllNotifications drops every
// scheduled and waiting one, ClearAllNotifications removes those already delivered (due ones).
// Nothing is shown; Scheduled lets a test see what the device would show and when.
using System;
using System.Collections.Generic;

public class LocalNotify
{
    public class Notification
    {
        public int DelaySeconds { get; internal set; }
        public string Text { get; internal set; }
        public DateTime FireTime { get; internal set; }
    }

    public static LocalNotify Instance { get; } = new LocalNotify();

    readonly List<Notification> registered = new List<Notification>();
    readonly List<Notification> scheduled = new List<Notification>();

    public IReadOnlyList<Notification> Scheduled { get { return scheduled; } }

    LocalNotify() { }

    public void RegisterScheduleNotification(int delaySeconds, string text, string title, string subtitle)
    {
        registered.Add(new Notification { DelaySeconds = delaySeconds, Text = text });
    }

    public void SetScheduleNotification()
    {
        var now = DateTime.Now;
        foreach (var n in registered)
        {
            n.FireTime = now.AddSeconds(n.DelaySeconds);
            scheduled.Add(n);
        }
        registered.Clear();
    }

    public void CancelAllNotifications()
    {
        registered.Clear();
        scheduled.Clear();
    }

    public void ClearAllNotifications()
    {
        var now = DateTime.Now;
        scheduled.RemoveAll(n => n.FireTime <= now);
    }
}
