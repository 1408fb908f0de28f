/*
 * Holds the names of UI windows as static string fields, so code can refer to a window by field
 * instead of by literal. The fields are neither const nor readonly, so any code may reassign them,
 * and copies taken at initialization, such as the five keys of DefMusic.PlayMusicOnOPenWnd, keep
 * the old string. Values mostly begin with "wnd" or "Wnd", but the case and prefix vary by entry,
 * so each must be used exactly as stored.
 */
using System;


class DefWndNameID
{
    /// <summary>
    /// These two values start with "a" rather than a "wnd" prefix.
    /// </summary>
    public static String StartupBar = "aStartupToolbar";
    public static String StartGame  = "aStartGameWnd";
    /// <summary>
    /// Building, Product, Barrack, Palace and Mission are read as dictionary keys by
    /// DefMusic.PlayMusicOnOPenWnd, so their values decide which windows get the opening cue.
    /// </summary>
    public static String Building   = "wndBuilding";
    public static String Product    = "wndProduct";
    public static String Barrack    = "wndBarrack";
    public static String Palace     = "wndPalace";

    public static String Mission = "wndMission";

    public static String UserPanel = "wndUserPanel";

    public static String ExploreWnd = "wndExploreUI";

    public static String NeighborList = "wndNeighborList";

    public static String HelperNotify = "wndHelperNotify";

    public static String ItemEventInfo = "wndItemEventInfo";

    public static String AttrDebug = "wndAttr";

    /// <summary>
    /// The value starts with an upper-case "W" while most nearby ones use lower case; copy values
    /// exactly rather than inferring them from the field name.
    /// </summary>
    public static String SignboardMgr = "WndSignboardMgr";
 
    public static String MsnAccept = "wndMissionAccept";

    public static String MsnComplete = "wndMissionComplete";

    public static String VisitReward = "wndVisitReward";

    public static String MsnShortcutBar = "wndMissionShortcutBar";

    public static String MsnShortcutTip = "wndMissionShortcutTip";

    public static String KingdomDebugPanel = "wndKingdomDebugPanel";

    public static String ServerList = "wndServerList";

    public static String ArtBuildingList = "wndBuildingFileList";

    public static String GridEditorTool = "aGridEditorTool";    

    public static String Warning = "wndWarning";

    public static String ItemStorage = "WndItemStorage";

    /// <summary>
    /// Seven related names, each made from the base value plus a suffix; each is a separate string,
    /// and none is derived from another at run time.
    /// </summary>
    public static String EquipStorage = "wndEquipStorage";
    public static String EquipStorageU = "wndEquipStorageU";
    public static String EquipStorageC = "wndEquipStorageC";
    public static String EquipStorageL = "wndEquipStorageL";
    public static String EquipStorageUEx = "wndEquipStorageUEx";
    public static String EquipStorageCEx = "wndEquipStorageCEx";
    public static String EquipStorageLEx = "wndEquipStorageLEx";

    public static String BattleDemoChose = "WndBattleDemoChose";

    public static String UpgradeIntro = "WndUpgradeIntro";

    public static String Workshop = "wndWorkshop";

    public static String Collection = "wndCollection";

    public static String UseRecipe = "wndUseRecipe";

    /// <summary>
    /// Five tooltip window names, all with the lower-case "wnd" prefix.
    /// </summary>
    public static String ItemTooltip = "wndItemTooltip";
    public static String SkillTooltip = "wndSkillTooltip";
    public static String AttrToolTip = "wndAttrToolTip";
    public static String UpgradeToolTip = "wndUpgradeToolTip";
    public static String GoalTooltip = "wndGoalTooltip";

    public static String ProgressBar = "wndProgressBar";

    public static String TextTip = "wndTip";

    public static String SendFreeGift = "wndSendGift";

    public static String MailBox = "wndMailBox";

    /// <summary>
    /// Unlike most entries, this value has no window prefix.
    /// </summary>
    public static String Cursor = "_cursorIcon";

    public static String GenericBuildingTooltip = "wndGenericBuildingTooltip";

    public static String BarrackBuildingTooltip = "wndBarrackBuildingTooltip";

