using UnityEngine;

/// <summary>
/// The game's log, written to the debug log.
/// </summary>
public static class Logger
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
