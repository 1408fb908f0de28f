/// <summary>
/// Format strings for resource names; {0} takes the collection name, as in string.Format(Common,
/// name).
/// </summary>
class GuiResource {
    public const string Common = "{0}@@common";     // {0} collection name
    public const string ItemIcon = "{0}@@icon_item";    // {0} collection name
    public const string MissionWnd = "{0}@@missionWnd"; // {0} collection name
    public const string MissionIcon = "{0}@@icon_mission";    // {0} collection name

    public const string DailyWnd = "{0}@@dailyWnd";    // {0} collection name
    public const string Avatar = "{0}@@avatar";        // {0} collection name
    public const string LevelUpIntroWnd = "{0}@@levelUpIntroWnd";
    public const string IntroIcon = "{0}@@icon_intro";    // {0} collection name
    public const string Talk = "{0}@@talk";
}
