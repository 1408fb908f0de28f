/*
 * Fetches bundles one at a time through a timer callback registered on Main and keeps loaded
 * objects by name. Queuing a url registers IK_Download under a per-class name when not yet
 * registered; each tick starts the next fetcher or, once the current one is done, calls
 * LoadObjFromAB and unloads it. The callback unregisters itself when nothing is queued or
 * fetching.
 */
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

/// <summary>
/// A pool of named objects, with a download list of bundles fetched one at a time; a subclass takes the object out
/// of the current bundle in LoadObjFromAB.
/// </summary>
public class ObjectPoolBase
{
	Dictionary<string, GameObject> _pool = new Dictionary<string, GameObject>();
	List<string> _downloadList = new List<string>();
	string _invokeName;

	public List<string> ProtectedList = new List<string>();
	protected UjAb.abFetcher CurrentFetcher = null;
	protected string CurrentFetcherObjName = string.Empty;

	public ObjectPoolBase()
	{
		_invokeName = GetType().Name + "/Download";
	}

	public void AddObjectToPool(string name, GameObject go)
	{
		_pool[name] = go;
	}

	public bool IsExist(string name)
	{
		return _pool.ContainsKey(name);
	}

	public Object GetObject(string name)
	{
		return IsExist(name) ? _pool[name] : null;
	}

	public bool IsDownloading(string name)
	{
		// Matches the url's last path segment, checking the current fetch before the queue.
		if (CurrentFetcher != null && CurrentFetcherObjName.EndsWith("/" + name))
			return true;
		return _downloadList.Exists(url => url.EndsWith("/" + name));
	}

	public void AddPathToDownloadList(string url)
	{
		// A url already queued or being fetched is skipped, so it is fetched once.
		if (_downloadList.Contains(url) || (CurrentFetcher != null && CurrentFetcherObjName == url))
			return;
		_downloadList.Add(url);
		if (!Main.Instance.IkContain(_invokeName))
			Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(_invokeName, 0.01f, IK_Download));
	}

	protected virtual void LoadObjFromAB()
	{
	}

	void IK_Download(object args)
	{
		if (CurrentFetcher == null)
		{
			if (_downloadList.Count == 0)
			{
				Main.Instance.IkUnRegInvoke(_invokeName);
				return;
			}
			CurrentFetcherObjName = _downloadList[0];
			_downloadList.RemoveAt(0);
			CurrentFetcher = new UjAb.abFetcher(CurrentFetcherObjName);
		}
		else if (CurrentFetcher.IsDone())
		{
			// LoadObjFromAB runs before unload, while CurrentFetcher still holds the bundle.
			LoadObjFromAB();
			CurrentFetcher.unload();
			CurrentFetcher = null;
		}
	}
}
