/*
 * Collects names into three separate lists for fonts, atlases and panels, chosen by the load type
 * passed to AppendLoadObj.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UjAbNguiLoader : ScriptableObject {

	public enum NguiLoadType {
		Font = 1,
		Atlas = 2,
		Panel = 3,
	}

	public List<string> fontLoadList = new List<string>();
	public List<string> atlasLoadList = new List<string>();
	public List<string> panelLoadList = new List<string>();

	void Awake()
	{
	}
	
	public void AppendLoadObj(NguiLoadType loadType, string abName)
	{
		// Stays false when the name is already in the chosen list or the type is unrecognised, so
		// an unknown type logs both errors.
		bool addRes = false;
		
		if(loadType == NguiLoadType.Font){
			// Each list holds a name at most once; a repeated add leaves it unchanged.
			if(false == fontLoadList.Contains(abName)){
				fontLoadList.Add(abName);
				addRes = true;
			}
		} else if (loadType == NguiLoadType.Atlas){
			if(false == atlasLoadList.Contains(abName)){
				atlasLoadList.Add(abName);
				addRes = true;
			}
		} else if (loadType == NguiLoadType.Panel){
			if(false == panelLoadList.Contains(abName)){
				panelLoadList.Add(abName);
				addRes = true;
			}
		} else {
			Debug.LogError(string.Format("NG!, {0}, {1}",loadType,abName));
		}
		
		if (addRes == false){
			Debug.LogError(string.Format("duplicate name, {0}, {1}",loadType,abName));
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
