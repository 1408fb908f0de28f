/*
 * Holds the debug console's static display mode, which starts at Log, and a table of watched
 * variables by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugConsoleBaseBehaviour : MonoBehaviour
{
	public enum Mode
	{
		Log,
		WatchVars,
	}

	public static Mode DisplayMode = Mode.Log;

	public static Dictionary<string, string> watchVars = new Dictionary<string, string>();
}
