/*
 * Frees memory by unloading unused assets, and forces a garbage collection only for eMemFree.all.
 */
using UnityEngine;

public static class UjUtils
{
	public enum eMemFree
	{
		all,
		IfDLFinish,
	}

	public static void MemFree(eMemFree type)
	{
		Resources.UnloadUnusedAssets();
		if (type == eMemFree.all)
			System.GC.Collect();
	}
}
