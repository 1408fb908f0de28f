using UnityEngine;
using System.Collections.Generic;

public struct UniWebViewMessage {
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		var splitByScheme = rawMessage.Split(new string[] { "://" }, System.StringSplitOptions.None);
		if(splitByScheme.Length >= 2) {
			scheme = splitByScheme[0];
			string pathAndArgs = string.Empty;
			for(int i=1;i < splitByScheme.Length; i++) {
				pathAndArgs += splitByScheme[i];
			}
			
			char[] seperators = new char[] { '?' };
			
			var splitByArgs = pathAndArgs.Split(seperators);
			
			path = splitByArgs[0];
			args = new Dictionary<string, string>();
			
			// Only the text between the first and second '?' is read as arguments.
			if(splitByArgs.Length > 1) {
				var argsPair = splitByArgs[1].Split(new char[] { '&' });
				foreach(var pair in argsPair) {
					var keyAndValue = pair.Split(new char[] { '=' }, 2);
					// Pairs without '=' are skipped, and a repeated key keeps its last value.
					if(keyAndValue.Length > 1) {
						args[keyAndValue[0]] = WWW.UnEscapeURL(keyAndValue[1]);
					}
				}
			}
		} else {
			// For a string without "://", scheme, path and args all stay null.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
	
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }
	public string path { get; private set; }
	public Dictionary<string, string> args { get; private set; }
}
