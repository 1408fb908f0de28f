/*
 * Loads a font from an asset bundle, caches it by path and makes it the current TrueTypeFont,
 * calling the handler when done whether or not the load worked. It also pushes a font into the
 * static font fields of UILabel and UIPopupList, and clears font references on the prefabs in a
 * directory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FontMgr 
{
    public const string UNITY_PREFAB_EXTANTION_NAME = ".prefab";

    /// <summary>
    /// Fonts by bundle path, filled only by successful loads.
    /// </summary>
    static Dictionary<string, UnityEngine.Font> _fontPool = new Dictionary<string, UnityEngine.Font>();

    static Font _trueTypeFont = null;
    public static Font TrueTypeFont
    {
        get 
        {
            return _trueTypeFont; 
        }
       
        set { _trueTypeFont = value; }
    }

    public delegate void loadHandler();

    public static void LoadFont(string fontPath, loadHandler handler)
    {
        // A cached font is applied and the handler called synchronously, before LoadFont returns;
        // otherwise the handler runs in a later frame.
        if (_fontPool.ContainsKey(fontPath))
        {
            TrueTypeFont = _fontPool[fontPath];
            handler();
            return;
        }
        Main.Instance.StartCoroutine(loadFontProc(fontPath, handler));
    }

    static IEnumerator loadFontProc(string fontPath, loadHandler handler)
    {
        UjAb.abFetcher fontFetcher = new UjAb.abFetcher(fontPath, -1, false);

        // Polls once per frame. Every exit path calls the handler, and on failure TrueTypeFont
        // keeps its previous value.
        while (true)
        {
            if (fontFetcher.IsReady && fontFetcher.usable)
            {
                AssetBundle ab = fontFetcher.assetBundle;
                Font tmpTTF = null;
                // With a null bundle it logs, waits one frame, then falls into the null-font
                // branch, which calls the handler, unloads and stops.
                if (ab == null)
                {
                    Debug.LogError(string.Format("Fail to Load {0}", fontPath) + "ab is null!");
                    yield return 1;
                }
                else
                    tmpTTF = ab.LoadAll()[0] as Font;

                if (tmpTTF == null)
                {
                    Debug.LogError(string.Format("Fail to Load {0}", fontPath) + " Font [" + LanguageMgr.instance.getLanguageFont(null) + "] is null!");
                    handler();
                    fontFetcher.unload();
                    break;
                }

                _fontPool.Add(fontPath, tmpTTF);
                TrueTypeFont = tmpTTF;
                handler();
                fontFetcher.unload();
                break;
            }
            else if (!string.IsNullOrEmpty(fontFetcher.error))
            {
                Debug.LogError("load font fail , path=" + fontPath);
                handler();
                break;
            }
            else
            {
                yield return 1;
            }
        }
    }

    public static void ApplyNewTrueTypeFont(Font newFont)
    {
        // Null is ignored, so the previous font stays bound.
        if (newFont == null)
        {
            return;
        }
        //綁定自動字體
        UILabel.newTrueTypeFont = newFont;

        UIPopupList.newTrueTypeFont = newFont;
    }

    public static void RemoveFontRelation(string strDir)
    {
        //解除所有gui之關聯Ref
        System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(strDir);
        // Only the top level of strDir is searched. Each full path is turned into a project path
        // for the editor-only Resources.LoadAssetAtPath, and inactive children are included.
        System.IO.FileInfo[] f = dir.GetFiles("*" + UNITY_PREFAB_EXTANTION_NAME);
        string fp = string.Empty;

        for (int i = 0; i < f.Length; i++)
        {
            fp = f[i].FullName;
            fp = BuildAssetStr.GetTargetLocalPath(fp);

            GameObject target = Resources.LoadAssetAtPath(fp, typeof(GameObject)) as GameObject;
            if (target == null)
            {
                Debug.LogError("Gui Relation Remove err : " + fp);
                continue;
            }
            else
            {
                UILabel[] arrLB = target.GetComponentsInChildren<UILabel>(true);
                foreach (UILabel lb in arrLB)
                {
                    lb.trueTypeFont = null;
                }
                UIPopupList[] arrPPL = target.GetComponentsInChildren<UIPopupList>(true);
                foreach (UIPopupList ppl in arrPPL)
                {
                    ppl.trueTypeFont = null;
                }
            }
        }
    }
}
