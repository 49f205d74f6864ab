// Stand-in for the GoogleAnalyticsV4 plug-in: logs the screens, events and timings it is sent.
using UnityEngine;

public class GoogleAnalyticsV4
{
    public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    private GoogleAnalyticsV4() { }

    /// <summary>
    /// Each method here only writes to the log, while the plug-in sends the hit to Google
    /// Analytics.
    /// </summary>
    public void LogScreen(string title)
    {
        Debug.Log("[Google Analytics] screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("[Google Analytics] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Debug.Log("[Google Analytics] timing " + timingCategory + " " + timingInterval + " ms / " + timingName + " / " + timingLabel);
    }
}
