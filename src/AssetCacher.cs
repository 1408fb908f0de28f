/*
 * Preloads a queue of asset bundles a few at a time and caches selected objects from them under
 * "sort/name" keys for later lookup. LoadPrerequisites copies the queued PreLoadAssets entries
 * into a new aPreFetcher. That prefetcher registers a repeating callback with Main, keeps up to
 * loadCount abFetcher downloads in flight, and hands finished bundles to AddFetcherToCache in list
 * order. It reports progress and completion back through LoadingPrerequisitesProgressHandler to
 * the caller's handler. AddFetcherToCache either expands a loader bundle into more queued entries
 * or passes each loaded object to addToCache, whose key rules FindObject and FindObjectInCache
 * read back.
 */
using UnityEngine;
using System.Collections.Generic;

using EldaTor;
using static EldaTor.NetLibBehaviour;
using static UjAb;

public static class AssetCacher
{    
    /// <summary>
    /// Sort tags that choose how AddFetcherToCache and addToCache treat a bundle; the same strings
    /// become the prefix of cache keys, so an audio clip named "hit" is stored under
    /// "audioCache/hit".
    /// </summary>
    public class CacheSort
    {
        public const string NguiFont = "SortFont";
        public const string NguiAtlas = "SortAtlas";
        public const string NguiPanel = "SortPanel";
        public const string Audio = "audioCache";
        public const string Scene = "sceneCache";
        
    }

    /// <summary>
    /// One queued bundle: its URL, its sort tag and its weight in the progress total. As a struct
    /// of these three fields it compares by value, so the prefetcher's Distinct call and its
    /// dictionary treat two entries with equal fields as the same entry.
    /// </summary>
    public struct aAssetSet
    {
        public string url;
        public string sort;
        public int loadWeight;
        
        public aAssetSet(string u, string s, int weight)
        {
            url = u;
            sort = s;
            loadWeight = weight;
        }
    }
    
    /// <summary>
    /// Entries wait here until the next LoadPrerequisites call copies them into a prefetcher and
    /// clears the list, so entries that a loader bundle adds during one load are only fetched by a
    /// later call.
    /// </summary>
    private static List<aAssetSet> PreLoadAssets = new List<aAssetSet>();
    /// <summary>
    /// Set when the latest load reports done; while true, LoadPrerequisites answers with done at
    /// once unless reset is passed.
    /// </summary>
    private static bool _done = false;
    public static bool done {
        get { return _done; }
    }
    
    /// <summary>
    /// Runs one batch of downloads from a callback polled by Main; the instance is kept alive by
    /// that registration and ends it by unregistering once every entry is cached.
    /// </summary>
    private class aPreFetcher
    {
        private const string InvokeKey = "AssetCacher/aPreFetcher/cbUntilDone";

        private aLoadPrerequisitesHandler _LoadPrerequisitesHandler;
        /// <summary>
        /// Sum of 100 * loadWeight over all entries; the divisor of the progress fraction.
        /// </summary>
        private float _progress_total_step;
        private float _progress_cur_step;
        private float _progress;

        private float _progress_async_total;
        private float _progress_async_cur;
        private float _progress_async;
        
        private System.DateTime _download_spend;
        private bool _done;
        /// <summary>
        /// Index of the next entry not yet given a fetcher; it only grows, and every entry below it
        /// has been dispatched.
        /// </summary>
        private int _curIdx;
        private List<aAssetSet> _loadContents;
        private aAssetSet _curAssetSet;

        private string _regInvokeName = string.Empty;

        /// <summary>
        /// Maximum number of downloads in flight; each tick the fill loop tops _fetchId up to this
        /// count.
        /// </summary>
        private int _loadCount = 1;

        /// <summary>
        /// In-flight fetchers keyed by entry; an entry leaves once its bundle has been cached,
        /// which frees a slot.
        /// </summary>
        private Dictionary<aAssetSet, abFetcher> _fetchId;        
        
        /// <summary>
        /// Entries already handed to AddFetcherToCache, so later ticks skip them.
        /// </summary>
        private List<aAssetSet> fetchFini = new List<aAssetSet>();

