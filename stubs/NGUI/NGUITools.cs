// Stand-in of NGUI's NGUITools: PlaySound only records the clips played.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static List<AudioClip> playedSounds = new List<AudioClip>();

	/// <summary>
	/// Only records the clip here, while NGUI actually plays it.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		playedSounds.Add(clip);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}
}
