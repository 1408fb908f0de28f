/*
 * Resolves NGUI atlases for UISprites, either by loading prefabs straight from the project's
 * Assets folder or by downloading asset bundles from AssetbundlePath.PatchHost. A bundle request
 * puts the sprite in an AtlasFetcher keyed by the atlas's short name and records the sprite's
 * instance ID in registSprite. A polled callback then watches one pending fetcher at a time,
 * registers the atlases it loads in atlasMap, and hands each waiting sprite to
 * AtlasMgr.DownLoadReply. GetAtlas resolves a sprite or atlas name through _spriteMapAtlas and
 * atlasMap, and falls back to the textureNotFound atlas for failed downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static UjAb;
using EldaTor;
using UnityEngine;

/// <summary>
/// DownLoadAtlas => AtlasFetcherMgr => AtlasMgr => UISprite(Texture、spritename)
/// </summary>
public class AtlasFetcherMgr {

	/// <summary>
	/// Container for instantiated atlases. If no object named "_AtlasMgr" exists, it is created
	/// inactive, and it is kept across scene loads.
	/// </summary>
	private GameObject _parentObj;
	public List<string> loadingSprite;
	/// <summary>
	/// Loaded atlases by name. GetAtlas and GetAtlasByName treat an entry whose material texture is
	/// null (after RemoveAtlas) as absent, but the entry still stops FetchAtlas from re-adding that
	/// name.
	/// </summary>
	private Dictionary<string,UIAtlas> atlasMap = new Dictionary<string, UIAtlas>();
    /// <summary>
    /// Maps a sprite name to an atlas name. It is filled only from atlases holding more than one
    /// sprite, and the first atlas to list a sprite name keeps it.
    /// </summary>
    private Dictionary<string, string> _spriteMapAtlas = new Dictionary<string, string>();
    /// <summary>
    /// One waiting UISprite plus an inactive helper GameObject with its own UISprite, placed beside
    /// it under the same parent; Destory removes the helper.
    /// </summary>
    private class AssignSpriteAtlas
    {
        /// <summary>
        /// resetData clears the sprite's atlas and name, so it shows nothing until the reply
        /// arrives. The sprite must have a parent transform: the helper is parented there, and the
        /// parent's name is kept for the warning in SetAtlas.
        /// </summary>
        public AssignSpriteAtlas(UISprite sprite, bool resetData = true)
        {
            _sprite = sprite;
            if (resetData)
            {
                _sprite.atlas = null;
                _sprite.spriteName = string.Empty;
            }

            _tmpObj.transform.parent = _sprite.transform.parent;
            _tmpObj.transform.localScale = new Vector3(64, 64); 
            _tmpObj.transform.localPosition = _sprite.transform.localPosition;
            _tmpObj.layer = _sprite.gameObject.layer;
            _tmpObj.AddComponent<UISprite>();
            _tmpObj.SetActive(false);

            name = sprite.transform.parent.name;
        }

        /// <summary>
        /// Unity's overloaded == makes a destroyed sprite compare equal to null, so a sprite
        /// destroyed while waiting only logs a warning and returns false. With finish true the
        /// sprite goes to AtlasMgr, and true tells the caller it may unregister it. With finish
        /// false only the destroyed check runs.
        /// </summary>
        public bool SetAtlas(bool finish, string fileName)
        {
            if (_sprite == null)
            {
               Debug.LogWarning(string.Format("the sprite({0}) is destroyed",name));
               return false;
            }

            if(finish)
            {
                AtlasMgr.Instance.DownLoadReply(_sprite,fileName);
                return true;
            }

            return false;
        }

        public void Destory()
        {
            if (_tmpObj != null)
            {
                UnityEngine.Object.Destroy(_tmpObj);
            }
            if (_sprite != null)
            {
                _sprite = null;
            }

            name = string.Empty;
        }

        ~AssignSpriteAtlas()
        {
        }

        private UISprite _sprite;
        /// <summary>
        /// The field initializer creates the helper before the constructor body runs, so each
        /// instance owns exactly one helper object.
        /// </summary>
        private GameObject _tmpObj = new GameObject();
        private string name = string.Empty;
    }

    /// <summary>
    /// One pending bundle download and the sprites waiting on it, keyed by UISprite instance ID.
    /// </summary>
    class AtlasFetcher
    {
        public AtlasFetcher(string fileName)
        {
            // The URL is PatchHost followed by the full path passed in, while fetchingTex keys
            // this fetcher by the short name.
            _fetcher = new abFetcher(AssetbundlePath.PatchHost + fileName, -1, false);
        }

        /// <summary>
        /// Destroys the helper object of each waiting entry and drops the fetcher reference. It
        /// does not unload the bundle, so the success path calls unload first.
        /// </summary>
        public void Destory()
        {
            foreach(int key in Sprite.Keys)
            {
                Sprite[key].Destory();
            }
            Sprite.Clear();
            _fetcher = null;
        }

        public Dictionary<int, AssignSpriteAtlas> Sprite = new Dictionary<int, AssignSpriteAtlas>();
        public abFetcher fetcher
        {
            get { return _fetcher; }
        }

        ~AtlasFetcher()
        {
        }

        private abFetcher _fetcher;
    }

    /// <summary>
    /// Atlas keys whose download failed while the textureNotFound atlas was loaded; GetAtlas
    /// answers these with that fallback atlas.
    /// </summary>
    private HashSet<string> errorDownloadAtlas = new HashSet<string>();
    private Dictionary<string,AtlasFetcher> fetchingTex = new Dictionary<string, AtlasFetcher>();  //SpriteName = FileName         
    /// <summary>
    /// Lets a sprite be found in its fetcher when it is requested again or removed.
    /// </summary>
    private Dictionary<int, string> registSprite = new Dictionary<int, string>();    //instanceID, fileName
    /// <summary>
    /// Atlas name used as the fallback. It only takes effect once an atlas with this name is in
    /// atlasMap.
    /// </summary>
    public string textureNotFound = "IconGeneric_TextureNotFound";

    // 單一實例變數
    private class Soloist
    {
        /// <summary>
        /// The CLR runs this initializer once, on first access to Instance.
        /// </summary>
        internal static readonly AtlasFetcherMgr instance = new AtlasFetcherMgr();
    }

	// 取用單一實例
	public static AtlasFetcherMgr Instance
	{
		get {
			return Soloist.instance;
		}
	}

	/// <summary>
	/// A newly created container is deactivated, so atlas objects parented under it are inactive.
	/// An existing "_AtlasMgr" object keeps its own active state.
	/// </summary>
	public AtlasFetcherMgr ()
	{
		_parentObj = GameObject.Find("_AtlasMgr");
		if(_parentObj == null)
		{
			_parentObj = new GameObject("_AtlasMgr");
			_parentObj.SetActive(false);
		}

		if(_parentObj != null)
			UnityEngine.Object.DontDestroyOnLoad(_parentObj);
	}

    /// <summary>
    /// Same count as FetchingTexSize: the number of atlas bundles still pending.
    /// </summary>
    public int DownloadListSize
    {
        get
        {
            return fetchingTex.Count;
        }
    }


    public int FetchingTexSize {
        get { return fetchingTex.Count; }
    }

    /// <summary>
    /// spriteName may carry a path. For "ui/atlas/Icons", the key becomes "Icons" while the full
    /// path stays in path for the URL or asset lookup. With no "/", LastIndexOf gives -1 and the
    /// whole string is kept.
    /// </summary>
    public void DownLoadAtlas(UISprite uiSprite, string spriteName, bool setNullIsFail=true)
    {
        int index = spriteName.LastIndexOf("/");
        string path = spriteName;

        spriteName = spriteName.Substring(index + 1);

        if (UjApplicationSetting.isWebPlayer || 
            UjApplicationSetting.IsLoadFromAssetBundle || 
            UjApplicationSetting.isAndroid ||
            UjApplicationSetting.isIPHONE)
        {
            AssignSpriteAtlas tmpSpriteAtlas = null;
            // A sprite already waiting is moved, not duplicated. Its entry is taken out of its old
            // fetcher and reused, which keeps its helper object and skips the reset. This also
            // keeps the Add below from failing on a duplicate instance ID.
            if (registSprite.ContainsKey(uiSprite.GetInstanceID()))
            {
                string fileName = registSprite[uiSprite.GetInstanceID()];
                tmpSpriteAtlas = fetchingTex[fileName].Sprite[uiSprite.GetInstanceID()];
                fetchingTex[fileName].Sprite.Remove(uiSprite.GetInstanceID());
            }
            else
            {
                tmpSpriteAtlas = new AssignSpriteAtlas(uiSprite,setNullIsFail);
            }

            // 收集需要下載的prefab
            if(!fetchingTex.ContainsKey(spriteName))
            {
                AtlasFetcher tmpAF = new AtlasFetcher(path);
                // Sprites asking for the same atlas share this one fetcher, and all of them are
                // answered when it finishes.
                fetchingTex.Add(spriteName, tmpAF);
            }

            fetchingTex[spriteName].Sprite.Add(uiSprite.GetInstanceID(),tmpSpriteAtlas);
            // Replaces any earlier registration, so the sprite points only at the fetcher it was
            // just added to.
            RegistSprite(uiSprite.GetInstanceID(), spriteName);


            // Start Coroutine
            if (!Main.Instance.IkContain("AtlasFetcherMgr"))
            {
                // The poller is registered once under "AtlasFetcherMgr" and unregisters itself
                // when nothing is left to fetch.
                Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(
                        "AtlasFetcherMgr",
                        0.001f,
                        IK_WaitDownloadAtlas));
            }
        }
        else if (UjApplicationSetting.isEditor)
        {
            // Editor path: the prefab loads synchronously and the reply is sent right away, even
            // when the load failed.
            string targetPath = string.Format("Assets/{0}.prefab", path);
            UnityEngine.Object target = Resources.LoadAssetAtPath(targetPath, typeof(GameObject)) as GameObject;

            if (target != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(target) as GameObject;
                // An atlas already in atlasMap is not replaced.
                if (!atlasMap.ContainsKey(spriteName))
                {
                    UIAtlas atlas = go.GetComponent<UIAtlas>();
                    if (atlas != null)
                    {
                        // Setting the clone's name to the prefab name stores it without the
                        // "(Clone)" suffix that Instantiate adds.
                        atlas.name = target.name;
                        FetchAtlas(atlas.name, atlas);
                    }
                }
            }
            else
                Debug.LogWarning("can't find Atlas, spriteName="+spriteName);

            AtlasMgr.Instance.DownLoadReply(uiSprite, spriteName);
        }
    }

	/// <summary>
	/// Preloads an atlas with no sprite waiting. On bundle platforms it polls every 0.05 seconds,
	/// against 0.001 in the sprite overload; every other platform loads from the NGUI
	/// single_atlases folder.
	/// </summary>
	public void DownLoadAtlas(string spriteName)
	{
        if (UjApplicationSetting.isWebPlayer || 
            UjApplicationSetting.IsLoadFromAssetBundle || 
            UjApplicationSetting.isAndroid ||
            UjApplicationSetting.isIPHONE)
		{
			if(!fetchingTex.ContainsKey(spriteName))
            {
                AtlasFetcher tmpAF = new AtlasFetcher(spriteName);
                fetchingTex.Add(spriteName, tmpAF);
            }

			// Start Coroutine
			if (!Main.Instance.IkContain("AtlasFetcherMgr"))
				Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(
						"AtlasFetcherMgr",
						0.05f,
						IK_WaitDownloadAtlas));
		}
		else
		{
			string targetPath = string.Format("Assets/{0}/atlases/single_atlases/{1}.prefab", gDefines.NguiPath, spriteName);
			GameObject target = Resources.LoadAssetAtPath(targetPath, typeof(GameObject)) as GameObject;
            
			if (target != null)
			{
				GameObject go = UnityEngine.Object.Instantiate(target) as GameObject;
				UIAtlas atlas = go.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    atlas.name = target.name;
					FetchAtlas(atlas.name, atlas);
                }
			}
		}
	}

	/// <summary>
	/// Example: if "Sword" is mapped to atlas "Items", GetAtlas("Sword") returns the "Items" atlas,
	/// while an unmapped name is looked up as an atlas name. A name in errorDownloadAtlas returns
	/// the textureNotFound atlas, which is null if that atlas is not loaded.
	/// </summary>
	public UIAtlas GetAtlas(string spriteName)
	{
        string finalAtlasName = string.Empty;
        if (_spriteMapAtlas.ContainsKey(spriteName))
        {
            finalAtlasName = _spriteMapAtlas[spriteName];
        }
        else
            finalAtlasName = spriteName;

        if (errorDownloadAtlas.Contains(finalAtlasName))
            return GetAtlasByName(Instance.textureNotFound);

        if (atlasMap.ContainsKey(finalAtlasName)
            && atlasMap[finalAtlasName].spriteMaterial.mainTexture != null)
        {
            return atlasMap[finalAtlasName];
        }
        return null;
	}
	public UIAtlas GetAtlasByName(string atlasName)
	{
		if(atlasMap.ContainsKey(atlasName) && atlasMap[atlasName].spriteMaterial.mainTexture != null)
			return atlasMap[atlasName];
		return null;
	}

	/// <summary>
	/// The first atlas registered under a name wins. A later call with the same name leaves the
	/// passed atlas unparented and unrecorded.
	/// </summary>
	public void FetchAtlas(string atlasName, UIAtlas atlas)
	{
		if(!atlasMap.ContainsKey(atlasName))
		{
			atlas.gameObject.transform.parent = _parentObj.transform;	
			atlasMap.Add(atlasName, atlas);

            // An atlas with a single sprite can be found only by its atlas name.
            if (atlas.spriteList.Count > 1)
            {
                List<string> spriteNames = atlas.GetListOfSprites();
                foreach (string s in spriteNames)
                {
                    if (!_spriteMapAtlas.ContainsKey(s))
                    {
                        _spriteMapAtlas.Add(s, atlasName);
                    }
                }

            }
		}
	}

	/// <summary>
	/// Destroys the sprite's helper object and forgets the sprite, so the poller never replies to
	/// it. The fetcher stays queued even if no sprites are left in it.
	/// </summary>
	public void RemoveRegistSprite(int objID)
	{
		if(registSprite.ContainsKey(objID))
		{
			string fileName = registSprite[objID];
			fetchingTex[fileName].Sprite[objID].Destory();
			fetchingTex[fileName].Sprite.Remove(objID);
			registSprite.Remove(objID);
		}
	}

    private void RegistSprite(int objID,string fileName)
    {
        if (registSprite.ContainsKey(objID))
        {
            registSprite.Remove(objID);
        }

        registSprite.Add(objID, fileName);
    }

	/// <summary>
	/// The name must already be in atlasMap. The texture is unloaded and cleared but the entry
	/// stays, so lookups return null and FetchAtlas will not re-add the name.
	/// </summary>
	public void RemoveAtlas(string atlasName)
	{
        Resources.UnloadAsset( atlasMap[atlasName].spriteMaterial.mainTexture );
		atlasMap[atlasName].spriteMaterial.mainTexture = null;
	}

	/// <summary>
	/// Poller state. _bDownloadNext asks for a new fetcher to be picked, _AFdata holds the fetcher
	/// being watched, and _bDownloadComplit marks a tick that found the queue empty.
	/// </summary>
	private bool _bDownloadNext = true;
	private KeyValuePair<string, AtlasFetcher> _AFdata;
	private bool _bDownloadComplit = false;

	/// <summary>
	/// Each tick watches one fetcher. On an error or an unusable bundle, the waiting sprites get
	/// the fallback atlas. On success, the bundle's atlases are registered and the sprites
	/// answered. While the download is still running, destroyed sprites are logged.
	/// </summary>
	private void IK_WaitDownloadAtlas(object args)
	{
		// A fresh enumerator each tick means the fetcher picked is whichever one the Dictionary
		// yields first.
		IEnumerator<KeyValuePair<string, AtlasFetcher>> enu = fetchingTex.GetEnumerator();
		if(_bDownloadNext)
		{
			// An empty queue only sets the completion flag; the poller is unregistered at the end
			// of this tick.
			if(!enu.MoveNext())
			{
				_bDownloadComplit = true;
			}
			else
			{ 
				_bDownloadNext = false;
				_AFdata = enu.Current;
			}
		}

        if(fetchingTex.Count <= 0)
        {
            // nothing to download
        }
        else if (!_AFdata.Value.fetcher.error.Equals(string.Empty))
        {
            // On a failed fetch, sprites are answered only if textureNotFound is loaded, and are
            // unregistered either way.
            _bDownloadNext = true;
            foreach (KeyValuePair<int, AssignSpriteAtlas> pair in fetchingTex[_AFdata.Key].Sprite)
            {
                if (atlasMap.ContainsKey(textureNotFound))
                {
                    // The key is recorded before the reply, so a GetAtlas call for it then returns
                    // the fallback atlas.
                    if (!errorDownloadAtlas.Contains(_AFdata.Key))
                    {
                        errorDownloadAtlas.Add(_AFdata.Key);
                    }

                    pair.Value.SetAtlas(true, _AFdata.Key);
                }

                registSprite.Remove(pair.Key);
            }

            // Destory runs before removal so the helper objects are destroyed.
            fetchingTex[_AFdata.Key].Destory();
            fetchingTex[_AFdata.Key] = null;
            fetchingTex.Remove(_AFdata.Key);
        }
        else if (_AFdata.Value.fetcher.IsDone())
		{
			_bDownloadNext = true;
			if(_AFdata.Value.fetcher.usable)
			{
                AssetBundle ab = _AFdata.Value.fetcher.assetBundle;
                UnityEngine.Object[] assets = ab.LoadAll();
                foreach(var o in assets)
                {
                    // The check uses the fetcher key, while FetchAtlas stores each atlas under its
                    // UIAtlas name. Once an atlas under the key is registered, the remaining
                    // assets are skipped.
                    if(!atlasMap.ContainsKey(_AFdata.Key))
                    {
                        GameObject prefab = o as GameObject;
                        if(prefab != null)
                        {
                            UIAtlas atlas = prefab.GetComponent<UIAtlas>();
                            if(atlas != null)
                            {
                                // The prefab from the bundle is cloned, and the clone, renamed to
                                // the asset name, is what gets registered.
                                GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                                go.name = o.name;
                                FetchAtlas(atlas.name, go.GetComponent<UIAtlas>());
                            }
                        }
                    }
                }

                foreach (KeyValuePair<int, AssignSpriteAtlas> pair in _AFdata.Value.Sprite)
                {
                    // A destroyed sprite returns false and keeps its registSprite entry.
                    if (pair.Value.SetAtlas(true, _AFdata.Key))
                    {
                        registSprite.Remove(pair.Key);
                    }
                }

                // Unloaded here because Destory only drops the fetcher reference.
                fetchingTex[_AFdata.Key].fetcher.unload();
                fetchingTex[_AFdata.Key].Destory();
                fetchingTex[_AFdata.Key] = null;
                fetchingTex.Remove(_AFdata.Key);
			}
			else
			{
				// An unusable bundle is handled the same way as a fetch error.
				foreach(KeyValuePair<int,AssignSpriteAtlas> pair in fetchingTex[_AFdata.Key].Sprite)
				{
                    if (atlasMap.ContainsKey(textureNotFound))
                    {
                        if (!errorDownloadAtlas.Contains(_AFdata.Key))
                        {
                            errorDownloadAtlas.Add(_AFdata.Key);
                        }

                        pair.Value.SetAtlas(true, _AFdata.Key);
                    }
                    registSprite.Remove(pair.Key);
				}

				fetchingTex[_AFdata.Key].Destory();
				fetchingTex[_AFdata.Key] = null;
				fetchingTex.Remove(_AFdata.Key);
			}
		}
		else
		{
			// The download is still running; this only logs a warning for each destroyed sprite,
			// on every tick.
			foreach(KeyValuePair<int,AssignSpriteAtlas> pair in _AFdata.Value.Sprite)
				pair.Value.SetAtlas(false, _AFdata.Key);
		}

		// After the queue drains, one more tick is needed. It finds nothing, sets the flag, and
		// unregisters here unless a new request has arrived.
		if(_bDownloadComplit)
		{
			_bDownloadNext = true;
			_bDownloadComplit = false;

            if (fetchingTex.Count < 1)
            {
                Main.Instance.IkUnRegInvoke("AtlasFetcherMgr");
            }
		}
	}
}
