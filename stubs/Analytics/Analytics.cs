// Stand-in for UnityEngine.Analytics: records the custom events it is given.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized }

	public static class Analytics
	{
		public static readonly List<(string Name, IDictionary<string, object> Data)> Sent = new List<(string, IDictionary<string, object>)>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Sent.Add((customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
			// Always Ok here; Unity's call can also report failures such as NotInitialized.
			return AnalyticsResult.Ok;
		}
	}
}
