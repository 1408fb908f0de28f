/*
 * Sends messages to Unity's log at debug, warning and error level.
 */
using UnityEngine;

public static class DLog
{
	public static void Debug(string msg)
	{
		UnityEngine.Debug.Log(msg);
	}

	public static void Warn(string msg)
	{
		UnityEngine.Debug.LogWarning(msg);
	}

	public static void Error(string msg, params object[] args)
	{
		// Formats only when args are given, so braces in a plain message print as written.
		UnityEngine.Debug.LogError(args.Length > 0 ? string.Format(msg, args) : msg);
	}
}
