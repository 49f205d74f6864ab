/*
 * Static wrappers around the Android notification manager singleton; scheduling respects the
 * user's push setting.
 */
using UnityEngine;
using SA.Common.Pattern;

public class LocalPushManager {
    public static int PushLocal(string title, string content, int delay) {
        var setting = UserSetting.ReadData();
        // Returns -1 without scheduling when the user has turned push notifications off. Otherwise
        // it returns whatever ScheduleLocalNotification gives.
        if (!setting.isPushNotification)
            return -1;

        AndroidNotificationManager notManager = Singleton<AndroidNotificationManager>.Instance;
        return notManager.ScheduleLocalNotification(title, content, delay);
    }

    /// <summary>
    /// Cancels every scheduled local notification.
    /// </summary>
    public static void CancelAllPushLocal() {
        AndroidNotificationManager notManager = Singleton<AndroidNotificationManager>.Instance;
        notManager.CancelAllLocalNotifications();
    }
}
