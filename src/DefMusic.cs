/*
 * Lookup tables of sound cue names: background music per process, ambient sound per scene name, a
 * sound for opening certain windows, and single cues for scenario and battle events. All fields
 * are public, static and reassignable, so a change affects every reader. Process ids not listed
 * have no music entry.
 */
using EldaTor;
using System.Collections.Generic;

public static class DefMusic
{
    /// <summary>
    /// Fight is the only process with its own track; None and TitlePage share one cue and every
    /// other listed process shares another.
    /// </summary>
    public static Dictionary<eProcID, string> MusicOnProc = new Dictionary<eProcID, string>
    {
        { eProcID.None,             "a2d_ms0001" }, 
        { eProcID.TitlePage,        "a2d_ms0001" },
        { eProcID.Education,        "a2d_ms0002" },
        { eProcID.Congratulation,   "a2d_ms0002" },
        { eProcID.Main,             "a2d_ms0002" },
        { eProcID.MainPage,         "a2d_ms0002" },
        { eProcID.CardList,         "a2d_ms0002" }, 
        { eProcID.CardInfo,         "a2d_ms0002" },
        { eProcID.Map,              "a2d_ms0002" },
        { eProcID.Shop,             "a2d_ms0002" }, 
        { eProcID.Backpack,         "a2d_ms0002" }, 
        { eProcID.CheckList,        "a2d_ms0002" },
        { eProcID.AOG,              "a2d_ms0002" },
        { eProcID.Config,           "a2d_ms0002" },
        { eProcID.SoundSetting,     "a2d_ms0002" },
        { eProcID.Activity,         "a2d_ms0002" },
        { eProcID.MailSys,          "a2d_ms0002" }, 
        { eProcID.DevTeamDeploy,    "a2d_ms0002" },
        { eProcID.Friend,           "a2d_ms0002" }, 
        { eProcID.Fight,            "a2d_ms1001" }, 
        { eProcID.CardMenu,         "a2d_ms0002" },  
        { eProcID.Arena,            "a2d_ms0002" },  
    };

    /// <summary>
    /// All nine listed scenes use the same ambient cue; the keys are scene names matched as exact
    /// strings.
    /// </summary>
    public static Dictionary<string, string> AmbientOnScene = new Dictionary<string, string>
    {
        { "s_001",                "a2d_AMB_Generic" },
        { "s_002",                "a2d_AMB_Generic" },
        { "s_003",                "a2d_AMB_Generic" },
        { "s_004",                "a2d_AMB_Generic" },
        { "s_005",                "a2d_AMB_Generic" },
        { "s_101",                "a2d_AMB_Generic" },
        { "s_102",                "a2d_AMB_Generic" },
        { "s_103",                "a2d_AMB_Generic" },
        { "s_104",                "a2d_AMB_Generic" },
    };

    /// <summary>
    /// The keys are the values of the DefWndNameID fields at the moment this class initializes;
    /// later reassigning those fields does not change these keys. All five windows share one cue.
    /// </summary>
    public static Dictionary<string, string> PlayMusicOnOPenWnd = new Dictionary<string, string>
    {
        {DefWndNameID.Building    ,   "a2d_WindowOpenGeneric" },
        {DefWndNameID.Product     ,   "a2d_WindowOpenGeneric" },
        {DefWndNameID.Barrack     ,   "a2d_WindowOpenGeneric" },        
        {DefWndNameID.Palace      ,   "a2d_WindowOpenGeneric" },
        {DefWndNameID.Mission     ,   "a2d_WindowOpenGeneric" },
    };

    //Scenario
    public static string Scenario_CampaginFall = "a2d_LevelEmerge";
    public static string Scenario_LineOut = "a2d_RouteEmerge";
    /// <summary>
    /// Touch, PickTreasure and Battle_Skill use the same cue string.
    /// </summary>
    public static string Scenario_Touch = "a2d_TipGeneric";
    public static string Scenario_CampaignBroken = "a2d_LevelClear";
    public static string Scenario_TreasureFall = "a2d_LootDrop";
    public static string Scenario_PickTreasure = "a2d_TipGeneric";

    //BattleShow
    public static string Battle_Skill = "a2d_TipGeneric";
    public static string Battle_Win = "a2d_Victory";
    public static string Battle_Fail = "a2d_Defeat";

    //Generic
    public static string Scenario_ScoreBoard = "a2d_Collide";

    //其他聲效
    public static int LoopAmbRestTime = 3;

}
