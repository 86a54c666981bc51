// Stand-in for Unity Analytics: the service is not here, so events are only written to the log.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        // Logs one line: the event name and its key=value pairs in the dictionary's order.
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder line = new StringBuilder("Analytics event " + customEventName + ":");
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    line.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
                }
            }
            Debug.Log(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
