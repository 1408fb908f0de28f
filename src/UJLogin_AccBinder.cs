/*
 * Sends Facebook or guest login requests to the account-binding endpoint and routes the reply to
 * the plugin's callbacks. Each Run method builds a JSON object whose keys "0", "1" and "2" hold a
 * token, the login type and the game name. It then merges the caller's extra entries and sends the
 * object, escaped, as the p query parameter beside k=8, using the shared URLBuilder. The guest
 * flow reads its device token from PlayerPrefs and stores a new one when a successful reply
 * carries it. Both reply handlers need replyID 9 and then branch on the ack string.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using LitJson;
using UnityEngine;

public class UJLogin_AccBinder : UJLoginBase
{
    public UJLogin_AccBinder (UJPlugin plugin) : base (plugin)
    {
        
    }
    
    #region API

    /// <summary>
    /// login with Facebook
    /// </summary>
    /// <param name="FaceBookAccessToken">Facebook access token.</param>
    public void RunLoginFB (string FaceBookAccessToken, Dictionary<string,string> args)
    {
        if (UJPlugin.DebugMsg) {
            Debug.Log ("LoginFB()  FB Access Token:" + (string.IsNullOrEmpty (FaceBookAccessToken) ? "none" : "***"));
        }

        
        LitJson.JsonData p = new LitJson.JsonData ();

        /*----------------------------------
         * Fixed parameters
        ----------------------------------*/
        p ["0"] = FaceBookAccessToken;
        p ["1"] = 1; // login type: facebook    
        p ["2"] = UJPluginDefine.Define ("GameName");// gameName            


        /*----------------------------------
         * replace or add additional datas
        ----------------------------------*/
        if(args != null)
        {
            // Extra entries are applied after the fixed ones, so a key "0", "1" or "2" in args
            // replaces that value, and every extra value is sent as a JSON string.
            foreach(KeyValuePair<String,String> kvp in args)
            {
                p[kvp.Key] = kvp.Value;
            }
        }
        // URLBuilder is static, so Init must come first to clear an earlier URL and parameter
        // count; the result looks like path?k=8&p=<escaped JSON>.
        URLBuilder.Init (UJPluginDefine.Define ("ACC_BINDER_API_PATH"));
        URLBuilder.AddParam ("k", "8");
        URLBuilder.AddParamEscape ("p", p.ToJson ());

        // Only a success handler is passed, so transport and parse failures reach the plugin's
        // OnError through the base class.
        RequestHttpUrlAPI (URLBuilder.URL, OnSuccess_LoginFB);
    }

    private void OnSuccess_LoginFB (string msg, JSONObject jsonData)
    {

        // This runs only for a reply that parsed as JSON, and any replyID other than 9 is reported
        // with null data.
        double nReplyId = jsonData.GetNumber ("replyID");
        if (nReplyId == 9) {
            string ack = jsonData.GetString ("ack");

            if (ack.Equals ("ok")) {
                _UJPlugin.OnSuccess ("ok", jsonData); // callback success
            } else if (ack.Equals ("update")) {
                _UJPlugin.OnNeedUpdate (ack, jsonData); // callback need update
            } else if (ack.Equals ("maintenance")) {
                _UJPlugin.OnMaintenance (ack, jsonData); // callback maintenance
            } else { 
                _UJPlugin.OnError (ack, jsonData); // callback other error
            }
        } else {
            _UJPlugin.OnError ("replyID error", null); // callback other error
        }
    }

    /// <summary>
    /// Gets the guest device token.
    /// </summary>
    /// <returns>The guest device token.</returns>
    public static string GetGuestDeviceToken ()
    {
        // Returns an empty string until a guest login has stored a token.
        return PlayerPrefs.GetString ("qpKey", string.Empty);
    }

    public void RunLoginGuest (Dictionary<string,string> args)
    {
        // On a first run this is empty, and the empty token is still sent as key "0".
        string device_token_local = PlayerPrefs.GetString ("qpKey", string.Empty);
        if (UJPlugin.DebugMsg) {
            Debug.Log ("LoginGuest() device Token:" + (string.IsNullOrEmpty (device_token_local) ? "none" : "***"));
        }
        LitJson.JsonData p = new LitJson.JsonData ();

        /*----------------------------------
         * Fixed parameters
        ----------------------------------*/
        p ["0"] = device_token_local; // device token stored locally
        p ["1"] = 0; // login type guest	                     
        p ["2"] = UJPluginDefine.Define ("GameName");// gameName     

        /*----------------------------------
         * replace or add additional datas
        ----------------------------------*/
        if(args != null)
        {
            foreach(KeyValuePair<String,String> kvp in args)
            {
                p[kvp.Key] = kvp.Value;
            }
        }


        URLBuilder.Init (UJPluginDefine.Define ("ACC_BINDER_API_PATH"));
        URLBuilder.AddParam ("k", "8");
        URLBuilder.AddParamEscape ("p", p.ToJson ());

        RequestHttpUrlAPI (URLBuilder.URL, OnSuccess_LoginGuest);
        
    }

    private void OnSuccess_LoginGuest (string msg, JSONObject jsonData)
    {
        double nReplyId = jsonData.GetNumber ("replyID");
        if (nReplyId == 9) { 
            string ack = jsonData.GetString ("ack");
            if (ack.Equals ("ok")) {
                // The token is saved only when the key is present and non-empty, so otherwise the
                // older stored token is kept. Saving it before OnSuccess means GetGuestDeviceToken
                // already returns the new value inside that callback.
                if (jsonData.ContainsKey ("DeviceToken")) {
                    string device_token_online = jsonData.GetString ("DeviceToken");
                    if (!string.IsNullOrEmpty (device_token_online)) {
                        PlayerPrefs.SetString ("qpKey", device_token_online);
                        if (UJPlugin.DebugMsg) {
                            Debug.Log ("Update DeviceToken:***");
                        }
                    }
                }
                _UJPlugin.OnSuccess ("ok", jsonData); // callback success
            } else if (ack.Equals ("update")) {
                _UJPlugin.OnNeedUpdate (ack, jsonData); // callback need update
            } else if (ack.Equals ("maintenance")) {
                _UJPlugin.OnMaintenance (ack, jsonData); // callback maintenance
            } else { 
                _UJPlugin.OnError (ack, jsonData); // callback other error
            }
        } else {
            _UJPlugin.OnError ("replyID error", null); // callback other error
        }
    }

    #endregion
    #region Native

    #endregion
}
