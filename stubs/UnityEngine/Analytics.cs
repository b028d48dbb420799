// Stand-in for Unity Analytics (UnityEngine.Analytics): CustomEvent prints the event and its
// data ("[analytics] name key=value, ...").
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			List<string> parts = new List<string>();
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> p in eventData)
					parts.Add(p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			}
			Console.WriteLine("[analytics] " + customEventName + (parts.Count > 0 ? " " + string.Join(", ", parts) : ""));
			return AnalyticsResult.Ok;
		}
	}
}
