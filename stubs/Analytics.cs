// Stand-in for Unity Analytics (UnityEngine.Analytics): each event is kept where a test can read it, not sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every custom event, oldest first: its name and a copy of its data.</summary>
        public static readonly List<(string name, Dictionary<string, object> data)> Events = new List<(string, Dictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
            => Events.Add((customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
    }
}