        /// <summary>
        /// Copies the entry list, registers the polling callback and sums the total: entries
        /// weighted 100 and 50 give 10000 + 5000 = 15000.
        /// </summary>
        public aPreFetcher(List<aAssetSet> assets, aLoadPrerequisitesHandler handler, int loadCount)
        {
            _fetchId = new Dictionary<aAssetSet, abFetcher>();
            _loadCount = loadCount;
            // Working on a copy lets LoadPrerequisites clear PreLoadAssets right after
            // construction; exact duplicate entries are dropped here.
            _loadContents = new List<aAssetSet>(System.Linq.Enumerable.Distinct(assets));
            _LoadPrerequisitesHandler = handler;

            // register invoke name
            _regInvokeName = InvokeKey + "_" + _ID;

            // The name is InvokeKey plus "_" and the static _ID, such as the "_1" suffix for the
            // first instance, so several prefetchers can be registered at once and each
            // unregisters only its own callback.
            Main.Instance.IkRegInvoke(new RegInvokeData(_regInvokeName, 0.05f, cbUntilDone));

            for (int i = 0; i < _loadContents.Count; ++i)
            {
                _progress_total_step += 100 * _loadContents[i].loadWeight;
            }
            // Incremented after use so the next instance gets a different invoke name.
            ++_ID;
        }

        private static int _ID = 1;

        /// <summary>
        /// Each tick fills free download slots, checks for completion, caches ready bundles in list
        /// order, then reports progress; nothing runs once _done is set.
        /// </summary>
        private void cbUntilDone(object args)
        {
            if (_done)
            {
                return;
            }

            bool preDone = false;
            // Starts new fetchers from _curIdx until the slots are full; preDone is set only when
            // a slot is free but the list has run out.
            if (_fetchId.Count < _loadCount)
            {
                for (int i = _fetchId.Count; i < _loadCount; ++i)
                {
                    if (_curIdx >= _loadContents.Count)
                    {
                        preDone = true;
                        break;
                    }
                    _fetchId.Add(_loadContents[_curIdx], new abFetcher(_loadContents[_curIdx].url));
                    ++_curIdx;
                }
            }

            // Finishing needs both an exhausted list and no fetcher in flight; the handler then
            // gets done exactly once and is dropped, and unregistering stops further ticks.
            if (preDone && _fetchId.Count == 0)
            {
                if (_LoadPrerequisitesHandler != null)
                {
                    _LoadPrerequisitesHandler(HandlerMsg.done, null, string.Empty);
                    _LoadPrerequisitesHandler = null;
                }

                Main.Instance.IkUnRegInvoke(_regInvokeName);
                _done = true;
                return;
            }

            abFetcher fetcherObj = null;
            // Finished entries are skipped, and the walk stops at the first entry that is not
            // dispatched or not ready, so bundles reach the cache strictly in list order even when
            // a later download completes first.
            foreach (var curAssetSet in _loadContents)
            {
                if (fetchFini.Contains(curAssetSet))//already load, skip it
                {
                    continue;
                }
                if (!_fetchId.ContainsKey(curAssetSet))//load later
                {
                    break;
                }

                fetcherObj = _fetchId[curAssetSet];

                if (!fetcherObj.IsReady) {
                    break;
                }
                if (fetcherObj.IsReady && !fetchFini.Contains(curAssetSet))
                { 
                    bool addOneOK = true;
                    AssetCacher.AddFetcherToCache(ref fetcherObj, curAssetSet.sort);

                    if (addOneOK)
                    {
                        // Counts every dispatched entry, not only cached ones: three entries of
                        // weight 100 with loadCount 2 give a total of 30000, and after the first
                        // bundle is cached _curIdx is 2, so progress is 20000 / 30000 ≈ 0.67.
                        _progress_cur_step = 0f;
                        for (int i = 0; i < _curIdx; ++i)
                        {
                            _progress_cur_step += 100 * _loadContents[i].loadWeight;
                        }

                        // Removing the entry from _fetchId frees a slot for the next tick's fill
                        // loop.
                        fetchFini.Add(curAssetSet);
                        _fetchId.Remove(curAssetSet);
                    }
                    else
                    {
                        _progress_cur_step = 0f;
                        for (int i = 0; i < _curIdx; ++i)
                        {
                            _progress_cur_step += 100 * _loadContents[i].loadWeight;
                        }

                        _progress_async = _progress_async_cur / _progress_async_total;
                        _progress_async = Mathf.Clamp(_progress_async, _progress_async, 1.0f);
                        _progress_cur_step += _progress_async * _loadContents[_curIdx].loadWeight * 90 + _loadContents[_curIdx].loadWeight * 10;
                    }

                    
                }
            }

            // The step value only changes when a bundle is cached, and the Clamp caps the fraction
            // at 1. An empty list finishes in the completion check before this line, so a zero
            // total is never divided.
            _progress = _progress_cur_step / _progress_total_step;
            _progress = Mathf.Clamp(_progress, _progress, 1.0f);            

            if (_LoadPrerequisitesHandler != null)
            {
                // The URL reported is that of the last fetcher the walk looked at, which may be
                // one still downloading.
                if (fetcherObj != null)
                {
                    _LoadPrerequisitesHandler(HandlerMsg.updateProgress, _progress, fetcherObj.url);
                }
                else
                {
                    _LoadPrerequisitesHandler(HandlerMsg.updateProgress, _progress, string.Empty);
                }
            }
        }
    }

