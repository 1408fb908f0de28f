/*
 * Integer codes for how a mission's icon is shown: normal, hidden, or pinned to the top.
 */
using UnityEngine;

public class MissionFlag
{
    public const int Normal = 0; //普通任务图标
    public const int Hide = 1;   //隐藏
    public const int Top = 2;      //置顶任务图标
}
