/*
 * Downloads asset bundles through Unity's WWW and shares one download per base URL. It also reads
 * a build record once, on first use, and packs a fixed-layout binary info record. A caller creates
 * an abFetcher, which takes or creates the shared abWWW in the static abCache, then polls IsReady,
 * IsDone or assetBundle. Each poll runs abWWW.doProgress, which starts the .abd request on the
 * first call and advances its progress state. Unloading through a fetcher disposes the shared
 * download and removes it from the cache, and UjAbWatch mirrors the cache size.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each property calls init on first read, and init caches the values. If the XML data is null,
/// _init is still set, so Time and BuildID stay null and Version stays 0 for the rest of the run.
/// </summary>
public static class UjBuildInfo
{
    static bool _init = false;
    static string _buildTime;
    static int _buildVersion;
    static string _buildID;

    static void init()
    {
        if (!_init)
        {
            XMLData xd = XMLDataMgr.Instance.GetXMLData(Resources.Load("_buildInfo.xml") as TextAsset);
            if (xd != null)
            {
                // Spins with an empty body until the data reports ready, so the first property
                // read blocks the calling thread.
                while (!xd.IsReadyQuantum(1000)) { }
                _buildTime = xd.readString("root/data/build_time");
                _buildVersion = xd.readInt("root/data/build_version");
                // For example, a build_version of 42 gives "ver:42".
                _buildID = string.Format("ver:{0}", _buildVersion);
            }

            _init = true;
        }
    }

    public static string Time { get { if (!_init) init(); return _buildTime; } }

    public static int Version { get { if (!_init) init(); return _buildVersion; } }

    public static string BuildID {  get { if (!_init) init(); return _buildID; } }
}


public sealed class UjAb
{
    /// <summary>
    /// Suffixes appended to a base URL: abWWW requests url plus .abd for the bundle data, and
    /// builds url plus .abi with a version query.
    /// </summary>
    public const string AssetBundleData = ".abd";
    public const string AssetBundleInfo = ".abi";
    public const string AssetBundleLog = ".log.txt";

    static public bool DebugWWW = true;

    public enum abFetcherProgressEnum
    {
        fpeNone,
        fpeError,
        fpeWWW_ABD,
        fpeWWW_ABI,
        fpeDone
    }

    /// <summary>
    /// Record of checksum, version, type and order, stored in binary after a four-byte tag.
    /// GetBytes writes exactly the layout that the byte-array constructor reads.
    /// </summary>
    public sealed class abInfo
    {
        long _checksum;
        int _version;
        bool _good = false;
        /// <summary>
        /// These initial values remain only when the byte-array constructor returns early, which
        /// leaves type and order at 1. The two-argument constructor sets type to 0.
        /// </summary>
        int _nType = 1;
        int _nOrder = 1;

        public abInfo(long checksum, int version)
        {
            _checksum = checksum;
            _version = version;
            _nType = 0;
            _nOrder = 1;
        }

        public abInfo(long checksum, int version, int type, int order)
        {
            _checksum = checksum;
            _version = version;
            _nType = type;
            _nOrder = order;
        }

        static byte[] _idStr = new byte[4] { (byte)'A', (byte)'B', (byte)'I', (byte)'I' };

        /// <summary>
        /// Leaves good false, checksum 0 and the default version when the bytes are null, lack the
        /// tag, or are not exactly Length bytes long. Only a full match is parsed.
        /// </summary>
        public abInfo(byte[] abiBytes)
        {
            _checksum = 0;
            _version = UjApplicationSetting.DefaultAbiVersion;
            if (abiBytes == null)
                return;
            if (!checkIDStr(abiBytes))
                return;
            if (abiBytes.Length != Length)
                return;

            _good = true;
            int idx = 0;

            // Fields follow the tag at offsets 4, 12, 16 and 20, in the machine byte order that
            // BitConverter uses.
            idx = _idStr.Length;
            _checksum = BitConverter.ToInt64(abiBytes, idx);

            idx += sizeof(long);
            _version = BitConverter.ToInt32(abiBytes, idx);

            idx += sizeof(int);
            _nType = BitConverter.ToInt32(abiBytes, idx);

            idx += sizeof(int);
            _nOrder = BitConverter.ToInt32(abiBytes, idx);
        }

        public long checksum { get { return _checksum; } }

        public int version { get { return _version; } }

        public int type { get { return _nType; } }

        public int order { get { return _nOrder; } }

        public bool good { get { return _good; } }


        /// <summary>
        /// 4 + 8 + 4 + 4 + 4 = 24 bytes.
        /// </summary>
        public static int Length { get { return _idStr.Length + sizeof(long) + sizeof(int) + sizeof(int) + sizeof(int); } }
        public static bool checkIDStr(byte[] bytes)
        {
            if (bytes == null || bytes.Length < _idStr.Length)
                return false;
            bool bUsable = true;
            for (int i = 0; i < _idStr.Length; ++i)
            {
                if (bytes[i] != _idStr[i])
                {
                    bUsable = false;
                    break;
                }
            }
            return bUsable;
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", _version, _checksum);
        }

        /// <summary>
        /// Returns byte number pos of the checksum in BitConverter's byte order. A pos outside 0 to
        /// 7 throws IndexOutOfRangeException.
        /// </summary>
        public byte encryptionKey(int pos)
        {
            byte[] bVals = BitConverter.GetBytes(_checksum);
            return bVals[pos];
        }

        public byte[] GetBytes()
        {
            // cp_dst advances by each field's size, so the output matches the offsets the parsing
            // constructor reads.
            byte[] abi_bytes = new byte[Length];
            int cp_dst = 0;
            Buffer.BlockCopy(_idStr, 0, abi_bytes, cp_dst, _idStr.Length);

            cp_dst += _idStr.Length;
            byte[] checksum_bytes = BitConverter.GetBytes(_checksum);
            Buffer.BlockCopy(checksum_bytes, 0, abi_bytes, cp_dst, checksum_bytes.Length);

            cp_dst += checksum_bytes.Length;
            byte[] version_bytes = BitConverter.GetBytes(_version);
            Buffer.BlockCopy(version_bytes, 0, abi_bytes, cp_dst, version_bytes.Length);

            cp_dst += version_bytes.Length;
            byte[] nType_bytes = BitConverter.GetBytes(_nType);
            Buffer.BlockCopy(nType_bytes, 0, abi_bytes, cp_dst, nType_bytes.Length);

            cp_dst += nType_bytes.Length;
            byte[] nOrder_bytes = BitConverter.GetBytes(_nOrder);
            Buffer.BlockCopy(nOrder_bytes, 0, abi_bytes, cp_dst, nOrder_bytes.Length);

            cp_dst += nOrder_bytes.Length;

            return abi_bytes;
        }
    }


    /// <summary>
    /// One download per base URL, shared through abCache. It holds the request, the loaded bundle,
    /// and the error and progress state that doProgress updates.
    /// </summary>
    sealed class abWWW
    {
        public abWWW(string url)
        {
            _url = url;
            _url_abd = url + AssetBundleData;
            _url_abi = url + AssetBundleInfo;
            // Local file URLs get no query string. Other .abi URLs carry the build version as v,
            // so each build produces a different URL string.
            if (_url_abi.StartsWith("file://"))
            {
                _irr_url_abi = _url_abi;
            }
            else
            {
                _irr_url_abi = string.Format("{0}?v={1}", _url_abi, UjBuildInfo.Version);
            }

            if (_url_abi.StartsWith("http://"))
            {
                _fileName = Path.GetFileName(url);
            }
            else
            {
                _fileName = Path.GetFileName(url.Replace("\\", "/"));
            }

            // In the editor, the version comes from AbVersionHolder only when loading from asset
            // bundles, and is -1 otherwise. Outside the editor, the holder always supplies it.
            if (UjApplicationSetting.isEditor)
            {
                if (_version != -1)
                    return;
                if(UjApplicationSetting.IsLoadFromAssetBundle){
                    _version = AbVersionHolder.Instance.GetAbVersion(_url);
                }else{
                    _version = -1;
                }
            }
            else
            {
                if (_version != -1)
                    return;
                _version = AbVersionHolder.Instance.GetAbVersion(_url);
            }
        }

        /// <summary>
        /// Must be set before the first doProgress, because that call binds _version into the .abd
        /// request URL and the cache version.
        /// </summary>
        public int version { set { _version = value; } }

        public void abUnload(bool unloadAllLoadedObjects)
        {
            // Clears the bundle and both requests but keeps _done and _error, so later polls still
            // report finished and assetBundle returns null.
            if (_assetBundle != null)
            {
                _assetBundle.Unload(unloadAllLoadedObjects);
                UnityEngine.Object.Destroy(_assetBundle);
                _assetBundle = null;
            }
            if (_www_abi != null)
            {
                _www_abi.Dispose();
                _www_abi = null;
            }
            if (_www_abd != null)
            {
                _www_abd.Dispose();
                _www_abd = null;
            }
        }

        #region members
        int _version = -1;

        string _url;
        string _url_abd;
        string _url_abi;

        string _irr_url_abd;
        string _irr_url_abi;

        WWW _www_abd = null;
        WWW _www_abi = null;

        AssetBundle _assetBundle = null;

        string _fileName;

        abInfo _abi;

        string _error;
        bool _done;
        abFetcherProgressEnum _progressType;
        float _progress = 0;
        #endregion

        #region properties
        public string url { get { return _url; } }

        /// <summary>
        /// An empty string means no error has been recorded so far, which is also the case while
        /// the download is still running.
        /// </summary>
        public string error { get { return _error == null ? string.Empty : _error; } }

        public abFetcherProgressEnum progressType { get { return _progressType; } }

        public float progress { get { return _progress; } }

        // returns null if failed to load
        public AssetBundle assetBundle
        {
            get
            {
                // to prevent incomplete AssetBundle i.e. insufficient downloaded package, lets double check..., originally comes from CDN's traffic over limit or network error!
                if (!this.IsReady)
                    return null;

                if (_error != null)
                    return null;
                else
                    return _assetBundle;
            }
        }

        public string abFile
        {
            get { return _fileName; }
        }

        public bool IsReady
        {
            get
            {
                return doProgress();
            }
        }

        public byte[] byteAssetBundle
        {
            get
            {
                // Null until the download reaches fpeDone, and after an unload. This does not poll,
                // so call IsReady or doProgress first.
                return (this.progressType == UjAb.abFetcherProgressEnum.fpeDone && this._www_abd != null) ? this._www_abd.bytes : null;
            }
        }
        #endregion

        /// <summary>
        /// Returns true once the download has finished, whether it succeeded or failed, and false
        /// while the .abd request is still downloading; check error or assetBundle for the outcome.
        /// For example, a request at 40% sets fpeWWW_ABD with progress 0.4 and returns false.
        /// </summary>
        public bool doProgress()
        {
            if (_done)
                return true;

            if (_error != null)
            {
                _progressType = abFetcherProgressEnum.fpeError;
                _progress = 0;
                return true;
            }

            // The request is created lazily on the first poll.
            if (_www_abd == null)
            {
                if (_url_abd.StartsWith("file://"))
                {
                    _irr_url_abd = _url_abd;
                }
                else
                {
                    // A version of -1 gives a URL ending in ?v=-1.
                    _irr_url_abd = string.Format("{0}?v={1}", _url_abd, _version);
                }
                
                if(AppConfig.Use_Unity_Cache == 1){
                    // Unity's cache stores the download per URL and version number, so a changed
                    // version forces a new download.
                    _www_abd = WWW.LoadFromCacheOrDownload(_irr_url_abd ,_version);
                    if(!Caching.ready){
                        Debug.LogWarning("Unity Cache not ready when load data:["+_irr_url_abd+"]");
                    }
                }else{
                    _www_abd = new WWW(_irr_url_abd);
                }
            }

            if (_www_abd.error != null)
            {
                Debug.LogWarning(string.Format("abWWW: url={0},error={1}", _www_abd.url, _www_abd.error));
                // Keeping the error makes every later call take the early fpeError branch without
                // touching the request again.
                _error = _www_abd.error;
                _progressType = abFetcherProgressEnum.fpeError;
                _progress = 0;
                return true;
            }

            #region "fpeWWW_ABD and fpeWWW_ABI"

            if (!_www_abd.isDone)
            {
                _progressType = abFetcherProgressEnum.fpeWWW_ABD;
                _progress = _www_abd.progress;
                return false;
            }

            // The bundle is taken once. After that, _done makes every later call return true at
            // the top.
            if (_assetBundle == null)
                _assetBundle = _www_abd.assetBundle;

            if (!_done)
                _done = true;
            _progressType = abFetcherProgressEnum.fpeDone;
            _progress = 1;
            #endregion

            return true;

        }
    }


    /// <summary>
    /// Static map from each base URL to its shared abWWW, so all fetchers for the same URL share
    /// one download and one bundle.
    /// </summary>
    sealed class abCache
    {
        static Dictionary<string, abWWW> _data = new Dictionary<string, abWWW>();
        public static Dictionary<string, abWWW> data { get { return _data; } }

        public static bool hasKey(string url)
        {
            return _data.ContainsKey(url);
        }

        public static abWWW GetWWW(string url, bool replace = false)
        {
            if (_data.ContainsKey(url))
            {
                if (replace)
                {
                    // Swaps in a fresh download. The previous abWWW is unloaded, though fetchers
                    // created earlier still hold it.
                    _data[url].abUnload(false);
                    _data[url] = new abWWW(url);
                }
                return _data[url];
            }

            abWWW aw = new abWWW(url);
            _data.Add(url, aw);
            // Only additions and removals change the count; a replace leaves it unchanged.
            UjAbWatch.abCacheCount = _data.Count;
            return aw;
        }

        public static void UnloadWWW(string url)
        {
            if (_data.ContainsKey(url))
            {
                _data[url].abUnload(false);
                _data[url] = null;
                _data.Remove(url);
                UjAbWatch.abCacheCount = _data.Count;
            }
            else
            {
                // An unknown URL, including one already unloaded by another fetcher, only logs a
                // warning.
                Debug.LogWarning(string.Format("abCache::UnloadWWW: {0}", url));
            }
        }
    }

    /// <summary>
    /// Handle on a shared abWWW. Several fetchers for one URL see the same progress, bundle and
    /// error.
    /// </summary>
    public sealed class abFetcher
    {
        abWWW _abWWW;
        bool _unloaded;

        public abFetcher(string url, int ver = -1, bool replace = false)
        {
            // create abWWW based on file or url, that is the question
            _abWWW = abCache.GetWWW(url, replace);
            _unloaded = false;
            // A ver other than -1 overwrites the version on the shared download, which affects
            // every fetcher of that URL. It takes effect only if the request has not started yet.
            if (ver != -1)
                _abWWW.version = ver;
        }

        public abFetcherProgressEnum progressType { get { return _abWWW.progressType; } }

        public float progress { get { return _abWWW.progress; } }

        public string url { get { return _abWWW.url; } }

        public string error { get { return _abWWW.error; } }

        /// <summary>
        /// True whenever no error has been recorded, which includes a download that has not
        /// finished.
        /// </summary>
        public bool usable { get { return _abWWW.error == string.Empty; } }

        // returns null if failed to load
        public AssetBundle assetBundle { get { return _abWWW.assetBundle; } }

        public string abFile { get { return _abWWW.abFile; } }

        public bool IsReady { get { return _abWWW.IsReady; } }

        public bool IsDone()
        {
            return _abWWW.doProgress();
        }

        public byte[] GetBundleByte()
        {
            return _abWWW.byteAssetBundle;
        }

        /// <summary>
        /// Unloads the shared download and removes it from the cache, so other fetchers for the
        /// same URL still hold an emptied abWWW. _unloaded only stops this fetcher from unloading
        /// twice.
        /// </summary>
        public void unload()
        {
            if (!_unloaded)
            {
                abCache.UnloadWWW(url);
                _unloaded = true;
            }
            else
            {
                Debug.LogWarning(string.Format("abFetcher::unload: {0} is unloaded!", url));
            }
        }
    }

    public static void onApplicationQuit()
    {
    }
}


/// <summary>
/// Holds the abCache entry count, which abCache writes on each addition and removal.
/// </summary>
public static class UjAbWatch
{
    public static int abCacheCount = 0;
}
