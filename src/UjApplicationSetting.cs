/*
 * Holds application-wide settings read from ProjSettingReader and exposes them as static read-only
 * properties. Each setting is stored in an anAttr or aPlayModeAttr wrapper whose constructor reads
 * its key once, when the class's static fields are first initialized; later reads return that
 * cached value. Integer flags become booleans only when they equal 1. The login, patch host and
 * version check URLs can be overridden at runtime through the public redirect fields. UiStyle is
 * parsed lazily on first access, and GetAssetBundlePlatformPath maps a RuntimePlatform to one of
 * the AbPathConsts directory names.
 */
using UnityEngine;

/// <summary>
/// GetAssetBundlePlatformPath returns one of these names with a trailing slash.
/// </summary>
public class AbPathConsts
{
	// 針對不同平台，ab所下載的平台目錄-0619
	public const string abPath_Web = "Web";
	public const string abPath_Android = "Android";
	public const string abPath_iOS = "iOS";
}

public class UjApplicationSetting
{
    public const string PROJECT_DCAT = "DCat";
    public const string PROJECT_UP2 = "UP2";
    public const string PROJECT_FA2 = "FA2";

    /// <summary>
    /// The arguments are section, key and fallback value, and they are passed to ProjSettingReader
    /// when the wrapper is constructed.
    /// </summary>
    static anAttr<string> _projectName = new anAttr<string>("UjApplicationSetting", "ProjectName", "新專案");
    static aPlayModeAttr _abBuildMode = new aPlayModeAttr("UjApplicationSetting", "BuildMode", "Web");
    static aPlayModeAttr _gamePlatform = new aPlayModeAttr("UjApplicationSetting", "GamePlatform", "Web");
    static anAttr<string> _defaultNguiPath = new anAttr<string>("UjApplicationSetting", "DefaultNguiPath", string.Empty);
    /// <summary>
    /// None means the UiStyle key has not been parsed yet.
    /// </summary>
    static UiStyle _uiStyle = UiStyle.None;
    /// <summary>
    /// Unlike the other settings, this key lives in the UjAB section.
    /// </summary>
    static anAttr<int> _defaultAbiVersion = new anAttr<int>("UjAB", "Default_Abi_Version", 0);
    static anAttr<int> _fetchDesignFromAb = new anAttr<int>("UjApplicationSetting", "FetchDesignFromAb", 0);
    static anAttr<int> _targetFps = new anAttr<int>("UjApplicationSetting", "TargetFPS", 30);
    static anAttr<int> _maxUIpanel = new anAttr<int>("UjApplicationSetting", "MaxPanelNumber", 15);
    static anAttr<int> _ABDefinition = new anAttr<int>("UjApplicationSetting", "ABDefinition", 0);
    static anAttr<int> _CoerceBuildNewAb = new anAttr<int>("UjApplicationSetting", "CoerceBuildNewAb", 0);
    static anAttr<string> _LoginPath = new anAttr<string>("UjApplicationSetting", "LoginPath", string.Empty);
    static anAttr<string> _PatchHost = new anAttr<string>("UjApplicationSetting", "PatchHost", string.Empty);
    static anAttr<string> _VerCheckPath = new anAttr<string>("UjApplicationSetting", "VerCheckPath", string.Empty);
    static anAttr<string> _AdPath = new anAttr<string>("UjApplicationSetting", "AdPath", string.Empty);
    /// <summary>
    /// A non-empty value overrides the configured path. Setting it back to string.Empty restores
    /// the value read from the settings.
    /// </summary>
    static public string redirectLoginPath = string.Empty;
	static public string redirectPatchHost = string.Empty;
	static public string redirectVerCheckPath = string.Empty;
    //Site
    static anAttr<string> _SitePath = new anAttr<string>("UjApplicationSetting", "SitePath", string.Empty); // Site API URL;
    static anAttr<string> _GoogleRSA = new anAttr<string>("UjApplicationSetting", "GoogleRSA", string.Empty);//IAB.key
    static anAttr<string> _GcmSenderId = new anAttr<string>("UjApplicationSetting", "GcmSenderId", string.Empty);

    static anAttr<int> _PassTutorial = new anAttr<int>("UjApplicationSetting", "PassTutorial", 0);
    static anAttr<int> _ShowMyCard = new anAttr<int>("UjApplicationSetting", "ShowMyCard", 0);
    static anAttr<int> _ShowFPS = new anAttr<int>("UjApplicationSetting", "ShowFPS", 0);
    static anAttr<int> _ShowVersion = new anAttr<int>("UjApplicationSetting", "ShowVersion", 0);
    static public string ProjectName { get { return _projectName.data; } }
    [System.Obsolete("abBuildMode is deprecated, please use EditorUserBuildSettings.activeBuildTarget instead.")]
    static public e_PlayMode abBuildMode { get { return _abBuildMode.data; } set { _abBuildMode.data = value; } }
    /// <summary>
    /// 遊戲運行平台
    /// Web, Android, iOS
    /// </summary>
    [System.Obsolete("GamePlatform is deprecated, please use Application.platform instead.")]
    static public e_PlayMode GamePlatform { get { return _gamePlatform.data; } }

    static public string DefaultNguiPath { get { return _defaultNguiPath.data; } }
    static public UiStyle UiStyle
    {
        get
        {
            // The key is parsed on first use. "web" gives Web and "mobile" gives Mobile. Any other
            // text, e.g. "tablet", gives Mobile and logs "NG!, tablet".
            if (_uiStyle == UiStyle.None)
            {
                string uistyle = ProjSettingReader.Instance.getValue<string>("UjApplicationSetting", "UiStyle", "web");
                if (uistyle == "web"){   _uiStyle = UiStyle.Web; }
                else if (uistyle == "mobile"){   _uiStyle = UiStyle.Mobile; }
                else{
                    _uiStyle = UiStyle.Mobile;
                    Debug.LogError(string.Format("NG!, {0}", uistyle));
                }
            }
            return _uiStyle;
        }
    }


