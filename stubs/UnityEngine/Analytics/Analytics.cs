// Stand-in for Unity Analytics (plain stand-in: events are logged and kept in memory, nothing is sent).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>Events are cleared on Engine.OnReset.</summary>
    public static class Analytics
    {
        /// <summary>Host-facing: every custom event sent, in order (name and a copy of its data).</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        static Analytics()
        {
            Engine.OnReset += () => Events.Clear();
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = eventData == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(eventData);
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            Debug.Log("Analytics event " + customEventName + ": "
                + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
