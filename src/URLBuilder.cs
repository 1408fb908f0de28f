/*
 * Builds a query URL in shared static state. Init sets the base and resets the count, and each
 * AddParam appends key=value after "?" for the first parameter and "&" after that.
 */
using System;
using UnityEngine;

public class URLBuilder
{
    private static int _paramNum;
    public static string URL = string.Empty;

    /// <summary>
    /// Escapes the whole built URL without changing URL itself.
    /// </summary>
    public static string escapeURL {
        get { return Uri.EscapeUriString(URL); }
    }

    public static string escapeWWWURL {
        get { return WWW.EscapeURL(URL); }
    }

    public static void Init (string url)
    {
        URL = url;
        _paramNum = 0;
    }

    public static void AddParamEscape (string key, int value)
    {
        AddParam (key, WWW.EscapeURL (value.ToString ()));
    }

    public static void AddParam (string key, int value)
    {
        AddParam (key, value.ToString ());
    }

    public static void AddParamEscape (string key, string value)
    {
        AddParam (key, WWW.EscapeURL (value));
    }

    /// <summary>
    /// The key is appended as given. For example, Init("a"), AddParam("k","8") and
    /// AddParam("x","1") give a?k=8&amp;x=1.
    /// </summary>
    public static void AddParam (string key, string value)
    {
        if (_paramNum == 0) {
                    URL = URL + "?" + key + "=" + value;
        } else {
                    URL = URL + "&" + key + "=" + value;
        }
        _paramNum++;
    }
}