    public enum HandlerMsg
    {
        updateProgress = 1,
        done = 2,
        error = 3
    }

    /// <summary>
    /// For updateProgress, data holds the progress fraction as a float; for done it is null.
    /// loadUrl is a fetcher URL or empty.
    /// </summary>
    public delegate void aLoadPrerequisitesHandler(HandlerMsg msg, object data, string loadUrl);

    /// <summary>
    /// Set while a load is running or finished; blocks a second concurrent call unless reset is
    /// passed.
    /// </summary>
    private static bool _init = false;
    /// <summary>
    /// Ensures the loader bundle is queued at most once per process.
    /// </summary>
    private static bool _loadNguiLoader = false;
    private static aLoadPrerequisitesHandler loadPrerequisitesHandler = null;
    private static int _loadId = 0; // only the latest load reports to the handler
    public static void LoadPrerequisites(aLoadPrerequisitesHandler handler, int loadCount)
    {
        LoadPrerequisites(handler, loadCount, false);
    }

    /// <summary>
    /// With reset, both flags are cleared and a new prefetcher starts even if an earlier one is
    /// still running. The older prefetcher keeps fetching and caching, but the _loadId check stops
    /// its messages from reaching the handler.
    /// </summary>
    public static void LoadPrerequisites(aLoadPrerequisitesHandler handler, int loadCount, bool reset)
    {
        if (reset) { _done = false; _init = false; }

        if (_done == true)
        {
            loadPrerequisitesHandler = handler;
            loadPrerequisitesHandler(HandlerMsg.done, null, string.Empty);
            return;
        }

        // A second call during a running load, without reset, only logs and returns, and its
        // handler is never called.
        if (_init)
        {
            DLog.Error("AssetCacher::LoadPrerequisites: ");
            return;
        }

        _init = true;
        loadPrerequisitesHandler = handler;

        if (!_loadNguiLoader)
        {
            // The loader bundle, with weight 100, is queued outside the editor, or in the editor
            // when loading from asset bundles is enabled.
            if (!UjApplicationSetting.isEditor || UjApplicationSetting.IsLoadFromAssetBundle)
            {
                string url = gDefines.NguiFilePart + "nguiLoader" + gDefines.NguiPath;
                PreLoadAssets.Add(new aAssetSet(url, "nguiLoader", 100));
                _loadNguiLoader = true;
            }
        }

        // The lambda captures this call's id, so only the newest prefetcher's messages are
        // forwarded.
        int loadId = ++_loadId;
        new aPreFetcher(PreLoadAssets, (msg, data, url) => { if (loadId == _loadId) LoadingPrerequisitesProgressHandler(msg, data, url); }, loadCount);
        // The prefetcher already holds its own copy; entries appended later by AddFetcherToCache
        // stay queued here for the next call.
        PreLoadAssets.Clear();
    }

    /// <summary>
    /// Records completion in _done before forwarding, then drops the caller's handler after done so
    /// it is not called again.
    /// </summary>
    private static void LoadingPrerequisitesProgressHandler(HandlerMsg msg, object data, string loadUrl)
    {
        if (msg == HandlerMsg.done) { _done = true; }
        else if (msg == HandlerMsg.updateProgress)
        {
        }

        if (loadPrerequisitesHandler != null)
        {
            loadPrerequisitesHandler(msg, data, loadUrl);

            if (msg == HandlerMsg.done && _done)
            {
                loadPrerequisitesHandler = null;
            }
        }
    }

    /// <summary>
    /// Shared cache keyed "sort/name"; the first object stored under a key is kept and later ones
    /// are refused.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> _cache = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Holds "type, key" pairs already warned about, so each duplicate is logged only once.
    /// </summary>
    private static HashSet<string> _duplicateWarningSet = new HashSet<string>();

