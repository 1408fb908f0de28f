/*
 * Passes plug-in results on to whichever handlers have been assigned. Each of the four methods
 * hands its message and JSON data to its matching delegate field, and does nothing while that
 * field is null.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class UJPlugin : MonoBehaviour
{
	public static bool DebugMsg = false;

	public HttpUrlAPI.RequestHttpUrlApiEvent onSuccess = null;
	public HttpUrlAPI.RequestHttpUrlApiEvent onError = null;
	public HttpUrlAPI.RequestHttpUrlApiEvent onNeedUpdate = null;
	public HttpUrlAPI.RequestHttpUrlApiEvent onMaintenance = null;

	public void OnSuccess(string msg, JSONObject jsonData)
	{
		if (onSuccess != null) onSuccess(msg, jsonData);
	}

	public void OnError(string msg, JSONObject jsonData)
	{
		if (onError != null) onError(msg, jsonData);
	}

	public void OnNeedUpdate(string msg, JSONObject jsonData)
	{
		if (onNeedUpdate != null) onNeedUpdate(msg, jsonData);
	}

	public void OnMaintenance(string msg, JSONObject jsonData)
	{
		if (onMaintenance != null) onMaintenance(msg, jsonData);
	}
}
