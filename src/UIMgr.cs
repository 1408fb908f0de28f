/*
 * Loads NGUI panel prefabs from asset bundles for WndBase windows and keeps them in PanelPool. A
 * request for a pooled panel is answered at once; otherwise a PanelFetcher is queued in DLList,
 * and a poller registered as "UIDownloading" works through the queue from the front, calling
 * DoCreate_End with the loaded prefab or null. Before each load, CheckToReleaseUI destroys hidden,
 * loaded windows not on the current process's keep list once the pool reaches
 * UjApplicationSetting.MaxPanelNumber.
 */
using UnityEngine;
using System.Collections;
using EldaTor;
using System.Collections.Generic;
using System;

public class UIMgr
{
    /// <summary>
    /// A pooled panel: the prefab loaded from the bundle, not an instance of it, and the window it
    /// was last handed to.
    /// </summary>
    public class Panel
    {
        public WndBase WndClass; 
        public UnityEngine.Object Panelobj;
        public Panel(UnityEngine.Object obj, WndBase wnd)
        {
            Panelobj = obj;
            WndClass = wnd;
        }
    }

    /// <summary>
    /// A queued panel download: the expanded path, its bundle fetcher, and the window and hide flag
    /// to pass to DoCreate_End.
    /// </summary>
    public class PanelFetcher
    {
        public string panelname;
        public UjAb.abFetcher fetcher;
        public WndBase WndClass;
        public bool hide;
        public PanelFetcher(string name, bool h, UjAb.abFetcher pfetcher, WndBase Wnd)
        {
            panelname = name;
            fetcher = pfetcher;
            WndClass = Wnd;
            hide = h;
        }
    }
    
    // 單一實例變數
    private class Soloist
    {
        internal static readonly UIMgr instance = new UIMgr();
    }
    // 取用單一實例
    public static UIMgr Instance
    {
        get
        {
            return Soloist.instance;
        }
    }


    private UjAb.abFetcher PublicFetcher;
    private UjAb.abFetcher FontFetcher;

    public List<Panel> PanelPool = new List<Panel>();
    private List<PanelFetcher> DLList;
    private string _nowDLPanelName;

    // 以procID當Key的UI白名單
    public Dictionary<eProcID, List<string>> _ui_sustained_list = new Dictionary<eProcID, List<string>>();
    // 以UI名稱當Key的UI回呼Queue
    public Dictionary<string, System.Collections.Queue> DicWndCBackQueue = new Dictionary<string, System.Collections.Queue>();
    
    /// <summary>
    /// 如果true，表示正在顯示轉圈圈畫面
    /// </summary>
    private bool IsLoadingBlock;
    private bool _flag_loaded_ui_manage_config = false; // 完成讀取文件設定
    /// <summary>
    /// Number of windows destroyed by CheckToReleaseUI.
    /// </summary>
    public int DeleCount;
    private AssetBundleRequest NguiRequest;

    public UIMgr()
    {
        PanelPool = new List<Panel>();
        DLList = new List<PanelFetcher>();
    }

    public bool DLFinish
    {
        get { return DLList.Count == 0; }
    }


    public int DLListCount
    {
        get { return DLList.Count; }
    }

    public string NowDLPanelName
    {
        get { return _nowDLPanelName; }
    }


    /// <summary>
    /// 清理記憶體
    /// </summary>
    public void CheckToReleaseUI()
    {
        // only check once.
        if (!_flag_loaded_ui_manage_config)
        {
            _flag_loaded_ui_manage_config = true;
        }

        // 超出界面上限值就關閉一些UI
        int maxPanelNumber = UjApplicationSetting.MaxPanelNumber;
        // Example: with a maximum of 10 and 12 pooled panels, up to 2 are destroyed; with exactly
        // 10, totalRemove is 0 and nothing happens. Scanning starts at index 0, and
        // WndPanelManager moves reused panels to the end, so the least recently requested panels
        // are tried first.
        if (PanelPool.Count >= maxPanelNumber)
        {
            int totalRemove = PanelPool.Count - maxPanelNumber;
            int index = 0;
            while (index < PanelPool.Count && totalRemove > 0)
            {
                if(PanelPool[index].WndClass == null)
                {
                    index++;
                    continue;
                }
                // A candidate must be hidden and fully loaded. With no keep list for the current
                // process any candidate goes; otherwise only panels whose name is not on the list.
                if (!PanelPool[index].WndClass.visible && PanelPool[index].WndClass.createstate == (int)createstat.LOADEND)
                {
                    if (!_ui_sustained_list.ContainsKey(MainBaseBehaviour.procMgr.curProcID))
                    {
                        DeleCount++;
                        // Destroy is called on the window; this loop does not remove the panel
                        // from PanelPool.
                        PanelPool[index].WndClass.Destroy();
                        totalRemove--;
                    }
                    else if (!_ui_sustained_list[MainBaseBehaviour.procMgr.curProcID].Contains(PanelPool[index].Panelobj.name))
                    {
                        DeleCount++;
                        PanelPool[index].WndClass.Destroy();
                        totalRemove--;
                    }
                }

                if (totalRemove <= 0)
                    break;
                else
                    index++;
            }
        }
    }

