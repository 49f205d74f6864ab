// Stand-in for the Unity Analytics plug-in: logs the events it is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[Unity Analytics] " + customEventName + " (" + data + ")");
            return AnalyticsResult.Ok;
        }
    }
}
