/*
 * Base for the login classes. It keeps the plugin that runs coroutines and receives results, and
 * offers a request helper and an MD5 hex helper.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using System;
using Boomlagoon.JSON;

public class UJLoginBase
{
    #region Variable

    protected UJPlugin _UJPlugin;

    #endregion
    #region Constructor

    public UJLoginBase (UJPlugin plugin)
    {

        _UJPlugin = plugin;
    }
    #endregion

    #region API

    private void OnError_API_ALL (string msg, JSONObject jsonData)
    {
        _UJPlugin.OnError (msg, jsonData);
    }

    /// <summary>
    /// If no error handler is passed, failures go to the plugin's OnError, so subclasses need to
    /// supply only a success handler.
    /// </summary>
    protected void RequestHttpUrlAPI (string url, HttpUrlAPI.RequestHttpUrlApiEvent onSuccess, HttpUrlAPI.RequestHttpUrlApiEvent onError = null)
    {
        HttpUrlAPI api;
        if (onError != null) {
            api = new HttpUrlAPI (url, onSuccess, onError);
        } else {
            api = new HttpUrlAPI (url, onSuccess, OnError_API_ALL);
        }

        // The plugin hosts the coroutine, so the request only makes progress while that plugin
        // object is alive.
        api.Run (_UJPlugin);
    }

    #endregion
    #region Native

    protected sealed class SimpleMd5
    {
        public SimpleMd5 ()
        {
        }
        /// <summary>
        /// Hashes the ASCII bytes of the input, where non-ASCII characters become '?', and writes
        /// each of the 16 digest bytes as two lowercase hex digits, giving 32 characters.
        /// </summary>
        public static string Convert (string input)
        {
            var md5 = new MD5CryptoServiceProvider ();
            byte[] result = md5.ComputeHash (Encoding.ASCII.GetBytes (input));

            var output = new StringBuilder ();

            for (int idx = 0; idx < result.Length; idx++) {
                output.AppendFormat ("{0:x2}", result [idx]);
            }
            return output.ToString ();
        }
    }
    #endregion
}
