// Stand-in for the device's notification centre: notifications are kept as scheduled, none is shown.
using System;
using System.Collections.Generic;
using System.Linq;

public static class DeviceNotifications
{
    public class Notification
    {
        public DateTime fireTime;
        public string title;
        public string message;

        public override string ToString() => fireTime.ToString("yyyy-MM-dd HH:mm") + " " + title + ": " + message;
    }

    /// <summary>Every notification scheduled since the last ClearAll, oldest first.</summary>
    public static readonly List<Notification> Scheduled = new List<Notification>();

    static DateTime badgeResetAt = DateTime.MinValue;

    public static void Schedule(DateTime fireTime, string title, string message)
        => Scheduled.Add(new Notification { fireTime = fireTime, title = title, message = message });

    public static void ClearAll() => Scheduled.Clear();

    /// <summary>The number on the app icon: the notifications delivered (fire time passed) since the last ResetBadge.</summary>
    public static int Badge => Scheduled.Count(n => n.fireTime <= DateTime.Now && n.fireTime > badgeResetAt);

    public static void ResetBadge() => badgeResetAt = DateTime.Now;
}
