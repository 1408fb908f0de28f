/*
 * Plays named music and 2D sounds. Each clip is loaded in a coroutine run on Main.Instance from
 * its audio bundle, then cached by name. PlayMusic records the name before loading and keeps the
 * loaded clip only if musicName still holds that name, so a later PlayMusic or StopMusic wins over
 * a slower earlier load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// Plays the music and 2D sounds named in DefMusic and the code, loading each clip once from its audio bundle.
	/// </summary>
	public class AudioMgr
	{
		public static AudioMgr Instance = new AudioMgr();

		Dictionary<string, AudioClip> _clipList = new Dictionary<string, AudioClip>();

		public string musicName = string.Empty;
		public AudioClip music;
		public bool musicLoop;

		public void PlayMusic(string name, bool loop)
		{
			musicName = name;
			musicLoop = loop;
			Main.Instance.StartCoroutine(LoadClip(name, clip => { if (musicName == name) music = clip; }));
		}

		public void StopMusic()
		{
			musicName = string.Empty;
			music = null;
		}

		public void Play2DSound(string name)
		{
			Main.Instance.StartCoroutine(LoadClip(name, clip => NGUITools.PlaySound(clip, 1f, 1f)));
		}

		IEnumerator LoadClip(string name, System.Action<AudioClip> onLoaded)
		{
			// The cache is filled only after a load ends, so two requests for the same new name
			// both fetch the bundle.
			if (!_clipList.ContainsKey(name))
			{
				UjAb.abFetcher fetcher = new UjAb.abFetcher(AssetbundlePath.audioPath + name);
				// Checks once per frame until the fetch has ended.
				while (!fetcher.IsDone())
					yield return null;
				// A failed fetch is logged and skips the callback. Nothing is cached, so the next
				// request for that name tries again.
				if (fetcher.assetBundle == null)
				{
					Debug.LogWarning("AudioMgr: no clip " + name);
					yield break;
				}
				_clipList[name] = fetcher.assetBundle.Load(name) as AudioClip;
				fetcher.unload();
			}
			onLoaded(_clipList[name]);
		}
	}
}