    /// <summary>
    /// For a null bundle it only warns, yet the prefetcher still marks the entry finished. A loader
    /// bundle adds its font, atlas and panel URLs, each prefixed with NguiFilePart and weighted
    /// 100, to PreLoadAssets. Font and scene bundles cache nothing, and any other sort loads every
    /// object.
    /// </summary>
    public static void AddFetcherToCache(ref abFetcher fetcher, string sort)
    {
        if (fetcher.assetBundle == null)
        {
            DLog.Warn(string.Format("AssetCacher::AddFetcherToCache: {0}, assetBundle is null.", fetcher.abFile));
            return;
        }        

        bool isAll = true;
        if (sort.Equals("nguiLoader"))
        {
            UjAbNguiLoader nguiLoader = fetcher.assetBundle.Load("nguiLoader") as UjAbNguiLoader;
            if (nguiLoader != null)
            {
                foreach (string url in nguiLoader.fontLoadList)
                {
                    PreLoadAssets.Add(new aAssetSet(gDefines.NguiFilePart + url, CacheSort.NguiFont, 100));
                
                }
                foreach (string url in nguiLoader.atlasLoadList)
                {
                    PreLoadAssets.Add(new aAssetSet(gDefines.NguiFilePart + url, CacheSort.NguiAtlas, 100));
                }
                foreach (string url in nguiLoader.panelLoadList)
                {
                    PreLoadAssets.Add(new aAssetSet(gDefines.NguiFilePart + url, CacheSort.NguiPanel, 100));
                }
            }
            else
            {
                DLog.Error("aPreFetcher::AddFetcherToCache: nguiLoader is null! url=" + fetcher.url);
            }
            isAll = false;
        }
        else if (sort == CacheSort.NguiFont)
        {
            //uiFont just one(can not load all)
            isAll = false;
        }
        else if (sort == CacheSort.Scene)
        {
            //scene can not load all (must load with LoadLevel)
            isAll = false;
        }

        if (isAll)
        {
            UnityEngine.Object[] assets = fetcher.assetBundle.LoadAll();
            foreach (UnityEngine.Object obj in assets)
            {
                addToCache(obj, sort);
            }

            // If LoadAll already returned the main asset, its key is taken, so addToCache refuses
            // it and logs one duplicate warning.
            if (fetcher.assetBundle.mainAsset != null) {
                UnityEngine.Object mainAsset = fetcher.assetBundle.mainAsset;
                addToCache(mainAsset, sort);
            }
        }
    }

    /// <summary>
    /// Returns false only when the key is already in the cache; it returns true when nothing is
    /// stored as well, such as for unknown sorts.
    /// </summary>
    public static bool addToCache(UnityEngine.Object obj, string sort)
    {
        string key = string.Empty;

        if (sort.Equals(CacheSort.NguiAtlas))
        {
            // The exact type must be GameObject; a subclass of it would not match.
            if (obj.GetType() == typeof(GameObject))
            {
                GameObject go = obj as GameObject;
                UIAtlas uiAtlas = go.GetComponent<UIAtlas>();
                if (uiAtlas != null)
                {                    
                }
            }
        }
        else if (sort.Equals(CacheSort.NguiPanel))
        {
            if (obj.GetType() == typeof(GameObject))
            {
                GameObject go = obj as GameObject;
                UIPanel nguiPanel = go.GetComponent<UIPanel>();
                if (nguiPanel != null)
                {
                    // Only a GameObject with a UIPanel is stored, under "SortPanel/" plus the
                    // object's name.
                    key = string.Format("{0}/{1}", sort, obj.name);
                }
            }
        }
        else if (sort.Equals(CacheSort.Audio))
        {
            // Any object type is stored for the audio sort.
            key = string.Format("{0}/{1}", sort, obj.name);
        }
        else
        {
            // Other sorts only log the sort, type and name; nothing is stored.
            DLog.Warn(string.Format("{0}, {1}, {2}", sort, obj.GetType(), obj.name));
        }

        if (key.Length > 0)
        {
            if (_cache.ContainsKey(key))
            {
                string obj_key = string.Format("{0}, {1}", obj.GetType(), key);
                if (!_duplicateWarningSet.Contains(obj_key))
                {
                    _duplicateWarningSet.Add(obj_key);
                    string msg = string.Format("AssetCacher::addToCache: duplicate {0}", obj_key);
                    DLog.Warn(msg);
                }
                return false;
            }
            _cache.Add(key, obj);
        }

        return true;
    }

    /// <summary>
    /// On a cache miss it falls back to Resources.Load with objName alone, ignoring sort, which
    /// yields null when no such resource exists.
    /// </summary>
    public static UnityEngine.Object FindObject(string objName, string sort)
    {
        string key = string.Format("{0}/{1}", sort, objName);
        if (_cache.ContainsKey(key))
        {
            return _cache[key];
        }

        return Resources.Load(objName);
    }

    /// <summary>
    /// Reads the cache only and returns null on a miss, with no Resources fallback.
    /// </summary>
    public static UnityEngine.Object FindObjectInCache(string objName, string sort)
    {
        string key = string.Format("{0}/{1}", sort, objName);
        if (_cache.ContainsKey(key))
        {
            return _cache[key];
        }

        return null;
    }

    /// <summary>
    /// Returns the text after the last '/': "ui/fonts/main" gives "main". With no slash,
    /// LastIndexOf gives -1, so the whole string is returned.
    /// </summary>
    public static string getUrlName(string url) {
        if (url.Equals(string.Empty)) { return string.Empty; }
        return url.Substring(url.LastIndexOf("/") + 1, url.Length-url.LastIndexOf("/") - 1);
    }


}
