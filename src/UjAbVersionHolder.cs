/*
 * Stores version, download type and download order per tag as four parallel serialized lists,
 * appended together by appendOneTag and expanded into ABDownloadInfo entries by fillTagToVerDic.
 */
using UnityEngine;
using System.Collections.Generic;

public class UjAbVersionHolder : ScriptableObject {
	
	[SerializeField]
	List<string> _tagList = new List<string>();

	[SerializeField]
	List<int> _verList = new List<int>();
	
	[SerializeField]
	List<int> _DownloadTypeList = new List<int>();
	
	[SerializeField]
	List<int> _DownloadOrderList = new List<int>();
	
	public void fillTagToVerDic(ref Dictionary<string,ABDownloadInfo> dic)
	{
        // Mismatched list lengths leave the dictionary untouched rather than reading past the end
        // of a shorter list.
        if (_tagList.Count != _verList.Count
            || _tagList.Count != _DownloadTypeList.Count
            || _tagList.Count != _DownloadOrderList.Count){
			return;
		}
		
		int maxCount = _tagList.Count;
		for(int i=0; i<maxCount; ++i){
            ABDownloadInfo e = new ABDownloadInfo();
            e.nVersion = _verList[i];
			e.downloadType = (ABDownloadTypes)_DownloadTypeList[i];
			e.nDownloadOrder = _DownloadOrderList[i];
			e.strPath = _tagList[i];
			
			// Overwrites any existing entry for the tag, so a tag listed twice keeps its later
			// entry.
			dic[_tagList[i]] = e;
		}
	}
	
	public void appendOneTag(string tag, int ver, int type = 0, int order = 1)
	{
		_tagList.Add(tag);
		_verList.Add(ver);
		_DownloadTypeList.Add(type);
		_DownloadOrderList.Add(order);
	}
	
	public void DebugPrint()
	{

	}
	
	void Awake()
	{
        if (_tagList.Count != _verList.Count) {
			Debug.LogWarning(string.Format("{0} != {1}",_tagList.Count,_verList.Count));
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void OnDestroy()
	{
	}
}
