/*
 * Reads project settings from two INI text assets in Resources and returns typed values, with the
 * custom file overriding the base file. getValue loads both files on first use, checks the custom
 * data, then the base data, and otherwise returns the caller's default.
 */
using UnityEngine;

public class ProjSettingReader
{
	bool _inited = false;
	/// <summary>
	/// Stays null when the custom asset is absent, which skips the override step in getValue.
	/// </summary>
	IniParser.Model.IniData _iniCustomData = null;
	/// <summary>
	/// Starts as an empty model, so lookups return the default if the base asset never loads.
	/// </summary>
	IniParser.Model.IniData _iniData = new IniParser.Model.IniData();
	
	private class Soloist
	{
		internal static readonly ProjSettingReader instance = new ProjSettingReader();
	}
	
	ProjSettingReader() {}
	
	public static ProjSettingReader Instance
	{
        get
        {
            return Soloist.instance;
        }
	}
	
	void _init()
	{
		if (_inited == false){
			TextAsset s_TextAsset = Resources.Load("_projSettings_custom.ini", typeof(TextAsset)) as TextAsset;
			if (null != s_TextAsset){
		        IniParser.BytesIniParser parser = new IniParser.BytesIniParser();
				_iniCustomData = parser.LoadBytes(s_TextAsset.bytes);
			}
	
			TextAsset textAsset = Resources.Load("_projSettings.ini", typeof(TextAsset)) as TextAsset;
			if (null != textAsset){
		        IniParser.BytesIniParser parser = new IniParser.BytesIniParser();
				_iniData = parser.LoadBytes(textAsset.bytes);
				// Set only when the base file loads; otherwise getValue calls _init again on every
				// lookup.
				_inited = true;
			}else{
				Debug.LogError(string.Empty);
            }
		}else{
			Debug.LogError(string.Empty);
		}
	}
	
	public T getValue<T>(string sectionName, string keyName, T def)
	{
		if (_inited == false){
			_init();
		}
		
		if (_iniCustomData != null){
			if (_iniCustomData.Sections.ContainsSection(sectionName) && 
					_iniCustomData[sectionName].ContainsKey(keyName) )
			{
				// A key found here but requested as a type other than string, int or float falls
				// through to the base data instead of returning.
				string temp = _iniCustomData[sectionName][keyName];
				System.Type type = typeof(T);
				if( type == typeof(string) ){
					return (T)System.Convert.ChangeType(temp, typeof(T));
				}else if( type == typeof(int) ){
	                // For example, "12" is parsed to the int 12 and then boxed back to T.
	                int s = System.Convert.ToInt32(temp);
					return (T)System.Convert.ChangeType(s, typeof(T));
				}else if( type == typeof(float) ){
					return (T)System.Convert.ChangeType(temp, typeof(T));
				}
			}
		}

		if (_iniData.Sections.ContainsSection(sectionName) && 
				_iniData[sectionName].ContainsKey(keyName) )
		{
			string temp = _iniData[sectionName][keyName];
			System.Type type = typeof(T);
			if( type == typeof(string) ){
				return (T)System.Convert.ChangeType(temp, typeof(T));
			}else if( type == typeof(int) ){
                int s = System.Convert.ToInt32(temp);
				return (T)System.Convert.ChangeType(s, typeof(T));
			}else if( type == typeof(float) ){
				return (T)System.Convert.ChangeType(temp, typeof(T));
			}else{
				return def;
			}
		}
		return def;
	}
}
