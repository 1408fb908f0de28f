/*
 * Holds global, reassignable UI settings: two font options and one shader's name.
 */
using UnityEngine;

using EldaTor;
using static UjAb;

public static class guiDefine
{
    static public bool MonospacedFont = false;

    static public int FONT_ENCODE = 0;
   
}

public static class ShaderUI
{
    static public string QueueShader = "Particles/Additive (Soft)";
}
