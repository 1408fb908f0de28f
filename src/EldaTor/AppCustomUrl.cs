using UnityEngine;
using System.Collections.Generic;


namespace EldaTor {
/// <summary>
/// app custom url: mechanism to open our app through custom URL schema.
/// E.g. when user clicks on a custom url, such as obdaro://code=xxxx,
/// the OS will check to see if any application supports that URL schema,
/// and open the app which supports it.
/// 
/// This class handles the logic to handle/extract query params out of the app URL.
/// It needs to know its own url scheme to pass to super(). Implementing derived
/// classes are required to implement GetAppSchemeList() function to return a list of
/// scheme: See GetSchemeList() below.
/// </summary>
public abstract class AppCustomUrl {
    private Dictionary<string, string>  _queryParamMap;
    private string  _launchURL = string.Empty;
    private string  _launchScheme = string.Empty;
    
    public AppCustomUrl() {
        _queryParamMap = new Dictionary<string, string>();
    }
    
    public string launchURL {
        get { return _launchURL; }
    }
    public string launchScheme {
        get { return _launchScheme; }
    }
    public bool isLaunchedByURL {
        get { return _launchURL.Length > 0; }
    }
    /// <summary>
    /// This returns the live dictionary, so changes made by callers are seen by GetParamByID.
    /// </summary>
    public Dictionary<string, string> appQueryParamMap {
        get { return _queryParamMap; }
    }
    
    /// <summary>
    /// Parses the <c>_launchURL</c>, and pupolate the query param map <c>_queryParamMap</c>
    /// </summary>
    private void _parseUrl() {
        // An empty URL means the app was not opened by a link, so there is nothing to parse.
        if (_launchURL.Length <= 0) {
            return;
        }
        
        Debug.Log(string.Format("AppCustomUrl::_parseUri: {0}", _launchURL));
        // The first scheme in the list that matches wins, and the break stops the search. An
        // unmatched URL leaves launchScheme empty and the map unfilled.
        foreach (string scheme in GetAppSchemeList()) {
            string schemePleusSlash = scheme + "://";
            
            if (_launchURL.StartsWith(schemePleusSlash)) {
                _launchScheme = scheme;
                
                // 1 extract the query params after the "schema://"
                string allQueryParamsString = _launchURL.Substring(
                    schemePleusSlash.Length, _launchURL.Length - schemePleusSlash.Length);

                // 2 ignore the question mark at the beginning, if there's one
                if (allQueryParamsString.StartsWith("?")) {
                    allQueryParamsString = allQueryParamsString.Substring(1);
                }

                // 3 parse the params in form of key=value delimited by &
                string[] keyValuePairArray = allQueryParamsString.Split( new char[] {'&'} );
                foreach (string keyValuePair in keyValuePairArray) {
                    // Each piece must hold exactly one '='. A piece with no '=', or with a value
                    // containing '=' such as "code=ab=c", is dropped without notice.
                    string[] keyAndValue = keyValuePair.Split( new char[] {'='} );

                    if (keyAndValue.Length == 2) {
                        Debug.Log(string.Format("AppCustomUrl::_parseUri: {0}={1}", keyAndValue[0], keyAndValue[1]));
                        // If a key repeats, the last value wins. Keys and values are stored as
                        // they appear, with no URL decoding, and "a=" stores an empty value.
                        _queryParamMap[keyAndValue[0]] = keyAndValue[1];
                    }
                }
                break;
            }
        }
    }
    
    public void initialize() {
        _launchURL = Application.absoluteURL;
        _parseUrl();
    }
    
    protected abstract List<string> GetAppSchemeList();

    public string GetParamByID(string id) {
        // The empty string stands for both "not opened by a link" and "key missing", so callers
        // cannot tell them apart.
        if (_launchURL.Length == 0) {
            Debug.LogWarning("AppCustomUrl::ParseAppUrl: Need to call ParseAppUrl first!");
            return string.Empty;
        }
        if (_queryParamMap.ContainsKey(id)) {
            return _queryParamMap[id];
        }
        return string.Empty;
    }

} // AppCustomUrl
} // namespace EldaTor
