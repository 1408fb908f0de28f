#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public static class BuildAssetStr
{
    public const string AssetBundleData = ".abd";
    public const string AssetBundleInfo = ".abi";
    public const string AssetBundleLog = ".log.txt";

    public const string UNITY_PREFAB_EXTANTION_NAME = ".prefab";

    public static string BuildAssetOutputPath
    {
        get
        {
            return Application.dataPath + "/_AssetBundles/" + UjApplicationSetting.GetAssetBundlePlatformPath(Application.platform);
        }
    }

    public static string DesginOutPath = BuildAssetOutputPath + "design/";
    public static string AvatarOutPath = BuildAssetOutputPath + "avatar/";
    public static string GuiOutPath = BuildAssetOutputPath + "gui/";
    public static string SceneOutPath = BuildAssetOutputPath + "scene/";
    public static string TempOutPath = BuildAssetOutputPath + "temp/";
    public static string AudioOutPath = BuildAssetOutputPath + "audio/";
    public static string BuildingOutPath = BuildAssetOutputPath + "model/building/";

    public static string COMMON_ATLAS_NAME = "Common";

    public static string GetBundleOutputPath(string strSub)
    {
        string path= string.Empty;
        path = BuildAssetOutputPath + strSub;
        return path;
    }

    //返回资源在工程中的相对目录。
    public static string  GetTargetLocalPath(string path)
    {
        return path.Substring(path.IndexOf("Assets"));
    }

}
