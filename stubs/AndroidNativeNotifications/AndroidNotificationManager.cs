// Stand-in for the Android native plug-in's local notifications: a device that keeps what is
// scheduled in memory.
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationManager
{
    public class LocalNotification
    {
        internal LocalNotification() { }
    }

    private readonly List<LocalNotification> scheduled = new List<LocalNotification>();
    private int lastId;

    /// <summary>The notifications scheduled and not cancelled (for tests).</summary>
    public IReadOnlyList<LocalNotification> Scheduled
    {
        get { return scheduled.AsReadOnly(); }
    }

    /// <summary>Keeps the notification and returns its id: 1, 2, ...</summary>
    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        lastId++;
        scheduled.Add(new LocalNotification());
        Debug.Log("[Notifications] #" + lastId + " in " + seconds + " s: " + title + " - " + message);
        return lastId;
    }

    public void CancelAllLocalNotifications()
    {
        scheduled.Clear();
        Debug.Log("[Notifications] all cancelled");
    }
}
