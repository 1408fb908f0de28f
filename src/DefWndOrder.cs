/*
 * Computes the depth value of each UI layer from the Z scale of the 2D UI root. Each layer is a
 * fixed base number plus an offset of 2 divided by that scale: a scale of 1 gives an offset of 2,
 * so Base becomes 252 and Top becomes -448. UpdateOffset must run after the root object exists. If
 * the root is missing or its Z scale is about zero, every field keeps its previous value, which is
 * 0 before the first successful call.
 */
using UnityEngine;

class DefWndOrder
{
    private static float _orderOffset;
    private static float _2dUIRootScaleZ;
    /// <summary>
    /// Multiplies every layer value; it stays 1 here, so it leaves the results unchanged.
    /// </summary>
    private static float _orderScale = 1.0f;

    // 突波（wnd in ExplainPanel）
    public static float Top;
    // 警告視窗層
    public static float Warning;
    // 解除遮罩視窗層
    public static float UnMark;
    // 最高層
    public static float Highest;
    // 彈出層3
    public static float Jump3;
    // 彈出層2
    public static float Jump2;
    // 彈出層1
    public static float Jump;
    // 高層
    public static float High;
    // 中高層
    public static float SemiHigh;
    // 中層
    public static float Medium;
    // 基準層
    public static float Base;
    // 戰鬥基準層
    public static float BattleBase;
    // 戰鬥基準層2
    public static float BattleBase2;
    // 最低層
    public static float Lowest;

    public static void UpdateOffset()
    {
        // 先來源調整2D UI上的攝影機臉部會對Z軸的影響(旋轉時會因為臉是疊加效果導致順序不一致). 將值調高2, 表示不被攝影機臉部影響.
        // 重要: 若2D UI層的架構舉例而言有調成Z軸0.9(過往常用Z軸為1)則要加入以下內容.
        GameObject uiRoot2D = GameObject.Find("_GameEntry/2dGUIRoot");
        if (uiRoot2D)
        {
            _2dUIRootScaleZ = uiRoot2D.transform.localScale.z;
            if (!Mathf.Approximately(_2dUIRootScaleZ, 0))
            {
                _orderOffset = 1f / _2dUIRootScaleZ * 2f; // 0.9-> 2.2
                Top = (-450 + _orderOffset) * _orderScale;
                Warning = (-430 + _orderOffset) * _orderScale;
                UnMark = (-420 + _orderOffset) * _orderScale;
                Highest = (-400 + _orderOffset) * _orderScale;
                Jump3 = (-340 + _orderOffset) * _orderScale;
                Jump2 = (-250 + _orderOffset) * _orderScale;                
                Jump = (-200 + _orderOffset) * _orderScale;
                High = (-100 + _orderOffset) * _orderScale;
                SemiHigh = (0 + _orderOffset) * _orderScale;
                Medium = (200 + _orderOffset) * _orderScale;
                Base = (250 + _orderOffset) * _orderScale;
                BattleBase = (300 + _orderOffset) * _orderScale;
                BattleBase2 = (330 + _orderOffset) * _orderScale;
                Lowest = (400 + _orderOffset) * _orderScale;
            }
        }
    }
}
