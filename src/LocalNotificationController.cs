using System;
using UnityEngine;

/// <summary>
/// Hands the game's reminders to the device's notification centre.
/// </summary>
public class LocalNotificationController : MonoBehaviour {

    // Called before all reminders are registered again, so the earlier ones are cleared with the badge.
    public void ResetBadgeNotification() 
    {
        DeviceNotifications.ClearAll();
        DeviceNotifications.ResetBadge();
    }

    public void RegisterForLocalNotification(float time, string title, string message)
    {
        DeviceNotifications.Schedule(DateTime.Now.AddSeconds(time), title, message);
    }
}
