// Stand-in for the Unity engine's Debug log: "[debug] ..." lines; Log and LogWarning only when
// StubHost.Verbose, errors and exceptions always.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			if (StubHost.Verbose)
				Console.WriteLine("[debug] " + message);
		}

		public static void LogWarning(object message)
		{
			if (StubHost.Verbose)
				Console.WriteLine("[debug] warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[debug] error: " + message);
		}

		public static void LogException(Exception exception)
		{
			string where = (exception.StackTrace ?? "").Split('\n')[0].Trim();
			Console.WriteLine("[debug] exception: " + (StubHost.Verbose ? exception.ToString() : exception.GetType().Name + ": " + exception.Message + " " + where));
		}
	}
}
