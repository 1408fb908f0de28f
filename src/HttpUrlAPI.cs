/*
 * Fetches one URL in a Unity coroutine and turns the reply into exactly one callback. The
 * constructor stores the URL and both handlers, and Run starts the coroutine on the given plugin.
 * The coroutine then polls the WWW request each frame until it finishes. A transport error, an
 * empty body, a body that is not JSON, or an empty URL goes to the error handler with null data.
 * Parsed JSON goes to the success handler with an empty message.
 */
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;

public class HttpUrlAPI
{
    /// <summary>
    /// Handlers get a message and parsed JSON, and the JSON is null on every error path here.
    /// </summary>
    public delegate void RequestHttpUrlApiEvent (string msg, JSONObject jsonData);

    private RequestHttpUrlApiEvent _onSuccess = null;
    private RequestHttpUrlApiEvent _onError = null;
    private string _url = string.Empty;

    public HttpUrlAPI (string url, RequestHttpUrlApiEvent onSuccess, RequestHttpUrlApiEvent onError)
    {
        
        _onSuccess = onSuccess;
        _onError = onError;
        _url = url;
    }

    public void Run (UJPlugin plugin)
    {
        plugin.StartCoroutine (this.ProcessRequestHttpUrlAPI (_url));
    }

    private IEnumerator ProcessRequestHttpUrlAPI (string url)
    {
        if (!string.IsNullOrEmpty (url)) {
            if (UJPlugin.DebugMsg) {
                Debug.Log ("request url:" + url);
            }
            WWW data = new WWW (url);

            while (!data.isDone) {
                yield return null;
            }
            // Every transport error is reported with the "Login failed" prefix, whatever the
            // request was for.
            if (!string.IsNullOrEmpty (data.error)) {
                if (UJPlugin.DebugMsg) {
                    Debug.LogError ("Login failed : " + data.error);
                }
                _onError ("Login failed : " + data.error, null);
            } else if (!string.IsNullOrEmpty (data.text)) {
                string result = data.text;
                if (UJPlugin.DebugMsg) {
                    Debug.Log ("result:" + result);
                }
                JSONObject jsonData = JSONObject.Parse (result);
                if (jsonData != null) {
                    _onSuccess (string.Empty, jsonData);
                } else {
                    _onError ("not json format", null);
                }
            } else {
                _onError ("empty data", null);
            }
            // The request is disposed only after its error and text have been read.
            data.Dispose ();
        } else {
            _onError ("invalid url", null);
        }
        
        yield return null;
    }
}
