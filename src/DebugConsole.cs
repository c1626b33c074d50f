using UnityEngine;

/// <summary>
/// The in-game console's log, written into Debug's log.
/// </summary>
public static class DebugConsole
{
	public static void Log(string message, string color)
	{
		Debug.Log(string.IsNullOrEmpty(color) ? message : string.Format("<color={0}>{1}</color>", color, message));
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
