// Stand-in for UnityEngine.Analytics: every event is written to the log with its parameters.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + customEventName + " {" + data + "}");
            // Always Ok in this stub, whatever the data; Unity's CustomEvent can return failure
            // results such as TooManyItems or AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelStart(string levelName, IDictionary<string, object> eventData = null)
            => Send("level_start", "level_name", levelName, eventData);

        public static AnalyticsResult ScreenVisit(string screenName, IDictionary<string, object> eventData = null)
            => Send("screen_visit", "screen_name", screenName, eventData);

        private static AnalyticsResult Send(string eventName, string key, string value, IDictionary<string, object> eventData)
        {
            var data = new Dictionary<string, object> { { key, value } };
            if (eventData != null)
                foreach (var pair in eventData)
                    data[pair.Key] = pair.Value;
            return Analytics.CustomEvent(eventName, data);
        }
    }
}