    #region AB mode arguments

    static public int DefaultAbiVersion { get { return _defaultAbiVersion.data; } }

    [System.Obsolete("FetchDesignFromAb is deprecated, please use IsLoadFromAssetBundle instead.")]
    static public bool FetchDesignFromAb { get { return _fetchDesignFromAb.data == 1; } }

    /// <summary>
    /// 是否要从 Assetbundle 加载UI， Model，Animate 等
    /// </summary>
    static public bool IsLoadFromAssetBundle
    {
        get
        {
            // Fixed to true, and no setting is consulted.
            return true;
        }
    }

    /// <summary>
    /// 是否要從遠端伺服器端加載 AssetBundle
    /// </summary>
    static public bool DownloadAbFromWeb
    {
        get
        {
            // Fixed to true, and no setting is consulted.
            return true;
        }
    }
    #endregion

    static public int TargetFps { get { return _targetFps.data; } }
    static public int MaxPanelNumber { get { return _maxUIpanel.data; } }
    /// <summary>
    /// Only the integer 1 counts as true for these flags. 0 or any other number gives false.
    /// </summary>
    static public bool ABDefinitionISHD { get { return _ABDefinition.data == 1; } }
    static public bool CoerceBuildNewAbIsTrue { get { return _CoerceBuildNewAb.data == 1; } }
    /// <summary>
    /// Example: with redirectLoginPath empty, the configured LoginPath is returned. Once it is set
    /// to a URL, that URL is returned instead.
    /// </summary>
    static public string LoginPath { get { return redirectLoginPath != string.Empty ? redirectLoginPath :_LoginPath.data; } }
    static public string PatchHost { get { return redirectPatchHost != string.Empty ? redirectPatchHost : _PatchHost.data; } }
    static public string VerCheckPath { get { return redirectVerCheckPath != string.Empty ? redirectVerCheckPath : _VerCheckPath.data; } }
	/// <summary>
	/// AdPath has no redirect override.
	/// </summary>
	static public string AdPath { get { return _AdPath.data; } }

    static public string SitePath { get { return _SitePath.data; } }
    static public string GoogleRSA { get { return _GoogleRSA.data; } }
    static public string GcmSenderId { get { return _GcmSenderId.data; } }

    static public bool PassTutorial { get { return _PassTutorial.data == 1; } }
    /// <summary>
    /// ShowMyCard is returned as the raw integer rather than compared with 1.
    /// </summary>
    static public int ShowMyCard { get { return _ShowMyCard.data; } }
    static public bool ShowFPS { get { return _ShowFPS.data == 1; } }
    static public bool ShowVersion { get { return _ShowVersion.data == 1; } } 

    /// <summary>
    /// Reads one typed value in its constructor and keeps returning that same value, so later
    /// changes to the settings source are not seen.
    /// </summary>
    class anAttr<T>
    {
        T _data;
        public anAttr(string sectionName, string keyName, T def)
        {
            _data = ProjSettingReader.Instance.getValue<T>(sectionName, keyName, def);
        }
        public T data { get { return _data; } }
    }

    /// <summary>
    /// Matching is exact and case-sensitive. For example, "android" falls to Web and logs an error.
    /// </summary>
    class aPlayModeAttr
    {
        e_PlayMode _data;
        public aPlayModeAttr(string sectionName, string keyName, string def)
        {
            string pm = ProjSettingReader.Instance.getValue<string>(sectionName, keyName, def);
            if (pm == "Web"){  _data = e_PlayMode.Web; }
            else if (pm == "Android"){  _data = e_PlayMode.Android; }
            else if (pm == "iOS"){ _data = e_PlayMode.iOS; }
            else
            {
                _data = e_PlayMode.Web;
                Debug.LogError(string.Format("NG!, {0}", pm));
            }
        }
        public e_PlayMode data { get { return _data; } set { _data = value; } }
    }

    #region methods

    /// <summary>
    /// 是否為在 網頁播放器上執行
    /// </summary>
    static public bool isWebPlayer { get { return Application.isWebPlayer; } }
    /// <summary>
    /// 是否為在 Android 平台上執行
    /// </summary>
    static public bool isAndroid { get { return Application.platform == RuntimePlatform.Android; } }
    /// <summary>
    /// 是否為在 iPhone 平台上執行
    /// </summary>
    static public bool isIPHONE { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
	/// <summary>
	/// 是否為在Unity 編輯器模式狀態
	/// </summary>
	static public bool isEditor {get {return Application.isEditor ;}}

    /// <summary>
    /// Reports the platform the code is running on. GetAssetBundlePlatformPath takes its own
    /// parameter instead of using this property.
    /// </summary>
    static public RuntimePlatform platform { get { return Application.platform; } }

    static public string GetAssetBundlePlatformPath(RuntimePlatform platform)
    {
        // The Windows editor shares the Android bundle directory, so RuntimePlatform.WindowsEditor
        // gives "Android/".
        if (platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.Android)
            return AbPathConsts.abPath_Android + "/";

        // The macOS editor shares the iOS directory. For example, IPhonePlayer gives "iOS/".
        if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.IPhonePlayer)
            return AbPathConsts.abPath_iOS + "/";

        // Every other platform falls back to "Web/".
        return AbPathConsts.abPath_Web + "/";
    }
	#endregion

}
