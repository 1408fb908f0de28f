/*
 * Generic ScriptableObject holding a list of data records and a gTime string, logging gTime as a
 * warning whenever the asset is enabled or disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class UjAbDesignPack<T> : ScriptableObject, IDisposable {
	public List<T> packData = null;
	public string gTime = string.Empty;
	
	void Awake()
	{
		
	}
	
	public void Dispose()
	{
		
	}
	
	void OnEnable()
	{
		Debug.LogWarning("OnEnable gTime="+gTime);
	}

	void OnDisable()
	{
		Debug.LogWarning("OnDisable gTime="+gTime);
	}

	void OnDestroy()
	{
	}
}
