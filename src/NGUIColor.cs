/*
 * Shared UI colors as public static fields that any code may reassign, changing the color for
 * every later reader. Components are written as n/255 because Color takes values from 0 to 1. Some
 * entries share one value, such as Brown_Color and CountNotEnough_Color, and Btn_Normal_P and
 * Btn_Warn_P.
 */
using UnityEngine;

static public class NGUIColor {
    #region 文字
    static public Color White_Color         = Color.white;
    static public Color Brown_Color         = new Color(128f / 255f, 0f, 0f);
    static public Color Default_Color       = new Color(60f / 255f, 40f / 255f, 20f / 255f);
    static public Color CountNotEnough_Color = new Color(128f / 255f, 0f, 0f);
    static public Color Disable_Color       = new Color(0.64705884f, 0.64705884f, 0.64705884f);
    static public Color EnergyOverFlow_Color        = Color.green;
    static public Color NeighborMorale       = Color.yellow; 
    #endregion
    #region 按鈕
    // yellow
    static public Color Btn_Normal_D = new Color(240f / 255f, 230f / 255f, 70f / 255f);
    // orange
    static public Color Btn_Normal_H = new Color(250f / 255f, 160f / 255f, 0f / 255f);
    // red/orange
    static public Color Btn_Normal_P = new Color(250f / 255f, 90f / 255f, 10f / 255f);
    // red
    static public Color Btn_Warn_D = new Color(200f / 255f, 80f / 255f, 80f / 255.0f);
    // red/orange
    static public Color Btn_Warn_H = new Color(210f / 255f, 60f / 255f, 0f / 255f);
    // red/orange
    static public Color Btn_Warn_P = new Color(250f / 255f, 90f / 255f, 10f / 255f);
    #endregion
    #region 角色
    static public Color MoraleMax    = new Color(114f / 255f, 255f / 255f, 213f / 255f);
    #endregion
    #region 成就
    static public Color AchieveLvUp = new Color(0f, 30f / 255f, 0f);
    #endregion
    #region 等級字體
    static public Color DifficultyLow = new Color(0f, 96f / 255f, 0f);
    #endregion

    #region 國土部署
    /// <summary>
    /// The blue component is 255f / 255f, which is 1, the maximum.
    /// </summary>
    static public Color ShipEnough = new Color(.5372549f, .5372549f, 255f / 255f);
    #endregion
}