    public static String PurchaseSupplyPack = "wndPurchaseSupplyPack";

    public static String PurchaseEnergy = "wndPurchaseEnergy";

    /// <summary>
    /// This value and LoadingBlock follow neither the "wnd" nor the "Wnd" pattern.
    /// </summary>
    public static String FtMgr = "aFTMgrNGUI";

    public static String LoadingBlock = "LoadingBlock";

    public static String WndFakeTool = "wndFakeTool";


    /// <summary>
    /// From here on the fields use the string keyword, which names the same System.String type as
    /// String above.
    /// </summary>
    public static string WndInviteFriend = "_wndInviteFriend";
    /// <summary>
    /// Four entries share the dotted "_wndTalkMgr." prefix and differ only in the trailing number.
    /// </summary>
    public static string WndTalkType3    = "_wndTalkMgr.WndType3";
    public static string WndTalkType4    = "_wndTalkMgr.WndType4";
    public static string WndTalkType5    = "_wndTalkMgr.WndType5";
    public static string WndTalkType6    = "_wndTalkMgr.WndType6";
    public static string WndUploading    = "_wndUplading";

    public static string WndSystemBar = "aGameSystemBarWnd";
    public static string WndCharCustomize = "_wndCharCustomize";

    public static string Mercenary = "wndMercenary";

    public static string Senate = "wndSenate";

    public static string WndEmbassy = "wndEmbassy";

    public static string WndRedecorate = "wndRedecorate";

    public static string AlchemistLab = "wndAlchemistLab";

    public static string WndScreenView = "WndScreenView";

    public static string WndSubscribeQuery = "WndSubscribeQuery";

    public static string WndBattleMap = "WndBattleMap";

    public static string WndBackToKindom = "WndBackToKindom";

    public static string WndScenarioPanel = "WndScenarioPanel";

    public static string WndScenarioArmys = "WndScenarioArmys";

    public static string WndScenarioBase = "WndScenarioBase";

    /// <summary>
    /// Here and in many entries below, the value equals the field name.
    /// </summary>
    public static string Scenario_WndReward = "Scenario_WndReward";

    public static string WndScoreBoard = "WndScoreBoard";

    public static string WndAllyBar = "WndAllyBar";

    public static string WndRewardProgess = "WndRewardProgess";

    public static string wndScenarioTimet = "wndScenarioTimet";

    public static string PurchaseCredit = "wndPurchaseCredit";

    public static string PurchaseCreditSP = "wndPurchaseCreditSP";

    public static string WndGlobalScenario = "WndGlobalScenario";
    public static string WndAdvertise = "WndAdvertise";
    public static string WndKingdomUI = "WndKingdomUI";
    public static string WndAchieve = "WndAchieve";
    public static string WndAchieveComplete = "WndAchieveComplete";

    /// <summary>
    /// Arena window names; WndArenaBackGround and WndArenaStore further down belong to the same
    /// value prefix.
    /// </summary>
    public static string WndArenaMatch = "WndArenaMatch";
    public static string WndArenaMatchTime = "WndArenaMatchTime";
    public static string WndArenaBack = "WndArenaBack";

    public static string WndRaid = "WndRaid";


    public static string WndScenarioFever = "WndScenarioFever";

    public static string WndSellItem = "WndSellItem";

    public static string WndArenaBackGround = "WndArenaBackGround";

    public static string WndArenaStore = "WndArenaStore";

    public static string WndColosseum = "WndColosseum";
    public static string WndFansAction = "WndFansAction";

    public static string WndShowDropList = "WndShowDropList";

    public static string WndRaidTreasure = "WndRaidTreasure";

    public static string WndQuickBar = "WndQuickBar";
    /// <summary>
    /// WndCommander and its two sub-window names share the "WndCommander" prefix.
    /// </summary>
    public static string WndCommander = "WndCommander";
    public static string WndCommanderSubWndLieutenant = "WndCommanderSubWndLieutenant";
    public static string WndCommanderSubWndModify = "WndCommanderSubWndModify";

    public static string WndAdventure = "WndAdventure";
    public static string WndAdvQuest = "WndAdvQuest";
}
