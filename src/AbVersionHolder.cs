/*
 * Decides which asset bundles the client needs and downloads them, through one lazily created
 * shared instance. init first compares the server's version text with the locally built version
 * resource. It then loads the version-holder bundle, indexes its entries by relative path and
 * groups them by download order. DownloadProcess must follow init: it waits while HolderReady is
 * false and quits once ErrorMsg or NewAPK is set. It cycles a fixed ring of fetcher slots through
 * the orders, skips bundles that PlayerPrefs already records at the same version, and retries
 * failures in a second pass. Reset clears the flags and maps so both steps can run again.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UjAb;


#region Variables

public class AbVersionHolder
{
	#region Variables

	public const string ResourceKey = "abVersionHolder";
	public const float DOWNLOAD_DELAY_TIME = 0.000000001f;
	public delegate void refShowLoadingBar(string title, int percent);
	public delegate void refCloseLoadingBar();
	public delegate void refCompleteCallBack();

	// we have default apk server_version
	static private string _apkVersion = "0.0.0";

	/// <summary>
	/// Relative path of the version-holder bundle, appended to AssetbundlePath.PatchHost in init.
	/// </summary>
	public static string Local_Asset = "ver/" + ResourceKey;
	public static string Path_VerHolder_ver = "ver/ver_holder.html";
	public const string OUTPUT_PATH_HD = "HD";
	public const string OUTPUT_PATH_SD = "SD";


	/// <summary>
	/// Filled from the server's version text in init, or from the local bundle version when bundles
	/// are not used.
	/// </summary>
	static private int _AnnouncementVersion = 0;
	static private int _Version = 0;
	static private int _clientBoundleVersion = 0;

	abFetcher FetcherVerHolder;
	private Dictionary<string, object[]> ResourceCache = new Dictionary<string, object[]>();
	/// <summary>
	/// Keyed by relative bundle path; holds fetchers of ABType_Preload_NoReleaseAB bundles so they
	/// stay loaded until ClearFetcherCache.
	/// </summary>
	public Dictionary<string, abFetcher> FetcherCache = new Dictionary<string, abFetcher>();


	/// <summary>
	/// _nMaxABCount is the total entry count and the percent denominator; the retry pass reuses it
	/// as the failure count.
	/// </summary>
	private int _nMaxABOrder = 0;
	private int _nMaxABCount = 0;

	private bool _bHolderReady = false;
	private bool _bDownloadComplete = false;
	/// <summary>
	/// FetcherCache, ResourceCache and the static versions are left as they are.
	/// </summary>
	public void Reset()
	{
		_bHolderReady = false;
		_bDownloadComplete = false;
		_tagToVerDic.Clear();
		_dicCollectInfo.Clear();
	}

	private string _ErrorMsg = null;
	private string _NewAPK = null;

	/// <summary>
	/// Keyed by bundle path relative to PatchHost, which is what the Get* lookups strip URLs down
	/// to.
	/// </summary>
	private Dictionary<string/*_abPath*/, ABDownloadInfo> _tagToVerDic = new Dictionary<string, ABDownloadInfo>();
	/// <summary>
	/// Keys run from 1 to _nMaxABOrder, and DownloadProcess walks them in that order.
	/// </summary>
	private Dictionary<int/*downloadOrder*/, List<ABDownloadInfo>> _dicCollectInfo = new Dictionary<int, List<ABDownloadInfo>>();

	/// <summary>
	/// Number of fetcher slots in the download ring; _nFetcherCurrent is the slot being examined
	/// and persists across steps.
	/// </summary>
	private int _nFetcherNum = 5;
	private int _nFetcherCurrent = 0;

	#endregion
	static public int AnnouncementVersion { get { return _AnnouncementVersion; } }

	static public int VerHolder_Version { get { return _Version; } }


	/// <summary>
	/// "0.0.0" marks an unread value; a missing resource sets "0.0", so the read is not repeated.
	/// </summary>
	static public string Apk_Version
	{
		get
		{
			if (_apkVersion == "0.0.0")
			{
				readLocalAutoGenVersion();
			}
			return _apkVersion;
		}
	}

	static public int ClientBoundleVersion
	{
		get
		{
			if (_clientBoundleVersion == 0)
			{
				readLocalAutoGenVersion();
			}
			return _clientBoundleVersion;
		}
		set
		{
			_clientBoundleVersion = value;
		}
	}

	/// <summary>
	/// The resource's first line is the APK version and its second the bundle version, which
	/// defaults to 1 when empty; a non-numeric second line makes int.Parse throw.
	/// </summary>
	private static void readLocalAutoGenVersion()
	{
		TextAsset text = (TextAsset)Resources.Load("autoGenVersion", typeof(TextAsset));
		if (text != null)
		{
			var sr = new StringReader(text.text);
			_apkVersion = sr.ReadLine();
			var s = sr.ReadLine();
			if (string.IsNullOrEmpty(s)) s = "1";
			_clientBoundleVersion = int.Parse(s);
		}
		else
		{
			_apkVersion = "0.0";
			// -1 also stops repeated reads and makes init fail its version check when bundles are
			// not loaded.
			_clientBoundleVersion = -1;
			Debug.LogWarning(string.Format("Can't Load Resources/autoGenVersion.txt !"));
		}
	}

	public bool HolderReady
	{
		get { return _bHolderReady; }
		set { _bHolderReady = value; }
	}

	public bool DownloadComplete
	{
		get { return _bDownloadComplete; }
		set { _bDownloadComplete = value; }
	}

	public string ErrorMsg
	{
		get { return _ErrorMsg; }
	}

	public string NewAPK
	{
		get { return _NewAPK; }
	}

	public Dictionary<string/*tag*/, ABDownloadInfo> GetTagToVerDic()
	{
		return _tagToVerDic;
	}

	static private AbVersionHolder s_instance = null;
	static public AbVersionHolder Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new AbVersionHolder();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// nDownloadMax takes effect only if no instance exists yet; after Instance has been read, the
	/// 5-slot instance is returned.
	/// </summary>
	static public AbVersionHolder InitVerHolderInstance(int nDownloadMax)
	{
		if (s_instance == null)
		{
			s_instance = new AbVersionHolder(nDownloadMax);
		}
		return s_instance;
	}

	#region Methods

	public AbVersionHolder()
	{
		this._nFetcherNum = 5;
		this._nFetcherCurrent = 0;
	}

	public AbVersionHolder(int nFetcherNum)
	{
		this._nFetcherNum = nFetcherNum;
		this._nFetcherCurrent = 0;
	}

	/// <summary>
	/// fcComplete is invoked on every exit path, so callers must check ErrorMsg, NewAPK and
	/// HolderReady to tell success from failure.
	/// </summary>
	public IEnumerator init(refCompleteCallBack fcComplete = null)
	{
		if (_bHolderReady == true)
		{
			Debug.Log("versionholder is already ready. if need reset , call reset()");
			if (fcComplete != null) fcComplete();
			yield break;
		}
		_ErrorMsg = null;
		_NewAPK = null;

		UjAbVersionHolder VersionHolder = null;
		AssetBundle ab = null;

		if (UjApplicationSetting.isEditor)
		{
			Caching.CleanCache();
		}

		// Without asset-bundle loading, no server request is made and the local bundle version is
		// used.
		if (UjApplicationSetting.IsLoadFromAssetBundle == false)
		{
			Debug.Log("set version : _Version=" + _Version + ", ClientBoundleVersion=" + ClientBoundleVersion);
			_Version = ClientBoundleVersion;
		}
		else
		{
			DateTime dt = System.DateTime.Now;
			string verCheckURL = UjApplicationSetting.VerCheckPath;

			// The file-time query string makes each request URL unique, so a cached response is
			// not reused.
			WWW wwwVH = new WWW(verCheckURL + "?=" + dt.ToFileTime().ToString());
			yield return wwwVH;

			if (wwwVH.error != null)
			{
				Debug.LogError("VerHolder version download error! url="+verCheckURL+", error=" + wwwVH.error);
				_ErrorMsg = wwwVH.error;
				wwwVH.Dispose();
				if (fcComplete != null) { fcComplete(); }
				yield break;
			}
			else
			{
				_Version = 0;
				if (wwwVH.isDone == true)
				{
					// Expected text is "apk,bundle,announcement"; for example, "1.2.0,35,4" gives
					// _Version 35 and announcement 4. A text without a second field leaves
					// _Version 0, which fails the check below.
					string[] verList = wwwVH.text.Split(',');
					string serverAPKVersion = verList[0];
					if (verList.Length > 1) _Version = int.Parse(verList[1]);
					if (verList.Length > 2) _AnnouncementVersion = int.Parse(verList[2]);
					Debug.Log("VersionHoloder url="+verCheckURL+" , APK="+serverAPKVersion+" , Boundle="+_Version+" , Announcement="+_AnnouncementVersion);
					string clientApkVersion = Apk_Version;
					// Exact string comparison: any difference sets NewAPK and ends init before the
					// holder is downloaded.
					if (clientApkVersion != serverAPKVersion)
					{
						Debug.Log("client : " + clientApkVersion + ", server : " + serverAPKVersion);
						_NewAPK = serverAPKVersion;
						_ErrorMsg = "Apk version Error : client : " + clientApkVersion + ", server : " + serverAPKVersion;
						wwwVH.Dispose();
						if (fcComplete != null) { fcComplete(); }
						yield break;
					}
				}
				else
				{
					Debug.LogWarning("unexpect error , wwwVH.isDonw = false");
				}
				wwwVH.Dispose();
			}
		}

		// Catches a missing server bundle version as well as the -1 set when the local version
		// resource is absent.
		if (_Version <= 0)
		{
			_ErrorMsg = "_Version <= 0";
			if (fcComplete != null) { fcComplete(); }
			yield break;
		}

		Debug.Log("download VersionHolder : " + AssetbundlePath.PatchHost + Local_Asset + " , version : " + _Version);
		FetcherVerHolder = new abFetcher(AssetbundlePath.PatchHost + Local_Asset, _Version, false);
		_bHolderReady = false;
		// Polls once per frame until the holder fetcher is ready and usable, or has failed.
		while (true)
		{
			if (FetcherVerHolder.IsReady && FetcherVerHolder.usable)
			{
				ab = FetcherVerHolder.assetBundle;
				if (ab == null)
				{
					_ErrorMsg = string.Format("Fail to Load {0}", ResourceKey) + "ab is null!";
					Debug.LogError(_ErrorMsg);
					break;
				}

				// Only the first loaded object is used; a different type casts to null and is
				// reported.
				VersionHolder = ab.LoadAll()[0] as UjAbVersionHolder;
				if (VersionHolder == null)
				{
					_ErrorMsg = string.Format("Fail to Load {0}", ResourceKey) + "holder is null!";
					Debug.LogError(_ErrorMsg);
					break;
				}

				VersionHolder.fillTagToVerDic(ref _tagToVerDic);

				// The maximum order must be known before CollectDLInfoByOrder creates one list per
				// order.
				_nMaxABOrder = GetMaxABOrder();
				CollectDLInfoByOrder();
				_bHolderReady = true;
				// The holder bundle is released once its data has been copied into _tagToVerDic.
				FetcherVerHolder.unload();
				break;
			}
			else if (string.IsNullOrEmpty(FetcherVerHolder.error) == false)
			{
				_ErrorMsg = FetcherVerHolder.error;
				break;
			}
			yield return 1;
		} // while(true)

		if (fcComplete != null) fcComplete();
	}

	/// <summary>
	/// Pass one walks every order and remembers failed fetches; pass two re-fetches only those, and
	/// any failure there ends the process with ErrorMsg set.
	/// </summary>
	public IEnumerator DownloadProcess(refShowLoadingBar fcLoadingbar, refCloseLoadingBar fcCloseLodingbar, refCompleteCallBack fcComplete = null)
	{
		if (_bDownloadComplete == true)
		{
			Debug.Log("all data download is already ready. if need reset , call reset()");
			if (fcComplete != null) fcComplete();
			yield break;
		}

		abFetcher[] fetcher = new abFetcher[_nFetcherNum];
		IEnumerator<ABDownloadInfo> enumDownloadList = null;
		int nCount = 0;
		ABDownloadInfo[] info = new ABDownloadInfo[_nFetcherNum];
		bool bMoveNext = false;
		int nPercent = -1;
		float fTemp = 0.0f;
		String strPath = string.Empty;
		String strExcludeDefinition = string.Empty;
		int nCollectInfoCount = 0;
		bool bDownload = false;
		List<ABDownloadInfo> failDownloadInfoList = new List<ABDownloadInfo>();

		// Paths containing the other definition's folder name are skipped, so only HD or only SD
		// bundles are fetched.
		if (UjApplicationSetting.ABDefinitionISHD)
		{
			strExcludeDefinition = OUTPUT_PATH_SD;
		}
		else
		{
			strExcludeDefinition = OUTPUT_PATH_HD;
		}


		// download by order
		while (true)
		{
			if (ErrorMsg != null || NewAPK != null)
			{
				if (fcComplete != null) fcComplete();
				yield break;
			}

			if (_bHolderReady == false)
			{
				yield return 1;
				continue;
			}

			// Wraps the slot index so the slots are visited round-robin.
			if (_nFetcherCurrent >= _nFetcherNum) _nFetcherCurrent = 0;
			bMoveNext = false;
			if (fetcher[_nFetcherCurrent] == null)
			{
				bMoveNext = true;
			}
			else if (fetcher[_nFetcherCurrent].IsDone() == true)
			{
				// A failed bundle is queued for retry and its version is not recorded.
				if (fetcher[_nFetcherCurrent].progressType == abFetcherProgressEnum.fpeError)
				{
					failDownloadInfoList.Add(info[_nFetcherCurrent]);
				}

				else if (PlayerPrefs.GetInt(info[_nFetcherCurrent].strPath, -1) != info[_nFetcherCurrent].nVersion)
				{
					// Recording the version makes later runs skip this bundle while the holder
					// lists the same version.
					PlayerPrefs.SetInt(info[_nFetcherCurrent].strPath, info[_nFetcherCurrent].nVersion);
				}

				// No-release bundles stay in their slot and in FetcherCache; other bundles are
				// unloaded and their slot freed.
				if (info[_nFetcherCurrent].downloadType == ABDownloadTypes.ABType_Preload_NoReleaseAB)
				{
					FetcherCache[info[_nFetcherCurrent].strPath] = fetcher[_nFetcherCurrent];
				}
				else
				{
					fetcher[_nFetcherCurrent].unload();
					fetcher[_nFetcherCurrent] = null;
				}
				bMoveNext = true;
				nCount++;
			}
			else
			{
				yield return 1;
				continue;
			}

			if (bMoveNext == true)
			{
				// For example, 7 handled of 20 gives 35; the callback and a frame yield happen
				// only when the integer percent changes.
				fTemp = ((float)nCount / (float)_nMaxABCount);
				fTemp *= 100;
				if (((int)fTemp) != nPercent)
				{
					nPercent = (int)fTemp;
					if (fcLoadingbar != null) fcLoadingbar("loading " + info[_nFetcherCurrent].strPath + " ver:" + info[_nFetcherCurrent].nVersion, nPercent);
					yield return 1;
				}

				// When the current order's list is exhausted, the next order is taken;
				// nCollectInfoCount starts at 0, so the first advance selects order 1.
				if (enumDownloadList == null || (enumDownloadList.MoveNext() == false))
				{
					if (nCollectInfoCount < _dicCollectInfo.Count)
					{
						nCollectInfoCount++;
					}
					else if (nCollectInfoCount >= _dicCollectInfo.Count)
					{
						// Every order has been handed out, so nothing new starts; the loop keeps
						// polling until all bundles are counted. Any failures then break out to
						// the retry pass.
						bMoveNext = false;
						if (nCount == _nMaxABCount)
						{
							if (failDownloadInfoList.Count != 0)
							{
								break;
							}
							if (fcCloseLodingbar != null) fcCloseLodingbar();
							_bDownloadComplete = true;
							UjUtils.MemFree(UjUtils.eMemFree.all);
							if (fcComplete != null) fcComplete();
							yield break;
						}
					}

					if (bMoveNext == true)
					{
						enumDownloadList = _dicCollectInfo[nCollectInfoCount].GetEnumerator();
						enumDownloadList.MoveNext();
					}
				}
			}

			// The slot's info is replaced only when a new entry was taken, so a slot with nothing
			// new keeps its old info.
			if (bMoveNext == true) info[_nFetcherCurrent] = enumDownloadList.Current;

			bDownload = true;
			// Dont_Preload entries, other-definition paths and bundles already recorded at this
			// version are skipped. No-release bundles are always fetched so they end up in
			// FetcherCache.
			if (bMoveNext == false ||
				info[_nFetcherCurrent].downloadType == ABDownloadTypes.ABType_Dont_Preload ||
				info[_nFetcherCurrent].strPath.Contains(strExcludeDefinition) ||
				PlayerPrefs.GetInt(info[_nFetcherCurrent].strPath, -1) == info[_nFetcherCurrent].nVersion)
			{
				if (info[_nFetcherCurrent].downloadType != ABDownloadTypes.ABType_Preload_NoReleaseAB)
				{
					bDownload = false;
				}
			}

			if (bDownload == true)
			{
				strPath = AssetbundlePath.PatchHost + info[_nFetcherCurrent].strPath;
				// Bundles are requested with version -1, unlike the holder, which is requested at
				// _Version.
				fetcher[_nFetcherCurrent] = new abFetcher(strPath, -1, false);
			}
			else
			{
				if (fetcher[_nFetcherCurrent] != null)
					fetcher[_nFetcherCurrent] = null;
				// Skipped entries still count as handled, so nCount can reach _nMaxABCount.
				if (bMoveNext)
					nCount++;
			}

			_nFetcherCurrent++;
		}

		// Retry pass: slots and counters are reset, and index walks failDownloadInfoList.
		int index = 0;
		nPercent = 0;
		_nFetcherCurrent = 0;
		_nMaxABCount = failDownloadInfoList.Count;
		nCount = 0;
		bMoveNext = false;
		for (int i = 0; i < _nFetcherNum; i++)
		{
			fetcher[i] = null;
		}

		while (true)
		{
			if (ErrorMsg != null || NewAPK != null)
			{
				if (fcComplete != null) fcComplete();
				yield break;
			}

			if (_bHolderReady == false)
			{
				yield return 1;
				continue;
			}

			if (_nFetcherCurrent >= _nFetcherNum) _nFetcherCurrent = 0;
			bMoveNext = false;
			if (fetcher[_nFetcherCurrent] == null)
			{
				bMoveNext = true;
			}
			else if (fetcher[_nFetcherCurrent].IsDone() == true)
			{
				if (fetcher[_nFetcherCurrent].progressType == abFetcherProgressEnum.fpeError)
				{
					// Setting _ErrorMsg makes the check at the top of the loop end the process on
					// the next pass.
					_ErrorMsg = fetcher[_nFetcherCurrent].error;
					continue;
				}

				if (PlayerPrefs.GetInt(info[_nFetcherCurrent].strPath, -1) != info[_nFetcherCurrent].nVersion)
				{
					PlayerPrefs.SetInt(info[_nFetcherCurrent].strPath, info[_nFetcherCurrent].nVersion);
				}

				if (info[_nFetcherCurrent].downloadType == ABDownloadTypes.ABType_Preload_NoReleaseAB)
				{
					FetcherCache[info[_nFetcherCurrent].strPath] = fetcher[_nFetcherCurrent];
				}
				else
				{
					fetcher[_nFetcherCurrent].unload();
					fetcher[_nFetcherCurrent] = null;
				}
				nCount++;
				bMoveNext = true;
			}
			else
			{
				yield return 1;
				continue;
			}

			if (bMoveNext == true)
			{
				fTemp = ((float)nCount / (float)_nMaxABCount);
				fTemp *= 100;
				if (((int)fTemp) != nPercent)
				{
					nPercent = (int)fTemp;
					if (fcLoadingbar != null) fcLoadingbar("loading " + info[_nFetcherCurrent].strPath + " ver:" + info[_nFetcherCurrent].nVersion, nPercent);
					yield return 1;
				}
			}

			if (bMoveNext == true && index < failDownloadInfoList.Count)
			{
				info[_nFetcherCurrent] = failDownloadInfoList[index];
				strPath = AssetbundlePath.PatchHost + info[_nFetcherCurrent].strPath;
				// Retries pass true as the third fetcher argument, whereas the first pass passes
				// false.
				fetcher[_nFetcherCurrent] = new abFetcher(strPath, -1, true);
				index++;
			}

			// Finishes once every queued retry has completed successfully.
			if (nCount == failDownloadInfoList.Count)
			{
				bMoveNext = false;
				if (fcCloseLodingbar != null) fcCloseLodingbar();
				_bDownloadComplete = true;
				UjUtils.MemFree(UjUtils.eMemFree.all);
				if (fcComplete != null) fcComplete();
				yield break;
			}

			_nFetcherCurrent++;
		} // while

	} // DownloadProcess



	// Util Methods

	/// <summary>
	/// AB다운로드 가장 큰 순서 값을 가져온다.
	/// </summary>
	/// <returns>다운로드 가장 큰 순서 값</returns>
	private int GetMaxABOrder()
	{
		// Starts at 0, so an empty holder yields 0 orders and no lists.
		int nMax = 0;
		foreach (KeyValuePair<string, ABDownloadInfo> de in _tagToVerDic)
		{
			// Max값 찾기.
			if (de.Value.nDownloadOrder > nMax)
			{
				nMax = de.Value.nDownloadOrder;
			}
		}
		return nMax;
	}

	/// <summary>
	///  다운로드 할 Asset Bundle을 AB Order순으로 모은다.
	/// </summary>
	private void CollectDLInfoByOrder()
	{
		int nABCount = 0;
		int nABOrder = 0;

		// Lists are created for orders 1 to _nMaxABOrder, so every entry's order must fall in that
		// range to be added.
		_dicCollectInfo.Clear();

		for (int i = 0; i < _nMaxABOrder; i++)
		{
			if (!(_dicCollectInfo.ContainsKey(i + 1)))
			{
				_dicCollectInfo[i + 1] = new List<ABDownloadInfo>();
			}
		}

		foreach (KeyValuePair<string, ABDownloadInfo> de in _tagToVerDic)
		{
			nABOrder = de.Value.nDownloadOrder;
			// 순서 별로 AB를 모은다.
			_dicCollectInfo[nABOrder].Add(de.Value);
			nABCount++;
		}

		// Counts every entry, including those DownloadProcess will skip; the skips are counted as
		// they are passed.
		_nMaxABCount = nABCount;
	}


	/// <summary>
	/// AB의 버전을 찾는다.
	/// </summary>
	/// <param name="url">AB의 전체 경로를 입력한다.</param>
	/// <returns>AB의 버전</returns>
	public int GetAbVersion(string url)
	{
		// The URL must begin with PatchHost; the prefix is cut off by length alone to form the
		// dictionary key.
		string path = url.Substring(AssetbundlePath.PatchHost.Length);
		if (_tagToVerDic.ContainsKey(path))
		{
			int nVersion = _tagToVerDic[path].nVersion;
			return nVersion;
		}
		// key error
		return -1;
	}

	/// <summary>
	/// AB의 다운로드 타입 가져온다
	/// </summary>
	/// <param name="url">AB의 전체 경로를 입력한다.</param>
	/// <returns></returns>
	public ABDownloadTypes GetAbDownloadType(string url)
	{
		string path = url.Substring(AssetbundlePath.PatchHost.Length);
		if (_tagToVerDic.ContainsKey(path))
		{
			// A path not listed in the holder is treated as ABType_Dont_Preload.
			ABDownloadTypes downloadType = _tagToVerDic[path].downloadType;
			return downloadType;
		}
		// key error
		return ABDownloadTypes.ABType_Dont_Preload;
	}

	/// <summary>
	/// AB의 다운로드 순서를 가져온다.
	/// 순서 값은 AB를 다운로드 할때 우선순위로 사용된다.
	/// </summary>
	/// <param name="url">AB의 전체 경로를 입력한다.</param>
	/// <returns></returns>
	public int GetAbDownloadOrder(string url)
	{
		string path = url.Substring(AssetbundlePath.PatchHost.Length);
		if (_tagToVerDic.ContainsKey(path))
		{
			int nDownloadOrder = _tagToVerDic[path].nDownloadOrder;
			return nDownloadOrder;
		}
		// key error
		return -1;
	}





	/// <summary>
	/// 캐시된 AB를 메모리에서 해제한다.
	/// </summary>
	public void ClearFetcherCache()
	{
		// Unloads each cached fetcher before emptying the map; FetcherCache is the only owner of
		// these bundles after DownloadProcess.
		Dictionary<string, abFetcher>.Enumerator enumFetcher = FetcherCache.GetEnumerator();
		abFetcher fetcher = null;
		while (enumFetcher.MoveNext() == true)
		{
			fetcher = enumFetcher.Current.Value;
			if (fetcher != null)
			{
				fetcher.unload();
				fetcher = null;
			}
		}
		FetcherCache.Clear();
	}

	/// <summary>
	/// 캐시된 AB 내에 Object를 해제하고 Dictionary를 Clear한다.
	/// </summary>
	public void ClearResourceCache()
	{
		// Overwrites each cached array's slots, then empties the map.
		Dictionary<string, object[]>.Enumerator enumResource = ResourceCache.GetEnumerator();
		object[] resources = null;

		while (enumResource.MoveNext() == true)
		{
			resources = enumResource.Current.Value;

			if (resources != null)
			{
				for (int i = 0; i < resources.Length; i++)
				{
					resources[i] = 0;
				}
				resources = null;
			}
		}
		ResourceCache.Clear();
	}

	/// <summary>
	/// Coroutine and plain forms both take the bundle version from the local resource without any
	/// server request.
	/// </summary>
	public IEnumerator GetLocalVetHolder()
	{
		_Version = ClientBoundleVersion;
		yield break;
	}

	public void GetLocalVetHolder_()
	{
		_Version = ClientBoundleVersion;
	}

	#endregion
}

#endregion
