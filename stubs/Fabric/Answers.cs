// Stand-in for the Fabric Answers analytics service: prints each event as "[answers] ...".
using System;
using System.Collections.Generic;

namespace Fabric.Answers
{
	/// <summary>
	/// This stub only prints each event; Fabric Answers reports it to the analytics service.
	/// </summary>
	public static class Answers
	{
		public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes = null)
		{
			Print("level start " + levelName, customAttributes);
		}

		public static void LogLevelEnd(string levelName, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Print("level end " + levelName + " score=" + score + " success=" + success, customAttributes);
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			Print(eventName, customAttributes);
		}

		static void Print(string text, Dictionary<string, object> attributes)
		{
			if (attributes != null)
				foreach (var a in attributes)
					text += " " + a.Key + "=" + a.Value;
			Console.WriteLine("[answers] " + text);
		}
	}
}
