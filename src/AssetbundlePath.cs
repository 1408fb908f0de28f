/*
 * Builds the URLs and folder paths that asset bundles are loaded from. Most paths are PatchHost
 * plus a fixed subfolder. PatchHost reads the cached RemoteBundleUrl, so the first read of any of
 * these paths fixes the base from UjApplicationSetting for the rest of the run. OriginalPatchHost
 * picks differently: a local file URL in the editor, otherwise the host set through PatchHost.
 */
using UnityEngine;

public class AssetbundlePath 
{    
    private static string _default_patchHost = "http://patch-host.example/up1/patch/studio/ab/";
    private static string _realPatchHost = string.Empty;
    private static string _patchHost = string.Empty;
    private static string _localBundleUrl = string.Empty;
    private static string _remoteBundleUrl = string.Empty;

    /// <summary>
    /// The setter does not change what the getter returns. The value goes to _realPatchHost, which
    /// only OriginalPatchHost reads.
    /// </summary>
    public static string PatchHost
	{
	    get { return RemoteBundleUrl;}
        set { _realPatchHost = value; }
	}

    public static string RemoteBundleUrl
    {
	    get 
        {
            // Built on first read and then cached, so a later change to
            // UjApplicationSetting.PatchHost is not seen. The value is rebuilt only while the
            // joined result is still empty.
            if (_remoteBundleUrl == string.Empty)            
                _remoteBundleUrl = UjApplicationSetting.PatchHost + UjApplicationSetting.GetAssetBundlePlatformPath(Application.platform);


            return _remoteBundleUrl;  
        }
    }

    public static string OriginalPatchHost
    {
        get 
        {
            // Outside the editor, an empty value set through PatchHost falls back to the default
            // host.
            if (UjApplicationSetting.isEditor)
                return "file://" + Application.dataPath + "/_AssetBundles/";
            else
                return _realPatchHost.Length>0?_realPatchHost:_default_patchHost;
        }
    }
    public static string avatarMenu
    {
        get { return PatchHost + "avatar/"; }
    }
    public static string leadMenu
    {
        get{return PatchHost + "lead/"; }
    }

    public static string npcMenu
    {
        get { return PatchHost + "npc/"; }
    }  

    public static string designMenu
    {
	    get { return PatchHost + "design/"; }
    }   

    // 合并后的json结构

    public static string designJsonPack
    {
	    get { return designMenu + "json_pack/"; }
    }

    // Excel
    public static string designAsset
    {
        get { return "Assets/_design/xls_pack/"; }
    }

    public static string designXls
    {
        get { return designMenu + "xls_output/"; }
    }    

    // 经过打包的xml文件
    public static string designPack
    {
        get { return designMenu + "xls_pack/"; }
    }    

    public static string aniDesignMenu
    {
        get { return designMenu + "animation/"; }
    }

    public static string campBackGroundTex
    {
        get { return PatchHost + "model/scenario/"; }
    }

    public static string ScenePath
    {
        get
        {
            // In the editor this is a project-relative folder rather than a URL. By contrast,
            // scenePath below always uses the remote base.
            if (UjApplicationSetting.isEditor)
               return "Assets/_scenes/";
            else
               return PatchHost + "scene/";
        }
    }

    public static string guiPath
    {
        get { return PatchHost + UjApplicationSetting.DefaultNguiPath; }
    }

    public static string skinsPath
    {
        get { return PatchHost + "gui/skins/"; }
    }

    public static string fontsPath
    {
        get { return PatchHost + "gui/fonts/"; }
    }

    public static string scenePath
    {
        get { return PatchHost + "scene/"; }
    }

    public static string audioPath
    {
        get { return PatchHost + "audio/"; }
    }  
}
