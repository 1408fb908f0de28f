#if UNITY_EDITOR
using UnityEditor;
#endif

public static class AppConfig
{
    public const int Use_Hardware_Cursor = 1;

    public const bool EditorBuild_Unity3 = false; // 是否生成编辑器斑斓的unity3d

    public static readonly bool Debug_TraceProtocol; // output protocol tracing messages

    public static readonly bool Debug_ShowJsonBuffer; // output post data 
    public static int Use_Unity_Cache = 1; // 0: No, 1: yes
}