    /// <summary>
    /// Assumes DLList is not empty, which holds while the poller is registered, since it
    /// unregisters when the list empties. Only the front entry is checked, so later entries wait
    /// even if their bundles are done.
    /// </summary>
    void IK_WaitDownloadPanel(System.Object args)
    {
        if (DLList[0].fetcher.IsDone())
        {
            if (DLList[0].fetcher.assetBundle == null)
            {
                Debug.LogWarning(string.Format("AssetCacher::AddFetcherToCache: {0}, assetBundle is null.", DLList[0].fetcher.abFile));
                // End callback
                if (DLList[0].WndClass != null)
                    DLList[0].WndClass.DoCreate_End(null, DLList[0].hide);
                DLList.RemoveAt(0);
            }
            else
            {
                // Runs before the new panel is added, so the count does not include it.
                CheckToReleaseUI();
                // The asset inside the bundle is named after the last path segment.
                string ans = GetABName(DLList[0].panelname);
                _nowDLPanelName = ans;
                GameObject go = DLList[0].fetcher.assetBundle.Load(ans, typeof(GameObject)) as GameObject;
                if (go == null)
                {
                    Debug.LogError("go is null!");
                    DLList[0].fetcher.unload();
                    if (DLList[0].WndClass != null)
                        DLList[0].WndClass.DoCreate_End(null, DLList[0].hide);
                    DLList.RemoveAt(0);
                }
                else
                {
                    NguiRequest = null;
                    // The panel is pooled before the bundle is unloaded and the window called
                    // back.
                    PanelPool.Add(new Panel(go, DLList[0].WndClass));

                    DLList[0].fetcher.unload();
                    if (DLList[0].WndClass != null)
                        DLList[0].WndClass.DoCreate_End(go, DLList[0].hide);
                    DLList.RemoveAt(0);
                }
            }

            // The poller stops once the queue is empty.
            if (DLList.Count <= 0)
            {
                Main.Instance.IkUnRegInvoke("UIDownloading");
                IsLoadingBlock = false;
                UjUtils.MemFree(UjUtils.eMemFree.IfDLFinish);
            }
        }
    }

    public void AddUIPanel(string objName, bool hide, WndBase WndClass)
    {
        WndPanelManager(objName, hide, WndClass);
    }

    public void inst()
    {
        UnityEngine.Object.Instantiate(PanelPool[0].Panelobj);
    }
    /// <summary>
    /// Example: with DefaultNguiPath "ngui", "ShopWnd" becomes "ngui/gui_prefabs/ShopWnd", while a
    /// name that already contains the path is used as is.
    /// </summary>
    void WndPanelManager(string objName, bool hide, WndBase WndClass)
    {
        string nPath = string.Empty;
        if (!objName.Contains(UjApplicationSetting.DefaultNguiPath))
        {
            nPath = UjApplicationSetting.DefaultNguiPath + "/gui_prefabs/" + objName;

        }
        else
            nPath = objName;

        // A queued panel is not queued twice. A queued entry without a window adopts this one and
        // its hide flag; otherwise the request is dropped with a warning.
        foreach (var v in DLList)
        {
            if (v.panelname.Equals(nPath))
            {
                if (v.WndClass == null)
                {
                    v.WndClass = WndClass;
                    v.hide = hide;
                }
                else
                {
                    Debug.LogWarning(string.Format("{0} is already in DLList", v.panelname));
                }
                
                return;
            }
        }

            // The pool is searched by prefab name against objName as given, not the expanded path;
            // loaded prefabs carry the bare asset name.
            var panel = PanelPool != null && PanelPool.Count > 0
                ? PanelPool.Find(pl =>
                {
                    if (pl.Panelobj != null)
                        return pl.Panelobj.name.Equals(objName);
                    else
                        return false;
                })
                : null;

            if (panel != null)
            {
                // Moving the hit to the end keeps PanelPool in least recently requested order for
                // CheckToReleaseUI.
                PanelPool.Remove(panel);
                PanelPool.Add(panel);

                if (panel.WndClass != WndClass)
                {
                    panel.WndClass = WndClass;
                }

                // A pool hit is answered synchronously, with no download.
                WndClass.DoCreate_End((GameObject)panel.Panelobj, hide);
            }
            else
            {
                string url = string.Empty;

                if (!objName.Contains(UjApplicationSetting.DefaultNguiPath))
                {
                    objName = UjApplicationSetting.DefaultNguiPath + "/gui_prefabs/" + objName;
                }

                url = AssetbundlePath.PatchHost + objName;
                // The bundle URL is PatchHost followed by the expanded panel path.
                DLList.Add(new PanelFetcher(objName, hide, new UjAb.abFetcher(url, -1, false), WndClass));

                if (!Main.Instance.IkContain("UIDownloading"))
                    Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(
                            "UIDownloading",
                            0.01f,
                            IK_WaitDownloadPanel));
            }
    }

    /// <summary>
    /// "/" is used if present anywhere, else "\\". "ngui/gui_prefabs/ShopWnd" gives "ShopWnd", and
    /// "a/b\\c" gives "b\\c". With no separator, LastIndexOf returns -1 and the whole name comes
    /// back.
    /// </summary>
    public string GetABName(string name)
    {
        string ans = string.Empty;
        string separator = string.Empty;
        int lastSeparatorIndex = 0;
        if (name.Contains("/"))
            separator = "/";
        else
            separator = "\\";
        lastSeparatorIndex = name.LastIndexOf(separator);
        ans = name.Substring(lastSeparatorIndex + 1);

        return ans;
    }
}
